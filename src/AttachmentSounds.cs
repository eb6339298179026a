using UnityEngine;

public class AttachmentSounds : MonoBehaviour
{
    public AudioClip hitSound;
    public AudioClip gotSound;
    public AudioClip lostSound;

    /// <summary>
    /// A car took this attachment.
    /// </summary>
    public void gotYou()
    {
        Play(gotSound);
    }

    /// <summary>
    /// A car lost this attachment.
    /// </summary>
    public void noYou()
    {
        Play(lostSound);
    }

    void Play(AudioClip clip)
    {
        // Plays through the car's AudioSource.
        AudioSource audioSource = GetComponentInParent<AudioSource>();
        if (audioSource != null)
        {
            audioSource.PlayOneShot(clip);
        }
    }
}
