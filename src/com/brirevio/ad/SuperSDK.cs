/*
 * Forwards ad and exit requests from C# to a Java manager class on Android, using Unity's JNI
 * wrappers. getInstance lazily creates one persistent GameObject that carries this component, and
 * callers reach the methods through it. Each method reads the current activity from the Unity
 * player class and gets the Java manager through its static getInstance. It then calls the Java
 * method for that request, passing the activity and, except for exit, a callback object name. On
 * any other platform every call does nothing.
 */
using UnityEngine;

namespace com.brirevio.ad
{
	public class SuperSDK : MonoBehaviour
	{
		public const string version = "1.3";

		private static SuperSDK instance;
		
		public static SuperSDK getInstance ()
		{
			// Unity's bool conversion treats a destroyed component as false, so a missing or
			// destroyed instance is rebuilt here.
			if (!instance) {
				GameObject obj = new GameObject ("SuperSDK");
				// Keeps the holder alive across scene loads, so the same instance serves the menu
				// and any scene loaded after it.
				DontDestroyOnLoad (obj);
				instance = obj.AddComponent<SuperSDK> ();
			}
			return instance;
		}

		public void initAd(string callbackObjectName)
		{
			if (Application.platform == RuntimePlatform.Android) {
				// The using blocks dispose each Java reference after the single call, so no JNI
				// reference is held between calls.
				using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
					using (AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
						using (AndroidJavaClass ad = new AndroidJavaClass ("com.brirevio.ad.ADManager"))
						using (AndroidJavaObject ob = ad.CallStatic<AndroidJavaObject> ("getInstance")) {
							ob.Call ("init", activity, callbackObjectName);
							Debug.Log ("init  start");
						}
					}
				}
			}
		}

		public void exit ()
		{
			if (Application.platform == RuntimePlatform.Android) {
				using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
					using (AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
						using (AndroidJavaClass ad = new AndroidJavaClass ("com.brirevio.ad.ADManager"))
						using (AndroidJavaObject ob = ad.CallStatic<AndroidJavaObject> ("getInstance")) {
							ob.Call ("onExit", activity);
							Debug.Log ("onExit start");
						}
					}
				}
			}
		}

		public void instl (string callbackObjectName)
		{
			// Interstitials are skipped when AdManager.displayStatus is 0; any other value lets
			// the call through.
			if(AdManager.displayStatus==0)
				return;
            if (Application.platform == RuntimePlatform.Android) {
				using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
					using (AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
						using (AndroidJavaClass ad = new AndroidJavaClass ("com.brirevio.ad.ADManager"))
						using (AndroidJavaObject ob = ad.CallStatic<AndroidJavaObject> ("getInstance")) {
							ob.Call ("instl", activity, callbackObjectName);
							Debug.Log ("instl start");
						}
					}
				}
			}
		}

		public void video (string callbackObjectName)
		{
				// Video needs a stricter status than instl: both 0 and 1 skip it, so status 1
				// allows instl but not video.
				if((AdManager.displayStatus==0)||(AdManager.displayStatus==1))
				return;
			if (Application.platform == RuntimePlatform.Android) {
				using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
					using (AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
						using (AndroidJavaClass ad = new AndroidJavaClass ("com.brirevio.ad.ADManager"))
						using (AndroidJavaObject ob = ad.CallStatic<AndroidJavaObject> ("getInstance")) {
							ob.Call ("video", activity, callbackObjectName);
							Debug.Log ("video  start");
						}
					}
				}
			}
		}

		public void banner (string callbackObjectName)
		{
			if (Application.platform == RuntimePlatform.Android) {
				using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
					using (AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
						using (AndroidJavaClass ad = new AndroidJavaClass ("com.brirevio.ad.ADManager"))
						using (AndroidJavaObject ob = ad.CallStatic<AndroidJavaObject> ("getInstance")) {
							ob.Call ("banner", activity, callbackObjectName);
							Debug.Log ("banner  start");
						}
					}
				}
			}
		}
	}
}
