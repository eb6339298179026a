/*
 * Keeps the list of attachments mounted on a car, pins each one to its offset and angle every
 * frame, plays a horn on UseAction, and swaps attachments with pickups it touches. On trigger
 * contact with a ready AttachmentPickup, any attachment already in the same slot (AttachmentType)
 * is unparented and handed to that pickup, whose own Update then takes it back. The pickup's
 * attachment joins this list and is parented to the car. One cooldown timer limits how often
 * either horn sound can play.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AttachmentOwner : MonoBehaviour
{
    public List<Attachment> attachments;

    public AudioClip honkHorn;
    public AudioClip honkSuperHorn;
    AudioSource audioSource;
    /// <summary>
    /// Seconds until the next honk is allowed; Update lowers it every frame and a honk resets it,
    /// so it goes negative while idle.
    /// </summary>
    float cooldown = 0;
    // Start is called before the first frame update
    void Start()
    {
        // Only attachments that are already children at start are listed; later ones arrive
        // through OnTriggerEnter2D.
        attachments = GetComponentsInChildren<Attachment>().ToList();
        audioSource = GetComponentInParent<AudioSource>();
    }

    public void UseAction()
    {
        // A Horn attachment in the list gives a lower-pitched, louder sound with a 0.8 s cooldown;
        // without one the plain horn plays with a 0.4 s cooldown.
        if (null != attachments.Find(a => a.attachmentKind == AttachmentKind.Horn)){
            if (cooldown <= 0 && audioSource)
            {
                audioSource.pitch = UnityEngine.Random.Range(0.7f, 0.8f);
                audioSource.volume = UnityEngine.Random.Range(1f, 1.3f);
                audioSource.PlayOneShot(honkSuperHorn);
                cooldown = 0.8f;
            }
        }
        else
        {
            if (cooldown <= 0 && audioSource)
            {
                audioSource.pitch = UnityEngine.Random.Range(1.5f, 1.8f);
                audioSource.volume = UnityEngine.Random.Range(0.7f, 1f);
                audioSource.PlayOneShot(honkHorn);
                cooldown = 0.4f;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        cooldown -= Time.deltaTime;

        foreach (Attachment attachment in attachments)
        {
            // Reparenting every frame keeps each listed attachment on this car even if something
            // else moved it.
            attachment.transform.SetParent(gameObject.transform);
            attachment.transform.localPosition = attachment.offset;
            Vector3 angle = attachment.transform.localEulerAngles;
            angle.z = attachment.angle;
            attachment.transform.localEulerAngles = angle;
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider != null)
        {
            AttachmentPickup pickup = collider.GetComponent<AttachmentPickup>();
            if (pickup != null && pickup.attachment != null && pickup.canPickup())
            {
                // One attachment per slot: whatever already fills this AttachmentType is swapped
                // out.
                Attachment sameType = attachments.Find(a => a.attachmentType == pickup.attachment.attachmentType);
                Attachment newAttachment = pickup.attachment;
                
                if (sameType != null)
                {
                    foreach (AttachmentSounds sounds in sameType.GetComponentsInChildren<AttachmentSounds>())
                    {
                        sounds.noYou();
                    }
                    sameType.transform.SetParent(null);
                }

                // When the slot was empty, sameType is null, so the pickup is left with no
                // attachment and Remove(null) changes nothing.
                pickup.attachment = sameType;
                attachments.Remove(sameType);
                attachments.Add(newAttachment);
                newAttachment.pickup();
                newAttachment.transform.SetParent(gameObject.transform);

                foreach (AttachmentSounds sounds in newAttachment.GetComponentsInChildren<AttachmentSounds>())
                {
                    sounds.gotYou();
                }
            }
        }
    }
}
