/*
 * Counts main-scene starts in AdManager and asks SuperSDK for an interstitial depending on
 * AdManager.displayStatus; status values other than 1, 2 and 3 show nothing.
 */
using UnityEngine;
using LitJson;
using com.brirevio.ad;

public class MainSceneAds : MonoBehaviour {
	// Use this for initialization
	void Start () {
		ShowAd ();
	}
	
	public void ShowAd (){
        switch (AdManager.displayStatus)
        {
            // Status 1 or 2 shows an ad every second call: loadMainCount goes from 0 to 1 with no
            // ad, then to 2, which shows one and resets it to 0.
            case 1:
                AdManager.loadMainCount++;
                if (AdManager.loadMainCount==2){
                    SuperSDK.getInstance().instl(this.transform.name);
                     AdManager.loadMainCount = 0;
                }
                break;
            case 2:
                AdManager.loadMainCount++;
                if (AdManager.loadMainCount==2){
                    SuperSDK.getInstance().instl(this.transform.name);
                     AdManager.loadMainCount = 0;
                }
                break;
            case 3:
                if (AdManager.isReturn){
                    SuperSDK.getInstance().instl(this.transform.name);
                }
                break;

        }
        // Every call leaves isReturn true, so on status 3 a later call shows an ad.
        AdManager.isReturn = true;
    }
}
