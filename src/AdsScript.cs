using UnityEngine;
//To use ADS put using line
using UnityEngine.Advertisements;

public class AdsScript : MonoBehaviour {

    public float showDelay;
    private float lastTime;
	
    /// <summary>
    /// The timer resets even when no ad is ready, so a failed attempt still blocks the next
    /// showDelay seconds.
    /// </summary>
    public void ShowAd()
    {
         // Short if to show ADS not to often
        if (Time.time > showDelay + lastTime)
        {
            // First is to check if ADS is ready.
            if (Advertisement.IsReady())
            {
                //Then we show it
                Advertisement.Show();
            }
            lastTime = Time.time;
        }     
    }
    
}
