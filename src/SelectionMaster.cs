/*
 * Event screen: at Start it fills the labels, background, music and two SelectionBoxes from the
 * current event. The first box that calls Select decides the prize: text equal to answer1 gives
 * prize1 and feedback1, anything else gives prize2 and feedback2. Both boxes' parents are then
 * destroyed, a five-second countdown shows, and CollectPrize moves to the prize scene. The
 * selected flag makes later calls do nothing.
 */
using UnityEngine;
using TMPro;

public class SelectionMaster : MonoBehaviour
{

    public TextMeshPro label;
    public TextMeshPro titleLabel;
    public TextMeshPro timeLabel;
    public SelectionBox box1;
    public SelectionBox box2;
    EventData currentData;

    float selectionTime;
    bool selected;
    public SpriteRenderer backround;

    // Start is called before the first frame update
    void Start()
    {
        currentData = BlackBoard.DriveGameManager.GetCurrentEvent();

        box1.Init(currentData.answer1);
        box2.Init(currentData.answer2);
        backround.sprite = currentData.backgroundSprite;
        titleLabel.text = currentData.title;
        label.text = currentData.question;

        if (currentData.music != null)
        {
            GetComponent<AudioSource>().clip = currentData.music;
            GetComponent<AudioSource>().Play();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (selected)
        {
            // 5 minus the seconds since selection, rounded, counting down as the Invoke of
            // CollectPrize nears.
            timeLabel.text = "" + Mathf.RoundToInt(5 - (Time.time - selectionTime));
        }
    }

    internal void Select(SelectionBox selectionBox)
    {
        if (selected)
        {
            return;
        }

        // Matched by answer text, so if both answers are equal, either box gives prize1.
        if(selectionBox.selectionText == currentData.answer1)
        {
            BlackBoard.DriveGameManager.currentPrize = currentData.prize1;
            label.text = currentData.feedback1;
        }
        else
        {
            BlackBoard.DriveGameManager.currentPrize = currentData.prize2;
            label.text = currentData.feedback2;
        }

        Destroy(box1.transform.parent.gameObject);
        Destroy(box2.transform.parent.gameObject);
        selectionTime = Time.time;

        selected = true;

        Invoke("CollectPrize", 5);
    }

    void CollectPrize()
    {
        CancelInvoke("CollectPrize");
        BlackBoard.DriveGameManager.GoToPrizeScene();
    }
}
