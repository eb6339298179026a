using UnityEngine;

public enum AttachmentType
{
    Bumper,
    Hood,
}

public enum AttachmentKind
{
    CircularSaw,
    Plow,
    Cushion,
    FireHose,
    Horn,
    Propeller,
    Tool,
    Lamp,
    Damage
}

public class Attachment : MonoBehaviour
{
    public AttachmentType attachmentType;
    public AttachmentKind attachmentKind;
    public Vector3 offset;
    public float angle;

    void Start()
    {
        // One that waits in a pickup does not act until a car takes it.
        if (GetComponentInParent<AttachmentPickup>() != null)
        {
            drop();
        }
    }

    /// <summary>
    /// A car took it: its colliders act.
    /// </summary>
    public void pickup()
    {
        SetColliders(true);
    }

    /// <summary>
    /// It fell back into a pickup: its colliders rest.
    /// </summary>
    public void drop()
    {
        SetColliders(false);
    }

    void SetColliders(bool on)
    {
        foreach (Collider2D collider in GetComponentsInChildren<Collider2D>())
        {
            collider.enabled = on;
        }
    }
}
