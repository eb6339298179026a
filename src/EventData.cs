using UnityEngine;

/// <summary>
/// One event: a question with two answers, the feedback and prize (PrizeMaster's keys) of each, and its look.
/// </summary>
[System.Serializable]
public class EventData
{
    public string title;
    public string question;
    public string answer1;
    public string answer2;
    public string feedback1;
    public string feedback2;
    public string prize1;
    public string prize2;
    public Sprite backgroundSprite;
    public AudioClip music;
}
