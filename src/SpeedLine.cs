/*
 * Registers itself in BlackBoard as the speed line when it wakes.
 */
using UnityEngine;

public class SpeedLine : MonoBehaviour
{
    private void Awake()
    {
        BlackBoard.SpeedLine = this;
    }
}
