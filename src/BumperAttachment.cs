/*
 * When this attachment's trigger touches an Obstacle whose destructibleWith list includes this
 * attachment's kind, the obstacle is blown away and the hit sound from the attachment's
 * AttachmentSounds plays on the car's AudioSource.
 */
using UnityEngine;

public class BumperAttachment : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if(collider == null)
        {
            return;
        }

        // Also searched in the collider's child objects.
        Obstacle obstacle = collider.gameObject.GetComponentInChildren<Obstacle>();
        if (obstacle != null)
        {
            AttachmentKind attachmentKind = GetComponent<Attachment>().attachmentKind;
            if(obstacle.canDestroy(attachmentKind))
            {
                obstacle.kaboom();
                if(GetComponentInParent<AudioSource>() != null)
                {
                    GetComponentInParent<AudioSource>().PlayOneShot(GetComponent<AttachmentSounds>().hitSound);
                }
            }
        }
    }
}
