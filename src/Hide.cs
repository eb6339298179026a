using UnityEngine;

public class Hide : MonoBehaviour
{
    [System.NonSerialized]
    public bool visible;

    public float changeSpeed = 2;

    float alpha;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Fades at changeSpeed alpha per second: 0.5 seconds from hidden to fully shown at the
        // default 2.
        float change = changeSpeed * Time.deltaTime * (visible ? 1 : -1);
        alpha = Mathf.Clamp01(alpha + change);

        // Children are looked up each frame, so sprites added later also fade.
        foreach(SpriteRenderer spriteRenderer in GetComponentsInChildren<SpriteRenderer>())
        {
            Color c = spriteRenderer.color;
            c.a = alpha;
            spriteRenderer.color = c;
        }
    }
}
