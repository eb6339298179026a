/*
 * Registers itself in BlackBoard as the max line when it wakes.
 */
using UnityEngine;

public class MaxLine : MonoBehaviour
{
    private void Awake()
    {
        BlackBoard.MaxLine = this;
    }
}
