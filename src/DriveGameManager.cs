using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DriveGameManager : MonoBehaviour
{
    public List<EventData> events = new List<EventData>();
    public List<CarController> cars = new List<CarController>();
    public GameObject endStuffPrefab;
    public float waterSpeed = 15;

    public float traveledDistance;
    public float goalDistance;
    public float waterPosition;
    public bool freeMove = true;
    public string currentPrize = "";

    EventData currentEvent;
    bool endSpawned;

    private void Awake()
    {
        BlackBoard.DriveGameManager = this;
        // The cars are its children, so they are kept too.
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        if (freeMove)
        {
            return;
        }

        traveledDistance += BlackBoard.ScrollManager.speed * Time.deltaTime;
        waterPosition += waterSpeed * Time.deltaTime;

        // At the goal the end piece comes once, from the road's top.
        if (traveledDistance >= goalDistance && endSpawned == false)
        {
            endSpawned = true;
            Instantiate(endStuffPrefab, BlackBoard.MaxLine.transform.position, Quaternion.identity);
        }
    }

    public EventData GetCurrentEvent()
    {
        return currentEvent;
    }

    /// <summary>
    /// How many of the cars honked within maxTime seconds; a lastHornTime of 0 is no honk.
    /// </summary>
    public int GetHorns(float maxTime, List<CarController> cars)
    {
        return cars.Count(car => car.lastHornTime != 0 && Time.time - car.lastHornTime <= maxTime);
    }

    /// <summary>
    /// The number of players: the cars in play.
    /// </summary>
    public int GetCarCount()
    {
        return cars.Count(car => car.gameObject.activeSelf);
    }

    public void SetActiveCarsAndReset(List<CarController> players)
    {
        foreach (CarController car in cars)
        {
            car.gameObject.SetActive(players.Contains(car));
        }

        currentPrize = "";
        traveledDistance = 0;
        waterPosition = 0;
    }

    public void StartDriveLevel(DriveLevelData data)
    {
        goalDistance = data.distance;
        traveledDistance = 0;
        waterPosition = 0;
        endSpawned = false;
        currentEvent = events[Random.Range(0, events.Count)];
        freeMove = false;
        SceneManager.LoadScene("Drive");
    }

    public void ToEvent()
    {
        freeMove = true;
        SceneManager.LoadScene("Event");
    }

    public void GoToPrizeScene()
    {
        SceneManager.LoadScene("Prize");
    }
}
