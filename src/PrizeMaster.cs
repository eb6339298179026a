/*
 * Prize screen: at Start it shows each prize object whose name appears in the currentPrize string,
 * then counts down 15 seconds on a label. When time runs out or Arrow is called, the camera effect
 * starts and NextLevel runs one second later. nextLevelLoading stops either path from starting
 * this twice. NextLevel then reports a finished drive to the map manager.
 */
using UnityEngine;
using TMPro;

public class PrizeMaster : MonoBehaviour
{

    float timeLimit = 15;
    public GameObject circceli;
    public GameObject plow;
    public GameObject propeller;
    public GameObject superHorn;
    public GameObject headlamp;
    public GameObject tool;
    public GameObject cushion;
    public GameObject damage;
    public float startTime;


    bool nextLevelLoading;
    public TextMeshPro timeLabel;

    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("Prizes: " + BlackBoard.DriveGameManager.currentPrize);
        // Substring tests, so one prize string can turn on several objects.
        circceli.SetActive(BlackBoard.DriveGameManager.currentPrize.Contains("circceli"));
        plow.SetActive(BlackBoard.DriveGameManager.currentPrize.Contains("plow"));
        propeller.SetActive(BlackBoard.DriveGameManager.currentPrize.Contains("propeller"));
        superHorn.SetActive(BlackBoard.DriveGameManager.currentPrize.Contains("superhorn"));
        headlamp.SetActive(BlackBoard.DriveGameManager.currentPrize.Contains("headlamp"));
        tool.SetActive(BlackBoard.DriveGameManager.currentPrize.Contains("korjaussarja"));
        cushion.SetActive(BlackBoard.DriveGameManager.currentPrize.Contains("tyyny"));
        damage.SetActive(BlackBoard.DriveGameManager.currentPrize.Contains("damage"));
        startTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        // Rounded to the nearest second: at 14.6 s elapsed, 0.4 rounds to 0 and the level change
        // begins, so the last number shown is 1.
        int timeLeft = Mathf.RoundToInt(timeLimit - Time.time + startTime);

        if (timeLeft > 0)
        {
            timeLabel.text = "Your journey continues in " + timeLeft + " seconds";
        }
        else
        {
            if (nextLevelLoading == false)
            {
                BlackBoard.StartMenuCamera.StartGameEffect();
                Invoke("NextLevel", 1);
                nextLevelLoading = true;
            }
        }
    }

    public void Arrow()
    {
        if (nextLevelLoading == false)
        {
            BlackBoard.StartMenuCamera.StartGameEffect();
            Invoke("NextLevel", 1);
            nextLevelLoading = true;
        }
    }

    void NextLevel()
    {
        CancelInvoke();
        // Passes one over one less than the count of poitsus; with 5 entries that is 0.25.
        BlackBoard.mapManager.finishedDrive(1f / (BlackBoard.mapManager.mapData.poitsus.Count - 1));
    }
}
