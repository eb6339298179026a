/*
 * An obstacle that only certain attachment kinds can destroy. canDestroy checks a kind against
 * destructibleWith. kaboom shows a prepared explosion at the obstacle's position and scale, plays
 * child particle systems and sets flyAway. From then on Update moves and spins the obstacle using
 * the velocity and rotation speed drawn at Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class Obstacle : MonoBehaviour
{
    public List<AttachmentKind> destructibleWith = new List<AttachmentKind>();

    bool flyAway;
    Vector2 flyVelocity;
    float rotSpeed;

    public GameObject explosionPrefab;
    GameObject explosion;

    // Start is called before the first frame update
    void Start()
    {
        // Drawn once per obstacle; x can go either way, y is always downward.
        flyVelocity = new Vector2(Random.Range(-30f, 30f), Random.Range(-30f, -10f));
        rotSpeed = Random.value < 0.5f? Random.Range(-90f, -30f) : Random.Range(30f, 90f);

        if(explosionPrefab != null)
        {
            // Created once here and kept hidden, so kaboom only has to move and show it.
            explosion = GameObject.Instantiate(explosionPrefab);
            explosion.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!flyAway)
        { 
            return;
        }

        transform.localPosition += (Vector3)flyVelocity * Time.deltaTime;
        Vector3 angle = transform.localEulerAngles;
        // rotSpeed is scaled by 100, so 30 to 90 becomes 3000 to 9000 degrees per second.
        angle.z += Time.deltaTime * rotSpeed * 100;
        transform.localEulerAngles = angle;
    }

    public bool canDestroy(AttachmentKind attachmentKind)
    {
        return destructibleWith.Contains(attachmentKind);
    }
    
    public void kaboom()
    {
        // Hits after the first do nothing.
        if (flyAway)
        {
            return;
        }

        if(explosion != null)
        {
            explosion.transform.position = transform.position;
            explosion.transform.localScale = this.transform.localScale;
            explosion.SetActive(true);
        }

        flyAway = true;
        foreach(ParticleSystem particles in GetComponentsInChildren<ParticleSystem>())
        {
            particles.Play();
        }
    }
}
