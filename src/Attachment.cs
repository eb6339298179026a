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
