using UnityEngine;

public class asteroidRotator : MonoBehaviour {

    private Vector3 rotor;

	// Use this for initialization
	void Start () {
        rotor = new Vector3(Random.Range(-1.8f,1.8f), Random.Range(-1.8f,1.8f), Random.Range(-1.8f,1.8f));
        
    }
	
	// Update is called once per frame
	void FixedUpdate () {
        // The random spin is given per physics step, so the actual rate depends on the fixed
        // timestep.
        transform.Rotate(rotor);

    }
}
