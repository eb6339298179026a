/*
 * Engine sound that survives scene loads: plays a start clip once, then plays the noise clip.
 * After that, volume and pitch follow scroll speed, with speed 60 reaching full pitch. During the
 * first four seconds of game time the volume gets an extra boost that fades out. DestroySelf stops
 * the sound and removes it.
 */
using UnityEngine;

public class StartupKolonel : MonoBehaviour
{
    public AudioClip carStart;
    public AudioClip carNoise;
    AudioSource audioSource;
    bool running; 
    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        audioSource = this.gameObject.AddComponent<AudioSource>();
        audioSource.PlayOneShot(carStart);
        audioSource.clip = carNoise;
    }

    // Update is called once per frame
    void Update()
    {
        // Runs when the start clip ends, and again whenever the noise clip stops, which restarts
        // it.
        if(audioSource.isPlaying == false)
        {
            audioSource.clip = carNoise;
            audioSource.Play();
            running = true;
        }

        if(running == true)
        {
            // 1 until 3 s of game time, then falling to 0 at 4 s.
            float f = Mathf.Clamp01(4 - Time.time);
            audioSource.volume = Mathf.Lerp(0.06f, 0.3f, BlackBoard.ScrollManager.speed / 60 + f);
            audioSource.pitch = Mathf.Lerp(0.6f, 2f, BlackBoard.ScrollManager.speed / 60);
        }
    }

    public void DestroySelf()
    {
        if (audioSource)
            audioSource.Stop();
        Destroy(this.gameObject);
    }
}
