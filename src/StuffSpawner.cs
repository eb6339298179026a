/*
 * Spawns scenery as traveled distance grows. Each time the distance since the last spawn passes
 * interval, it picks a prefab, records the distance, draws a new interval, and instantiates the
 * prefab at its position plus a random fraction of randomPos. The interval shrinks from
 * startInterval toward endInterval with progress, plus random jitter up to randomInterval either
 * way, and is clamped.
 */
using UnityEngine;

public class StuffSpawner : MonoBehaviour
{

    float interval;
    public float startInterval = 20;
    public float endInterval = 5;
    public float rockTreeRatio = .25f;
    public float randomInterval = 5;
    public Vector3 randomPos;
    public float lastSpawn;

    public GameObject[] treePrefab;
    public GameObject[] rockPrefab;
    public GameObject[] specialPrefab;

    float lastStuffDistance;


    // Start is called before the first frame update
    void Start()
    {
        float progress = BlackBoard.DriveGameManager.traveledDistance / BlackBoard.DriveGameManager.goalDistance;

        // With the defaults at progress 0.5: 12.5 plus jitter from -5 to 5, kept within 2.5 to 40.
        interval = (1 - progress) * startInterval + progress * endInterval + 2 * (Random.value - .5f) * randomInterval;
        interval = Mathf.Clamp(interval, endInterval * .5f, startInterval * 2);
    }

    // Update is called once per frame
    void Update()
    {
        if(BlackBoard.DriveGameManager.traveledDistance - lastStuffDistance > interval)
        {
            // rockPrefab is used when the random value exceeds rockTreeRatio, so with 0.25 about
            // three picks in four are rocks.
            GameObject item = Random.value > rockTreeRatio? rockPrefab[Random.Range(0, rockPrefab.Length)] : treePrefab[Random.Range(0, treePrefab.Length)];

            // About one spawn in ten is replaced by a special prefab.
            if (Random.value < .1f)
            {
                item = specialPrefab[Random.Range(0, specialPrefab.Length)];
            }

            lastStuffDistance = BlackBoard.DriveGameManager.traveledDistance;

            // Progress here is distance over 1000; at 500 traveled it is 0.5.
            float progress = BlackBoard.DriveGameManager.traveledDistance / 1000;

            interval = (1 - progress) * startInterval + progress * endInterval + 2 * (Random.value - .5f) * randomInterval;
            interval = Mathf.Clamp(interval, endInterval * .5f, startInterval * 2);

            if (item != null)
            {
                Instantiate(item, transform.position + randomPos * Random.value, Quaternion.identity);
            }
            else
            {
                // A null prefab entry spawns nothing and halves the next interval.
                interval = interval * .5f;
            }
        }
    }
}
