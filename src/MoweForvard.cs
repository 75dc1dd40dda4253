using UnityEngine;

public class MoweForvard : MonoBehaviour
{
    public float speed;
    // use is true for sprite(screen/planet/star) false for stars 
    public bool IsSprite = false;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Stars move along local -Z and sprites along local -Y, both scaled by deltaTime so the
        // speed holds at any frame rate.
        if (IsSprite == false)
        {
            transform.Translate(Vector3.back * speed * Time.deltaTime);
        }
        else
        {
            transform.Translate(Vector3.down * speed * Time.deltaTime);
        }
        
    }
}
