/*
 * Start-menu area where players begin a game. Cars entering its trigger are tracked. When every
 * car on the box has honked within hornMaxTime, as counted by DriveGameManager.GetHorns,
 * StartNewGame starts the camera effect. Two seconds later LoadNextScene hands the tracked cars to
 * DriveGameManager and starts the first level. The player count is the number of cars on the box.
 * Once gameIsStarting is set, enter and exit events are ignored, so the car list stays fixed until
 * the load.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;


public class StartBox : MonoBehaviour
{
    public TextMeshPro textMesh;

    List<CarController> carsOnBox = new List<CarController>();

    public int carsOn;
    public int hornCount;
    public float hornMaxTime = 2;
    public StartMenuCamera menuCamera;
    public bool gameIsStarting;

    // Update is called once per frame
    void Update()
    {
        if(carsOn > 0)
        {
            hornCount = BlackBoard.DriveGameManager.GetHorns(hornMaxTime, carsOnBox);
            textMesh.text = "Honk to start " + carsOn + "p game\n(space/F/gamepad A/X/etc)";

            // Compares with the cars on this box, not with every car as SelectionBox does.
            if(carsOn == hornCount)
            {
                StartNewGame();
            }
            else if(hornCount > 0)
            {
                textMesh.text = (carsOn - hornCount) +  " more horns!\n(space/F/gamepad A/X/etc)";
            }
        }
        else
        {
            textMesh.text = "Start by driving here";
        }
    }

    void StartNewGame()
    {
        if (gameIsStarting == false)
        {
            Debug.Log("new game");

            menuCamera.StartGameEffect();
            gameIsStarting = true;

            // Invoke goes by method name, so renaming LoadNextScene stops the delayed call without
            // any compile error.
            Invoke("LoadNextScene", 2);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (gameIsStarting == true)
        {
            return;
        }

        CarController carController = collision.gameObject.GetComponent<CarController>();

        if (carController != null)
        {
            if (carsOnBox.Contains(carController) == false)
            {
                carsOnBox.Add(carController);
                carsOn = carsOnBox.Count;
                
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (gameIsStarting == true)
        {
            return;
        }

        CarController carController = collision.gameObject.GetComponent<CarController>();

        if (carController != null)
        {
            if (carsOnBox.Contains(carController))
            {
                carsOnBox.Remove(carController);
                carsOn = carsOnBox.Count;
            }
        }
    }

    void LoadNextScene()
    {
        CancelInvoke("LoadNextScene");
        BlackBoard.DriveGameManager.SetActiveCarsAndReset(carsOnBox);
        // Fixed settings for the first level: no snow, no forest, distance 300.
        DriveLevelData data = new DriveLevelData()
        {
            snow = false,
            forestDensity = 0,
            distance = 300
        };
        BlackBoard.DriveGameManager.StartDriveLevel(data);
    }
}
