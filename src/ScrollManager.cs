using UnityEngine;

public class ScrollManager : MonoBehaviour
{
    public float driveSpeed = 20;

    /// <summary>
    /// The road speed: the drive speed while a drive is on, else 0.
    /// </summary>
    public float speed
    {
        get { return BlackBoard.DriveGameManager.freeMove ? 0 : driveSpeed; }
    }

    private void Awake()
    {
        BlackBoard.ScrollManager = this;
    }
}
