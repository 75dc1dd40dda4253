/*
 * Destroys a group of objects at once and spawns DestroyEffect at each one's position; because
 * Start adds the owner to ChildList, DestroyMe takes the owner along with any listed children.
 */
using System.Collections.Generic;
using UnityEngine;

public class Destroyer : MonoBehaviour
{
    public GameObject DestroyEffect;
    public GameObject DefSound;
    public List<GameObject> ChildList = new List<GameObject>();
    // Use this for initialization
    void Start()
    {
        ChildList.Add(this.gameObject);

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void DestroyMe()
    {
        for (int i = 0; i < ChildList.Count; i++)
        {
            // Skips entries that were already destroyed elsewhere, since Unity's null comparison
            // reports those as null.
            if (ChildList[i].gameObject != null)
            {
                if(DestroyEffect != null)
                {
                    Instantiate(DestroyEffect, ChildList[i].transform.position, ChildList[i].transform.rotation);
                }

                Destroy(ChildList[i]);
            }
        }
    }
}
