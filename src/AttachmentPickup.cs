/*
 * Holds one attachment on the ground, turns it with a slowly fading spin, and takes back any
 * attachment a car drops into it. When the held attachment's parent is no longer this pickup,
 * Update reparents and centers it, gives it a new random spin, disables its colliders and starts
 * 0.5 s of inactivity. During that time canPickup returns false, so the car that just dropped it
 * cannot take it straight back.
 */
using UnityEngine;

public class AttachmentPickup : MonoBehaviour
{
    public Attachment attachment;
    float spin = 1;
    float spinSpeed = 1000;
    float inactivity;
    public float colliderRadius = 0.5f;
    // Start is called before the first frame update
    void Start()
    {
        attachment = GetComponentInChildren<Attachment>();
        // A trigger circle is added only when no collider exists, so AttachmentOwner's trigger can
        // detect this pickup.
        if (!GetComponent<Collider2D>())
        {
            var c = gameObject.AddComponent<CircleCollider2D>();
            c.radius = colliderRadius;
            c.isTrigger = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(inactivity > 0)
        {
            inactivity -= Time.deltaTime;
        }

        if(attachment != null)
        {
            GameObject attachmentObject = attachment.gameObject;

            if (attachmentObject == null)
            {
                return;
            }

            if (Mathf.Abs(spin) > 0.01f)
            {
                Vector3 angle = attachmentObject.transform.localEulerAngles;
                angle.z += spin * spinSpeed * Time.deltaTime;
                attachmentObject.transform.localEulerAngles = angle;
                
                // At 60 fps spin keeps 99% each frame; once its size falls to 0.01 or below,
                // turning stops.
                spin = Mathf.Lerp(spin, 0, 0.01f * Time.deltaTime * 60);         
            }

            // the attachment has been dropped!
            if(attachmentObject.transform.parent != gameObject.transform)
            {
                attachmentObject.transform.SetParent(gameObject.transform);
                attachmentObject.transform.localPosition = Vector3.zero;

                // Size between 0.4 and 1, with an even chance of either direction.
                spin = (Random.value < 0.5 ? Random.Range(-1.0f, -0.4f) : Random.Range(0.4f, 1.0f));

                attachment.drop();
                inactivity = 0.5f;
            }
        }
    }

    public bool canPickup()
    {
        return inactivity <= 0;
    }
}
