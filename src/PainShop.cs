/*
 * When a car collides with it, picks a random sprite from paintShops and the next one in the list,
 * wrapping around, passes both to the car's ChangeColor, and plays the sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class PainShop : MonoBehaviour
{

    public List<Sprite> paintShops = new List<Sprite>();

    public AudioClip soundEffect;
    public AudioSource audioSource;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        CarController carController = collision.gameObject.GetComponent<CarController>();

        if(carController != null)
        {
            int nextIndex = Random.Range(0, paintShops.Count);
            // With four sprites and nextIndex 3, the second sprite is index 0.
            carController.ChangeColor(paintShops[nextIndex],  paintShops[(nextIndex + 1) % paintShops.Count]);
            audioSource.PlayOneShot(soundEffect);
        }
    }
}
