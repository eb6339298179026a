/*
 * Registers itself in BlackBoard as the min line when it wakes.
 */
using UnityEngine;

public class MinLine : MonoBehaviour
{
    private void Awake()
    {
        BlackBoard.MinLine = this;
    }
}
