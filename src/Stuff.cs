/*
 * Scrolling scenery: while freeMove is off, each frame sets its Rigidbody velocity downward to the
 * scroll speed times speedMultiplier and destroys it once it is below the kill line. An endStuff
 * object shows the current event's background and is never removed by the kill line. When a car
 * hits it, it starts the camera effect and calls DriveGameManager.ToEvent a second later;
 * gameEnded makes that happen once.
 */
using UnityEngine;

public class Stuff : MonoBehaviour
{
    public Rigidbody2D rb;
    public SpriteRenderer sr;
    public bool endStuff;
    public float speedMultiplier = 1;
    bool gameEnded;
    // Start is called before the first frame update
    void Start()
    {
        if(endStuff == true)
        {
            sr.sprite = BlackBoard.DriveGameManager.GetCurrentEvent().backgroundSprite;
            
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(BlackBoard.DriveGameManager.freeMove == false)
        {
            rb.velocity = new Vector2(0, -BlackBoard.ScrollManager.speed * speedMultiplier);

            // The kill line check is skipped when none is registered.
            if(endStuff == true || BlackBoard.KillLine == null)
            {
                return;
            }

            if(this.transform.position.y < BlackBoard.KillLine.transform.position.y)
            {
                Destroy(this.gameObject);
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(endStuff == true)
        {
            if (gameEnded == false)
            {
                if (collision.collider.GetComponent<CarController>())
                {
                    BlackBoard.StartMenuCamera.StartGameEffect();
                    Invoke("LoadEventScene", 1);
                    gameEnded = true;
                }
            }
        }
    }

    public void LoadEventScene()
    {
        CancelInvoke("LoadEventScene");
        BlackBoard.DriveGameManager.ToEvent();
    }
}
