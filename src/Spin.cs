using UnityEngine;

public class Spin : MonoBehaviour
{
    public float speed = 300;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 angle = transform.localEulerAngles;
        // Rotates at speed degrees per second.
        angle.z += speed * Time.deltaTime;
        transform.localEulerAngles = angle;
    }
}
