using UnityEngine;

public class Pulse : MonoBehaviour
{

    Vector3 startSize;

    // Start is called before the first frame update
    void Start()
    {
        startSize = transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        // Sine and cosine put the width and height out of phase, each swinging between 0.9 and 1.1
        // of the start size.
        transform.localScale = new Vector3(startSize.x * (.9f + .2f * Mathf.Sin(Time.time)), startSize.y * (.9f + .2f * Mathf.Cos(Time.time)), startSize.z);
    }
}
