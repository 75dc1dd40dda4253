using UnityEngine;

/// <summary>
/// No behaviour here; scoring lives in MainController.
/// </summary>
public class ScoreManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
