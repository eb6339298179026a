/*
 * Moves one car by pushing its body with its player's numbered axes. The car fires its attachment
 * action once per press of its honk axis and stamps that time for GetHorns.
 */
using UnityEngine;

public class CarController : MonoBehaviour
{
    public int playerNumber;
    public float lastHornTime;

    /// <summary>
    /// Scales the axis values into force, so a full axis pushes with 50.
    /// </summary>
    float velo = 50;
    bool noHonkPlz;

    // Update is called once per frame
    void Update()
    {
        Vector2 dir = Vector2.zero;

        dir.y += Input.GetAxis("Vertical" + playerNumber);
        dir.x += Input.GetAxis("Horizontal" + playerNumber);

        GetComponent<Rigidbody2D>().AddForce(dir * velo);

        if (Input.GetAxis("Honk" + playerNumber) != 0)
        {
            // This latch makes holding honk act once: it is set on the first nonzero frame and
            // cleared only when the axis reads 0 again.
            if (noHonkPlz == false)
            {
                noHonkPlz = true;
                lastHornTime = Time.time;
                GetComponent<AttachmentOwner>().UseAction();
            }
        }
        else
        {
            noHonkPlz = false;
        }
    }

    /// <summary>
    /// Paints the car: the two sprites go on its own two SpriteRenderers.
    /// </summary>
    public void ChangeColor(Sprite a, Sprite b)
    {
        SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>();
        // At least two SpriteRenderers must exist on the car or its children, or this indexing
        // throws.
        renderers[0].sprite = a;
        renderers[1].sprite = b;
    }
}
