/*
 * Asks SuperSDK for an interstitial once on start, passing this object's name, but only when
 * AdManager.displayStatus is 2 or 3.
 */
using UnityEngine;
using LitJson;
using com.brirevio.ad;

public class GarageAds : MonoBehaviour {
	// Use this for initialization
	void Start () {	
		ShowAd();
	}

    private void ShowAd(){
        if (AdManager.displayStatus==2
			|| AdManager.displayStatus==3){
            SuperSDK.getInstance().instl(this.transform.name);
            return ;
        }
    }
}
