/*
 * Wobbles an object's local position, scale and z angle around the values it had at Start. Five
 * animation curves are sampled at an accumulated time and scaled by magnitudeMult. Unless noRandom
 * is set, each instance gets a random phase and a speed within 10% of timeMult, so copies fall out
 * of step. When pulseWithSpeed is nonzero, scroll speed also advances the time.
 */
using UnityEngine;

public class Pulsate : MonoBehaviour
{

    public AnimationCurve curvePosX;
    public AnimationCurve curvePosY;

    public AnimationCurve curveSizeX;
    public AnimationCurve curveSizeY;

    public AnimationCurve curveRot;

    public float timeMult = 1.5f;
    public float magnitudeMult = 0.1f;

    public float pulseWithSpeed;
    public bool noRandom;

    Vector3 startPos;
    Vector3 startSize;
    float startAngle;

    float timeOffset;

    float timeWent = 0;

    // Start is called before the first frame update
    void Start()
    {
        startPos = transform.localPosition;
        startSize = transform.localScale;
        startAngle = transform.localEulerAngles.z;

        if(noRandom == true)
        {
            return;
        }

        timeOffset = Random.value;
        timeMult *= Random.Range(.9f, 1.1f);
    }

    // Update is called once per frame
    void Update()
    {
        timeWent += Time.deltaTime * timeMult;

        if (pulseWithSpeed != 0)
        {
            float travel = BlackBoard.ScrollManager.speed * Time.deltaTime * pulseWithSpeed;
            // Capped at 3 per frame and never negative, so a negative product adds nothing.
            travel = Mathf.Clamp(travel, 0, 3);
            timeWent += travel;
        }

        float time = timeWent + timeOffset;

        transform.localPosition = startPos + new Vector3(curvePosX.Evaluate(time), curvePosY.Evaluate(time)) * magnitudeMult;
        transform.localScale = startSize + new Vector3(curveSizeX.Evaluate(time), curveSizeY.Evaluate(time)) * magnitudeMult;

        // When a Spin component is present, rotation is left to it and the rotation curve is
        // skipped.
        if(GetComponent<Spin>() == false)
        {
            transform.localEulerAngles =  new Vector3(0, 0, startAngle + curveRot.Evaluate(time) * magnitudeMult);
        }
    }
}
