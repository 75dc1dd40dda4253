/*
 * Runs the game around the public StartLewel flag, which Generator, DecorationGenerator, Folower
 * and Scroller read and Folower can clear. Pressing Fire1 starts a run and releasing it ends one.
 * During a run it speeds up game time, moves the anchor to the ground point under the pointer,
 * widens the camera and counts score. When stopped, it restores normal time, shows the start and
 * defeat UI, recenters the anchor, narrows the camera and, once per run, plays the explosion and
 * requests an ad.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainController : MonoBehaviour {

    public GameObject anchor;
    //For content...
    public GameObject TapToStartLabel;
    public GameObject scoreLabel;
    public GameObject BestScoreLabel;
    public GameObject DefeatPanel;
    public GameObject youScoreLabel;
    private float WorldTimeSpeed;
    [HideInInspector]
    public bool StartLewel;
    
    //audio allocation
    public AudioSource MenuClip;
    public AudioSource InGameClip;
    public AudioSource ExplodeSound;

    //time corrector
    public GameObject MyCamera;
    private float TimeCorrector;
    private float StartScoreTime;
    public int BestScore;
    public int LastScore;
    /// <summary>
    /// This is the interval before the next speed-up; it grows by 1.1 after each step, so steps
    /// come 1.5, 2.6 and 3.7 game seconds apart.
    /// </summary>
    private float delay = 1.5f; //time of speed changing
    private bool DefeatDue;
    private bool RunPlayed;


    private int CurrentScore;
    private int RecordScore;

    public AdsScript ADS;
    int Scorer ;
    void Start ()
    {
        
        // GetInt returns 0 when the key has never been saved, so any positive score sets the first
        // record.
        RecordScore = PlayerPrefs.GetInt("Player Score");
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKey("escape"))
        {
            Application.Quit();
        }
        //flag
        if (Input.GetButtonDown("Fire1"))
        { // Flag for ADS 
            // DefeatDue fires the explosion and ad once per run, while RunPlayed stays set so the
            // defeat panel keeps showing after a run.
            DefeatDue = true; //when defeate
            RunPlayed = true; // when defeate
            StartLewel = true;
            scoreLabel.SetActive(true);
            TapToStartLabel.SetActive(false); 
            DefeatPanel.SetActive(false);
            // Taimers for time and score calculation
            TimeCorrector = Time.time;
            // Resetting the interval makes each run start the speed ramp again from its first
            // step.
            delay = 1.5f;
            // sound
            if (InGameClip != null)
            { InGameClip.Play(); } 
            StartScoreTime = Time.time ;
            Scorer = 0 ;
        }

        if (Input.GetButtonUp("Fire1"))
        { StartLewel = false;
            if (InGameClip != null)
            { InGameClip.Stop(); }
        }
        //TimeCorrector
        if (StartLewel == true)
        {
            if (Time.time> TimeCorrector + delay  )
            {
                // Adds 0.25 per step starting from 1, so it reaches the 3.0 cap after eight steps.
                if (Time.timeScale < 3f)
                {Time.timeScale += 0.25f; }
                
                TimeCorrector = Time.time;
                delay += 1.1f;
                print(Time.timeScale);
            }


            //RayToMove
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hitData;
            // The anchor moves only when the ray hits a collider; y is pinned to 0 so the follower
            // stays on the ground plane.
            if (Physics.Raycast(ray, out hitData))
            {
                anchor.transform.position = new Vector3(hitData.point.x,0,hitData.point.z);
            }
            //camera zoom
            if (MyCamera.GetComponent<Camera>().orthographicSize < 5.1)
            {
                // deltaTime is scaled by timeScale, so the zoom-out gets faster as the run speeds
                // up.
                var step = Time.deltaTime  * 5;
                MyCamera.GetComponent<Camera>().orthographicSize = MyCamera.GetComponent<Camera>().orthographicSize + step  ;
            }
            //score count
            ScoreCount();
        }
        else//Stop game
        {
            // This reset runs on every idle frame, which also undoes the ramp after Folower ends a
            // run on a collision.
            Time.timeScale = 1f;
            scoreLabel.SetActive(false);
            TapToStartLabel.SetActive(true);
            // Win or defeat panel
            if (RunPlayed == true)
            {
                DefeatPanel.SetActive(true);
                BestScoreLabel.GetComponent<Text>().text = "Best Score: " + RecordScore;
                youScoreLabel.GetComponent<Text>().text = "Your Score: " + CurrentScore;
            }            
            //other things
           anchor.transform.position =  new Vector3(0, 0, 0);
           //camera zoom
            if (MyCamera.GetComponent<Camera>().orthographicSize > 2.0)
            {
                var step = Time.deltaTime * 10;
                MyCamera.GetComponent<Camera>().orthographicSize = MyCamera.GetComponent<Camera>().orthographicSize - step  ; }
            if (InGameClip != null)
            { }

            if (DefeatDue == true)
            {
                DefeatDue = false;
                // Guarded by DefeatDue so the sound and ad happen once per stop and not every
                // idle frame.
                ExplodeSound.Play();
                ADS.ShowAd();
            }
        }




    }

    void ScoreCount()
    {
        if (Time.time > StartScoreTime  +0.2f )
        {
            // Adds one point per 0.2 seconds of game time, at most one per frame; at timeScale 2
            // that is up to ten points per real second.
            Scorer += 1;
            StartScoreTime = Time.time; 
        }

        scoreLabel.GetComponent<Text>().text = "score : " + Scorer;
        CurrentScore = Scorer;
        if (RecordScore < CurrentScore)
        {
            RecordScore = CurrentScore;
            // This is written each time the score passes the record, so the saved best score keeps
            // pace with the run as it goes.
            PlayerPrefs.SetInt("Player Score", RecordScore);
        }
       

    }
}
