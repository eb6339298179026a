/*
 * Moves the caravan marker along the line from startPos to endPos by the fraction of goal distance
 * traveled, and stretches the water bar by the water's fraction of that distance.
 */
using UnityEngine;

public class Minimap : MonoBehaviour
{

    public Transform startPos;
    public Transform endPos;
    public Transform water;
    public Transform caravan;

    private void Awake()
    {
        BlackBoard.Minimap = this;
    }

    // Update is called once per frame
    void Update()
    {
        
        float distance = BlackBoard.DriveGameManager.traveledDistance / BlackBoard.DriveGameManager.goalDistance;
        // Linear blend: at 0.25 traveled, the marker sits a quarter of the way from startPos to
        // endPos.
        caravan.position = endPos.position * distance + (1 - distance) * startPos.position;
        


        float waterPos = BlackBoard.DriveGameManager.waterPosition / BlackBoard.DriveGameManager.goalDistance;

        // Width is 1.5 at zero and 3.65 when the water reaches the goal distance.
        water.localScale = new Vector3(waterPos * 2.15f + 1.5f, .15f, .15f);
    }
}
