/*
 * While MainController's StartLewel flag is set, this restarts a timer each time a randomized
 * interval of game time has passed since the last restart.
 */
using System.Collections.Generic;
using UnityEngine;

public class DecorationGenerator : MonoBehaviour
{

    private MainController MasterScript;
    private float lastSpavn;
    private float generationDelay = 4.5f;

    public List<GameObject> decorationList = new List<GameObject>();
    private float lastscreen;
    private int num;

    // Use this for initialization
    void Start()
    {
        MasterScript = GameObject.Find("MainManager").GetComponent<MainController>();
    }

    // Update is called once per frame
    void Update()
    {
        if (MasterScript.StartLewel == true)
        {
            float rnd = 0;
            
            // The random part is drawn again every frame, so the threshold moves between 4.5 and 8
            // seconds; for example, rnd 1.2 gives 5.7.
            rnd = Random.Range(0, 3.5f);
            if (Time.time > lastSpavn + (generationDelay + rnd))
            {
                lastSpavn = Time.time;
            }
        }
    }

}
