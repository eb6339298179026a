using UnityEngine;

public class TempMovePlayer : MonoBehaviour
{

    float velo = 50;
    bool noHonkPlz;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 dir = Vector2.zero;

        // Reads only the first player's input axes.
        dir.y += Input.GetAxis("Vertical0");
        dir.x += Input.GetAxis("Horizontal0");

        GetComponent<Rigidbody2D>().AddForce(dir * velo);

        // Honks once per press: the axis must return to zero before the next honk.
        if(Input.GetAxis("Honk0") != 0)
        {
            if(noHonkPlz == false)
            {
                noHonkPlz = true;
                GetComponent<AttachmentOwner>().UseAction();
            }
        }
        else
        {
            noHonkPlz = false;
        }
    }
}
