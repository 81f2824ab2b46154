/*
 * Passes advert and toast requests to a static Java class through Unity's Android bridge. Results
 * come back as numeric strings to OnAdsCompleted or OnAdsRejected, which pass them through
 * OnAdsResult to a one-shot callback. If a call fails, the error is logged and false is returned
 * or reported. Instance creates a manager object on first use.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public enum eMyAdsTypes
{
	VIDEO,
	INTERSTITIAL,            
	BANNER,
}

public class XxAdsManager : MonoBehaviour  
{
    private Dictionary<string,string> cnMap = new Dictionary<string, string>();  
	
	void Awake()
	{
		cnMap.Add ("You Got 1000Coins"				, "恭喜获得1000金币");
		cnMap.Add ("Don't hve enough money!!!"	, "金币不足！");
	}

	private bool isProcess = false;

	/// <summary>
	/// The callback fires once and is then cleared, so it must be set again before every ShowAds
	/// whose result matters.
	/// </summary>
	public Action<eMyAdsTypes,bool> callback = null;

	public void SetCallback(Action<eMyAdsTypes,bool> val)
	{
		callback = val;
	}

	public static XxAdsManager instance = null;

	public void ShowAds(eMyAdsTypes adsType, string arg)
	{		
		try{
			Debug.Log("####--##ShowA");
			// The using block releases the Java class reference. If the call throws, for example
			// off Android, a failure is reported so the caller's callback still runs.
			using (AndroidJavaClass cls = new AndroidJavaClass("com.ixleria.infor.uhgame"))
			{
				// The enum is sent as its ordinal: VIDEO 0, INTERSTITIAL 1, BANNER 2.
				cls.CallStatic("showAds", (int)adsType, arg);
			}
		}
		catch(Exception e){
			Debug.Log("##: " + e.Message + ", " + e.StackTrace);
			OnAdsResult(adsType, false);
		}
	}

	public void ShowToast(string arg)
	{		
		try{
			AndroidJavaClass cls = new AndroidJavaClass("com.ixleria.infor.uhgame");
			// The toast is posted through runOnUiThread on the current activity.
			cls.GetStatic<AndroidJavaObject>("currentActivity").Call("runOnUiThread", new AndroidJavaRunnable(() => {
				
				cls.CallStatic("showToast", arg);
			}));
		}
		catch(Exception e){
			Debug.Log("##: " + e.Message + ", " + e.StackTrace);
		}
	}

	public void HideAds(eMyAdsTypes adsType)
	{
		Debug.Log("####################HideAds, adsType: ");

		try{
			using (AndroidJavaClass cls = new AndroidJavaClass("com.ixleria.infor.uhgame"))
			{
				cls.CallStatic("hideAds", (int)adsType);
			}
		}
		catch(Exception e){
			Debug.Log("##: " + e.Message + ", " + e.StackTrace);
			Debug.Log("#No hideAds");
		}
	}

	public bool IsAdsAvailable(eMyAdsTypes adsType, string arg)
	{
		bool isAvailable = false;
		// Any exception leaves the result false.
		try{
			using (AndroidJavaClass cls = new AndroidJavaClass("com.ixleria.infor.uhgame"))
			{
				isAvailable = cls.CallStatic<bool>("isAdsAvailable", (int)adsType, arg);
			}
		}
		catch(Exception e){
			Debug.Log("##: " + e.Message + ", " + e.StackTrace);
		}
		return isAvailable;
	}

	public bool RequestAds(eMyAdsTypes adsType, string arg)
	{
		bool isAvailable = false;
		try{
			using (AndroidJavaClass cls = new AndroidJavaClass("com.ixleria.infor.uhgame"))
			{
				isAvailable = cls.CallStatic<bool>("requestAds", (int)adsType, arg);
			}
		}
		catch(Exception e){
			Debug.Log("##: " + e.Message + ", " + e.StackTrace);
		}
		return isAvailable;
	}

	public void OnAdsCompleted(string adsType)
	{
		int type = -1;
		// The argument is the enum ordinal as text, so "1" maps to INTERSTITIAL. Non-numeric text
		// is ignored and leaves the callback pending.
		if(!int.TryParse(adsType, out type))
		{
			return;
		}
		OnAdsResult((eMyAdsTypes)type, true);
	}

	public void OnAdsRejected(string adsType)
	{
		int type = -1;
		if(!int.TryParse(adsType, out type))
		{
			return;
		}
		OnAdsResult((eMyAdsTypes)type, false);
	}    

	
	public void OnAdsResult(eMyAdsTypes adsType, bool result) 
	{        	
		if(null != callback) {
			callback(adsType, result);
			callback = null;	
		} else {
			Debug.Log("##RegisterCallback");
		}
	}	

	/// <summary>
	/// The getter is the only place that assigns the field, so a manager already in the scene is
	/// not reused and a new GameObject is created instead.
	/// </summary>
	public static XxAdsManager Instance
	{
		get
		{
			if(null == instance)
			{
				instance = new GameObject("XxAdsManager").AddComponent<XxAdsManager>();
			}			
			
			return instance;
		}
	}

	private float lastInterstitialTime;
	public void ShowButtonInterstitial()
	{
		
		// Interstitials are throttled to one per 15 seconds of real time, unaffected by timeScale.
		// Because the timer starts at zero, calls in the first 15 seconds after startup are
		// skipped.
		if(Time.realtimeSinceStartup - lastInterstitialTime < 15){
			Debug.Log("#####");
			return;
		}
		lastInterstitialTime = Time.realtimeSinceStartup;


		ShowAds(eMyAdsTypes.INTERSTITIAL, "intervalpannel");
	}

	IEnumerator IntervalAds()
	{
		while(true){
			// If started as a coroutine, this shows an interstitial every 150 seconds until it is
			// stopped.
			yield return new WaitForSeconds(150);
			ShowAds(eMyAdsTypes.INTERSTITIAL, "splashtiming");
		}
	}

	void Start()
	{
	}

	public void ShowAdsExit(eMyAdsTypes adsType)
	{		
		try{
			Debug.Log("######exit");
			using (AndroidJavaClass cls = new AndroidJavaClass("com.ixleria.infor.uhgame"))
			{
				cls.CallStatic("showAdsExit", (int)adsType);
			}
		}
		catch(Exception e){
			Debug.Log("##: " + e.Message + ", " + e.StackTrace);
		}
	}
}
