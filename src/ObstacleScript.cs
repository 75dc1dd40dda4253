using UnityEngine;

/// <summary>
/// type is compared as a raw string; any value other than "NOMOVMENT" gets the simple movement.
/// </summary>
public class ObstacleScript : MonoBehaviour {

    //obstacle script control type of movment of obstacule
    public string type; // have 4 type NOMOVMENT  SIMPLE  FOLOW AND ResistanceMovment or Asteroid
    [HideInInspector]
    public Rigidbody rb;
    private float thrust = 5f;
    public float SpeedModifer;
    public GameObject DestroyEffect;
    // Use this for initialization
    void Start ()
    {
        rb = GetComponent<Rigidbody>();
    }
	
    void FixedUpdate()
    {
        if (type == "Asteroid")
        {
            SimpleMovment();
        }else if (type == "NOMOVMENT")
        {
        }
        else
        {
            SimpleMovment();
        }
      CheckPosition();
    }

    //Asteroid movment
    void SimpleMovment()
    {
        // Subtracting the current velocity moves it toward a target of (5 + SpeedModifer) along
        // local -Z, giving a steady speed and not constant acceleration.
        rb.AddRelativeForce(Vector3.back * (thrust + SpeedModifer) - rb.velocity);
    }
    //public functions
    //SelfDestroy
    public void SelfDestroy()
    {
        if (DestroyEffect != null)
        {
            Instantiate(DestroyEffect, transform.position, transform.rotation);
        }
        Destroy(gameObject);
    }

    //private functions
    void CheckPosition()
    {
        // Objects past z = -30 are off screen and removed so they do not build up.
        if (transform.position.z < -30.0f)
        {
            SelfDestroy();
        }
    }
}
