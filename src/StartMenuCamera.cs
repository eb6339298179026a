/*
 * Moves the camera upward once StartGameEffect is called. Its speed starts at 0.5 units per second
 * and grows by 30 each second.
 */
using UnityEngine;

public class StartMenuCamera : MonoBehaviour
{

    bool startEffectOn;

    float startTime;

    private void Awake()
    {
        BlackBoard.StartMenuCamera = this;
    }

    void Update()
    {
        if (startEffectOn)
        {
            Vector3 v = transform.position;
            v.y += ((Time.time - startTime) * 30 + .5f) * Time.deltaTime;
            transform.position = v;
        }
    }

    internal void StartGameEffect()
    {
        // Later calls keep the first start time.
        if (startEffectOn == false)
        {
            startEffectOn = true;
            startTime = Time.time;
        }
    }
}
