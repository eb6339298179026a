using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The map's points, each the DriveLevelData of the drive that reaches it; the first is the start.
/// </summary>
[System.Serializable]
public class MapData
{
    public List<DriveLevelData> poitsus = new List<DriveLevelData>();
}

public class MapManager : MonoBehaviour
{
    public MapData mapData;
    // 0 at the first point, 1 at the last.
    public float progress;

    private void Awake()
    {
        BlackBoard.mapManager = this;
    }

    public void finishedDrive(float step)
    {
        progress += step;

        if (progress < 1)
        {
            // The caravan stands at this point; the next drive goes to the one after it.
            int point = Mathf.RoundToInt(progress * (mapData.poitsus.Count - 1));
            BlackBoard.DriveGameManager.StartDriveLevel(mapData.poitsus[point + 1]);
        }
        else
        {
            // The journey is over: every car is back for a new game.
            progress = 0;
            BlackBoard.DriveGameManager.SetActiveCarsAndReset(BlackBoard.DriveGameManager.cars);
            SceneManager.LoadScene("Start");
        }
    }
}
