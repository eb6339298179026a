/*
 * One answer area on the event screen. It tracks which cars are inside its trigger and asks
 * DriveGameManager how many of them honked within hornMaxTime. Once that number equals the total
 * car count, it calls SelectionMaster.Select, so every car in play must be on this box and honk.
 * The labels tell players to drive here, to honk, or how many honks are still missing.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class SelectionBox : MonoBehaviour
{
    public TextMeshPro answerLabel;
    public TextMeshPro infoLabel;
    List<CarController> carsOnBox = new List<CarController>();

    public int carsOn;
    public int hornCount;

    public string selectionText;

    public float hornMaxTime = 2;

    public SelectionMaster master;

    public void Init(string text)
    {
        answerLabel.text = text;
        selectionText = text;
    }

    private void Update()
    {
        int carCount = BlackBoard.DriveGameManager.GetCarCount();

        if(carsOn > 0)
        {
            hornCount = BlackBoard.DriveGameManager.GetHorns(hornMaxTime, carsOnBox);
            infoLabel.text = "Honk to select";

            // With three cars and two honks, the label reads "1 more honks!".
            if(carCount == hornCount)
            {
                master.Select(this);
            }
            else if(hornCount > 0)
            {
                infoLabel.text = (carCount - hornCount) + " more honks!";
            }
        }
        else
        {
            infoLabel.text = "Drive here";
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        CarController carController = collision.GetComponent<CarController>();

        if (carController != null)
        {
            // Repeat trigger entries from a car already in the list are ignored.
            if (carsOnBox.Contains(carController) == false)
            {
                carsOnBox.Add(carController);
                carsOn = carsOnBox.Count;

                carController.lastHornTime = 0;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        CarController carController = collision.GetComponent<CarController>();

        if (carController != null)
        {
            if (carsOnBox.Contains(carController))
            {
                carsOnBox.Remove(carController);
                carsOn = carsOnBox.Count;

                carController.lastHornTime = 0;
            }
        }
    }
}
