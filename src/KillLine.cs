/*
 * Registers itself in BlackBoard as the kill line when it wakes.
 */
using UnityEngine;

public class KillLine : MonoBehaviour
{
    private void Awake()
    {
        BlackBoard.KillLine = this;
    }
}
