/*
 * Animates a background. It steps the material's texture through StarsList every 0.05 seconds and
 * scrolls it vertically with time. While StartLewel is set, it tints the texture toward
 * ColorToChange1 and plays the attached Animation, and it fades back to white when stopped.
 */
using UnityEngine;

public class Scroller : MonoBehaviour
{
    public Texture[] StarsList;
    private float lastTime;
    private float AnimSpeed = 0.05f;
    public float scrollSpeed = 0.1f;
    public Renderer rend;
    public Color ColorToChange1;
    private Color LastColor;
    private Color MyColor;
    private Animation anim;

    private MainController MasterScript;

    private int index = 0;
    // Use this for initialization
    void Start()
    {
        rend = GetComponent<Renderer>();
        MasterScript = GameObject.Find("MainManager").GetComponent<MainController>();
        anim = GetComponent<Animation>();

    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time > lastTime + AnimSpeed)
        {
            lastTime = Time.time;
            rend.material.mainTexture = StarsList[index];
            // Wraps the index, so four textures play in the order 0, 1, 2, 3, 0.
            if (index + 1 < StarsList.Length)
            { index += 1; } else { index = 0; }

        }

        float offset = Time.time * scrollSpeed;
        rend.material.SetTextureOffset("_MainTex", new Vector2(0, offset));

        ChangeColor();

    }

    void ChangeColor()
    {
        if(MasterScript.StartLewel == true)
        { 
        // Lerp clamps t to 1, and Time.time counts from game start, so after two seconds the tint
        // is fully ColorToChange1 at once.
        MyColor = Color.Lerp(Color.white, ColorToChange1, Time.time*0.5f);
        rend.material.SetColor("_Color", MyColor);
            anim.Play();
        }else
        {
            anim.Stop();
            MyColor = Color.Lerp(MyColor, Color.white,  Time.time*1);
            rend.material.SetColor("_Color", MyColor);
        }

    }
}
