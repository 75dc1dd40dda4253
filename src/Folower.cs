/*
 * Moves and turns this object toward the Anchor transform, which MainController places under the
 * pointer, and ends the run by clearing StartLewel when it hits an object tagged obstacle.
 */
using UnityEngine;

public class Folower : MonoBehaviour
{

    public Transform Anchor;
    public float speed;
    public float rotateSpeed;
    Vector3 rotDir;
    public MainController masterScript;
    Vector3 lastStable;
    // Use this for initialization
    void Start()
    {
        masterScript = GameObject.Find("MainManager").GetComponent<MainController>();
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        //fly            
        if (transform.position != Anchor.position)
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed step, so speed 10 with a 0.02 step
            // moves 0.2 units per tick.
            float step = speed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, Anchor.position, step);
        }
        else
        {
            // This is updated only on arrival, so turning aims from the last resting point toward
            // the anchor; offsets of 0.035 or less on both x and z leave the heading unchanged.
            lastStable = transform.position;
        }

        //rotate
        rotDir = Anchor.position - lastStable;
        if(Mathf.Abs(rotDir.x) > 0.035f || Mathf.Abs(rotDir.z) > 0.035f)
        {
            float step = rotateSpeed * Time.deltaTime;

            Vector3 newDir = Vector3.RotateTowards(transform.forward, rotDir, step, 0);
            transform.rotation = Quaternion.LookRotation(newDir); 
        }
       
    }

    void OnCollisionEnter(Collision collision)
    {
        
        // Smert po stolknoveniu
        if (collision.gameObject.tag == "obstacle")
        {
            Handheld.Vibrate();
            print("ENDGAME");
            masterScript.StartLewel = false;
        }

        
    }


}
