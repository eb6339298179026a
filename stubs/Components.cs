// Stand-in for the Unity engine's audio, sprite, particle and 2D physics components: only the members
// this project calls, written from its callers. A sound that starts is written out as a line of text;
// nothing is drawn or heard, and colliders only report touching (see Engine.Frame).
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float pitch = 1, volume = 1;
        float playingUntil;

        /// <summary>True while a started clip's length runs.</summary>
        public bool isPlaying => Time.time < playingUntil;

        public void Play()
        {
            playingUntil = Time.time + (clip?.length ?? 0);
            Debug.Log("sound: " + clip);
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            playingUntil = Math.Max(playingUntil, Time.time + (oneShot?.length ?? 0));
            Debug.Log("sound: " + oneShot);
        }

        public void Stop() => playingUntil = 0;
    }

    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color { r = 1, g = 1, b = 1, a = 1 };
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play() => isPlaying = true;
    }

    /// <summary>Its velocity moves its object each frame; drag slows it, by that share a second.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float drag;

        public void AddForce(Vector2 force) => velocity += force * Time.deltaTime;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    /// <summary>The other side of a contact.</summary>
    public class Collision2D
    {
        public GameObject gameObject;
        public Collider2D collider;
    }
}
