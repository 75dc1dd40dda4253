/*
 * While StartLewel is set, spawns a random prefab from obstaclesList at this transform every 2.5
 * seconds of game time and tracks each spawn in GenList. Once the run stops, it calls DestroyMe on
 * tracked spawns that carry a Destroyer and then empties the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class Generator : MonoBehaviour {
    [HideInInspector]
    private MainController MasterScript;
    private float lastSpavn;
    private float generationDelay = 2.5f;
    private float MovmentSpeed;
    public List<GameObject> obstaclesList = new List<GameObject>();
    [HideInInspector]
    public List<Transform> GenList = new List<Transform>();

	// Use this for initialization
	void Start () {
        MasterScript=GameObject.Find("MainManager").GetComponent<MainController>();
        
    }
	
	// Update is called once per frame
	void Update () {
		if (MasterScript.StartLewel == true)
        {
            // Time.time follows Time.timeScale, which MainController raises to 3, so at full speed
            // spawns come about every 0.83 real seconds.
            if (Time.time>lastSpavn+generationDelay)
            {
                GameObject obstacle = Instantiate(obstaclesList[Random.Range(0, obstaclesList.Count)], transform.position, transform.rotation);
                GenList.Add(obstacle.transform);
                lastSpavn = Time.time;
            }

        }
        else
        {
            //Destroy
            for (int i = 0; i < GenList.Count; i++)
            {
                if (GenList[i] != null)
                {
                    if (GenList[i].GetComponent<Destroyer>() != null)
                    {
                        GenList[i].GetComponent<Destroyer>().DestroyMe();
                    }
                }

                // Clearing on the last pass stops later idle frames from looping over stale
                // entries.
                if (i == GenList.Count - 1)
                {
                    GenList.Clear();
                }
            }


        }


            
	}
}
