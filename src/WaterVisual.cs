using UnityEngine;

public class WaterVisual : MonoBehaviour
{

    float startY;
    // Start is called before the first frame update
    void Start()
    {
        startY = this.transform.localPosition.y;
    }

    // Update is called once per frame
    void Update()
    {
        float diff = BlackBoard.DriveGameManager.waterPosition - BlackBoard.DriveGameManager.traveledDistance;

        // Water rises as it gains on the caravan: every 20 units of lead moves the visual 1 unit.
        this.transform.localPosition = new Vector3(0, startY + diff * .05f, 0);
    }
}
