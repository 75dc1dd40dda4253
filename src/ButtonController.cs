using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// No behaviour here; the component does nothing each frame.
/// </summary>
public class ButtonController : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
