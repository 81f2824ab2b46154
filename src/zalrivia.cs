using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using RenriVan;
using System.Text;
using System.Security.Cryptography;

#if UNITY_ANDROID
using Advertisements = UnityEngine.Advertisements.Android;
#endif
using Ionic.Zlib;
using WorkAround;
using Nix.Text.Json;

public class zalrivia : MonoBehaviour {
    public UIRootZALRIVIABase uiRootPrefab;
	
	bool ready;
	public ApiBase api;
	public bool reset_prefs;
	public string PackageName;

	public bool notifAllowed = true;
	[HideInInspector]	public bool newsLoaded;
					
	[HideInInspector]	public UIRootZALRIVIABase uirootZalrivia;
	public ZALRIVIAAppOfDayBase MMUSIAappOfDay;
    public GameObject target;
	public string targetCallback;
    public string RefererComplement = string.Empty;
    public int versionCode = 1;
    static zalrivia instance;
    int trycount;
    [HideInInspector]
    public bool moreGamesLoaded;

	public static string apiUrl ="https://api.promo-service.example/api/zalrivia.ashx";
	
	// Use this for initialization
	void Start () { 
	}
	
	IEnumerator DelayedZALRIVIAStartForDebug() {
		yield return new WaitForSeconds(5f);
		StartZALRIVIA();
	}

	public void clean(bool forCameraActivation) {
		if (uirootZalrivia != null) {
			uirootZalrivia.CameraRoot.GetComponent<Camera>().depth = -1;
			uirootZalrivia.clean();
		}
	}
	
	public void closeZALRIVIAItem() {
		if (target != null && !string.IsNullOrEmpty(targetCallback)) {
			target.SendMessage(targetCallback, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void broadcastOpenList() {
		GameObject[] objs = (GameObject[])FindObjectsOfType(typeof(GameObject));
		foreach(GameObject obj in objs) {
			obj.SendMessage("ZALRIVIAListOpen", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void broadcastCloseList() {
		GameObject[] objs = (GameObject[])FindObjectsOfType(typeof(GameObject));
		foreach(GameObject obj in objs) {
			obj.SendMessage("ZALRIVIAListClose", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void StartZALRIVIA() {
		trycount = 0;
		loadUrlParam(0,false);
		launchCountIncrement();
	}
		
	public void loadUIRoot(){
	    uirootZalrivia = Instantiate(uiRootPrefab);
		DontDestroyOnLoad( uirootZalrivia );
	    uirootZalrivia.name = "UIRootZALRIVIABase";
		uirootZalrivia.CameraRoot.GetComponent<Camera>().depth = 100;
	}
	
	public void checkUIRoot() {
		if (uirootZalrivia == null) {
			loadUIRoot();
		}
		uirootZalrivia.CameraRoot.GetComponent<Camera>().depth = 100;
	}
	
	public void KillMeImFamous() {
		GameObject.Destroy (this);
		GameObject.Destroy (gameObject);
		instance = null;
	}
	
	public static zalrivia Instance {
		get {
			return instance;
		}
	}
	
	void Awake() {
		
		if (instance != null && instance != this) { 
            GameObject.Destroy(this); 
			GameObject.Destroy(gameObject); 
            return; 
        } else { 
            instance = this; 
        } 
        GameObject.DontDestroyOnLoad(this); 
	}
	
	public static bool isPackageNameInDevice(string pname){
		
		if (Application.platform == RuntimePlatform.Android) {
			IntPtr ipAclass1      = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
			IntPtr fieldIDactivity  = AndroidJNI.GetStaticFieldID(ipAclass1, "currentActivity", "Landroid/app/Activity;");
			IntPtr unityActivity = AndroidJNI.GetStaticObjectField(ipAclass1, fieldIDactivity);
			
			IntPtr ipAclass2      = AndroidJNI.FindClass("com/renrivan/mmusiaunity/Plugin");
			IntPtr methodID       = AndroidJNI.GetStaticMethodID(ipAclass2,"packages", "(Landroid/content/Context;Ljava/lang/String;)Z");
			jvalue[] values             = new jvalue[2];
			values[0].l                   = unityActivity;
			values[1].l                   = AndroidJNI.NewStringUTF(pname);
	
			return AndroidJNI.CallStaticBooleanMethod(ipAclass2, methodID, values);
		}else{
			return false;
		}
	}
	

	
	public static int getSDK() {
		if (Application.platform == RuntimePlatform.Android) {
			return 15;
		} else {
			return 4;
		}
	}

	public static string getAppPackageName() {
		if (string.IsNullOrEmpty(zalrivia.Instance.PackageName)) {
			throw new Exception("NO PACKAGENAME SET IN ZALRIVIA UNITY MANAGER !!!");
		}

		return zalrivia.Instance.PackageName;
	}

	public static string getDeviceID() {
		return AndroidPlugin.Core.getUniqueID();
	}
	
	public static string getLanguage() {
		
		if (SystemLanguage.French.Equals(Application.systemLanguage)) {
			return "fr";
		} else {
			return "en";
		}
	}
	
	public int getAppVersionCode() {
		
		if (Application.platform == RuntimePlatform.Android) {
			return 1;
		}else{
			return versionCode;
		}
		
	}
	
	public static string getModelNumber() {
		return SystemInfo.deviceModel;		
	}
	
	public static string getScreenSize() {
		return String.Empty+Screen.width+"x"+Screen.height;		
	}
	
	public static string getZALRIVIAVersion() {
		return "4";
	}
	
	
	public void loadUrlParam(int LatestNewsId, bool forceUpdate) {
		WWWForm form = new WWWForm();
		form.AddField("di", getDeviceID());
        form.AddField("lng", getLanguage());
		form.AddField("lid", String.Empty + LatestNewsId);
		form.AddField("ver", String.Empty + getAppVersionCode());
	    form.AddField("pn", getAppPackageName());
        form.AddField("pm", getModelNumber());
        form.AddField("sw", getScreenSize());
        form.AddField("sv", getSDK());
		form.AddField("mmver", getZALRIVIAVersion());
		if (forceUpdate) {
			form.AddField("gu","1");
		}
		Dictionary<string, string> headers = new Dictionary<string, string>();
    	headers.Add("Accept-Encoding", "gzip");
    	WWW www = new WWW(apiUrl, form.data, headers);
	    StartCoroutine(WaitForRequest(www));
	}
	
	IEnumerator WaitForRequest(WWW www)
	{
		yield return www;

	    // check for errors
	    if (www.error == null && www.isDone)
	    {
			#if UNITY_EDITOR
	        UnityEngine.Debug.Log("WWW Ok!: " + www.text);
			#endif
			string unziped = null;
			if (www.responseHeaders.ContainsKey("CONTENT-ENCODING")) {
	            string server_encoding = www.responseHeaders["CONTENT-ENCODING"];
	            if (server_encoding.Contains("gzip"))
	                unziped = GZipStream.UncompressString(www.bytes);
	        }
		    if (unziped == null) {
				unziped = www.text;
			}	 		
			
            Dictionary<string, object> js = MagmaJson.Deserialize(unziped) as Dictionary<string, object>;
			loadResultJSONObject(js);
			if (MMUSIAappOfDay != null) {
				loadIcon(api.appodayIconUrl,MMUSIAappOfDay.GetComponent<UITexture>(),true);
			}
			ready = true;
			
			// on garde une copie de l'json précédent pour pas avoir le réseau
			
			if (System.IO.File.Exists(Application.persistentDataPath + "/mmusiajsoncache")) {
				System.IO.File.Delete(Application.persistentDataPath + "/mmusiajsoncache");
			}
			WorkAround.IO.File.WriteAllText(Application.persistentDataPath + "/mmusiajsoncache",unziped);
			
		}else{
			if(trycount <= 2) {
				trycount++;
				yield return  new WaitForSeconds(1);
				loadUrlParam(0,false);
			}else{
				// Offline Mode Activated
				if (System.IO.File.Exists(Application.persistentDataPath + "/mmusiajsoncache")) {
					
					 // on garde une copie de l'json précédent pour pas avoir le réseau
			
				    string unziped = WorkAround.IO.File.ReadAllText(Application.persistentDataPath + "/mmusiajsoncache");
					
				    if (unziped == null) {
						unziped = www.text;
					}	 		
					
		            Dictionary<string, object> js = MagmaJson.Deserialize(unziped) as Dictionary<string, object>;
					loadResultJSONObject(js);
					if (MMUSIAappOfDay != null) {
						loadIcon(api.appodayIconUrl,MMUSIAappOfDay.GetComponent<UITexture>(),true);
					}
					ready = true;
				}
			}
			
	    }
	   	

	}
	
	public void AppOfDayIfAvailable() {
		if (api == null) {return;}
		if (string.IsNullOrEmpty(api.appodayUrl)) {return;}
		
		if (MMUSIAappOfDay == null) {
			ZALRIVIAAppOfDayBase tmp = (ZALRIVIAAppOfDayBase)FindObjectOfType(typeof(ZALRIVIAAppOfDayBase));
			if (tmp != null) {
				MMUSIAappOfDay = tmp;
			}
		}
		if (MMUSIAappOfDay != null) {
			loadIcon(api.appodayIconUrl,MMUSIAappOfDay.GetComponent<UITexture>(),true);			
		}
	}
	
	private void loadResultJSONObject( System.Collections.Generic.Dictionary<string, object> js ) {
		api = new ApiBase();
		api.news = new List<ItemNews>();
		api.moregames = new List<ItemMoreGames>();
		api.promo = new List<Promo>();

		 List<object> _newsList = js["news"] as List<object>;
		 for (int i=0;i< _newsList.Count;i++) {
			try {
				Dictionary<string, object> tmp1 = _newsList[i] as Dictionary<string, object>;
				ItemNews item = new ItemNews();
				item.NewsID = int.Parse(tmp1["NewsID"].ToString());
				item.NewsLanguage = tmp1["NewsLanguage"].ToString();
				item.NewsTitle = tmp1["NewsTitle"].ToString();
				item.NewsDesc = tmp1["NewsDesc"].ToString();
	            item.NewsDate = DateTime.Parse(tmp1["NewsDate"].ToString());
				item.NewsUrlLink = tmp1["NewsUrlLink"].ToString();
				item.NewsUrlMarket = tmp1["NewsUrlMarket"].ToString();
                if (item.NewsUrlMarket.Contains("?"))
                {
                    item.NewsUrlMarket = item.NewsUrlMarket + "&-" + RefererComplement;
                }
                else
                {
                    item.NewsUrlMarket = item.NewsUrlMarket + "?-" + RefererComplement;
                }
				item.imgUrl = tmp1["NewsImgUrl"].ToString();

				api.news.Add(item);
				
			} catch (Exception e) {
				UnityEngine.Debug.LogException(e);
			}
		}
		
		 List<object> _moregameList = js["moregames"] as List<object>;
		 for (int i=0;i< _moregameList.Count;i++) {
			try {
				Dictionary<string, object> tmp1 = _moregameList[i] as Dictionary<string, object>;
				ItemMoreGames item = new ItemMoreGames();
				item.title = tmp1["title"].ToString();
				item.urlImg = tmp1["urlImg"].ToString();
				item.urlMarket = tmp1["urlMarket"].ToString();
				item.pname = tmp1["pname"].ToString();
                item.free = int.Parse(tmp1["free"].ToString()); 
				api.moregames.Add(item);
				
			} catch (Exception e) {
				UnityEngine.Debug.LogException(e);
			}
		}
		
		
		api.HasNewNews = int.Parse(js["HasNewNews"].ToString());
		api.HasNewUpdates = int.Parse(js["HasNewUpdates"].ToString());
		api.HasNewVersionAvailable = int.Parse(js["newVersionAvailable"].ToString());
		
		Promo tmpPromo = new Promo();
		tmpPromo.promoId = int.Parse(js["promoId"].ToString());
		tmpPromo.promoTitle = js["promoTitle"].ToString();
		tmpPromo.promoDesc = js["promoDesc"].ToString();
		tmpPromo.promoUrl = js["promoUrl"].ToString();
		tmpPromo.promoIconUrl = js["promoIconUrl"].ToString();
		tmpPromo.promoPName = js["promoPName"].ToString();
		api.promo.Add(tmpPromo);
		
		tmpPromo = new Promo();
		tmpPromo.promoId = int.Parse(js["promoId2"].ToString());
		tmpPromo.promoTitle = js["promoTitle2"].ToString();
		tmpPromo.promoDesc = js["promoDesc2"].ToString();
		tmpPromo.promoUrl = js["promoUrl2"].ToString();
		tmpPromo.promoIconUrl = js["promoIconUrl2"].ToString();
		tmpPromo.promoPName = js["promoPName2"].ToString();
		api.promo.Add(tmpPromo);
		
		tmpPromo = new Promo();
		tmpPromo.promoId = int.Parse(js["promoId3"].ToString());
		tmpPromo.promoTitle = js["promoTitle3"].ToString();
		tmpPromo.promoDesc = js["promoDesc3"].ToString();
		tmpPromo.promoUrl = js["promoUrl3"].ToString();
		tmpPromo.promoIconUrl = js["promoIconUrl3"].ToString();
		tmpPromo.promoPName = js["promoPName3"].ToString();
		api.promo.Add(tmpPromo);
		
		api.appodayId = int.Parse(js["appodayId"].ToString());
		api.appodayName = js["appodayName"].ToString();
		api.appodayUrl = js["appodayUrl"].ToString();
		api.appodayIconUrl = js["appodayIconUrl"].ToString();
		

		
		if (uirootZalrivia != null) {
			uirootZalrivia.BroadcastMsgZALRIVIA("ZALRIVIA_JsonApiLoaded");
		}

	}
	
	
	void launchCountIncrement() {
		PlayerPrefs.SetInt("ZALRIVIA_launchCount",getlaunchCount() + 1);
		PlayerPrefs.Save();
	}
	int getlaunchCount() {
		return PlayerPrefs.GetInt("ZALRIVIA_launchCount",0);
	}
	int getLatestPromoIDPref1() {
		return PlayerPrefs.GetInt("ZALRIVIA_LatestPromoIDPref1");
	}
	int getLatestPromoIDPref2() {
		return PlayerPrefs.GetInt("ZALRIVIA_LatestPromoIDPref2");
	}
	int getLatestPromoIDPref3() {
		return PlayerPrefs.GetInt("ZALRIVIA_LatestPromoIDPref3");
	}
	void setLatestPromoIDPref1(int id) {
		PlayerPrefs.SetInt("ZALRIVIA_LatestPromoIDPref1",id);
		PlayerPrefs.Save();
	}
	void setLatestPromoIDPref2(int id) {
		PlayerPrefs.SetInt("ZALRIVIA_LatestPromoIDPref2",id);
		PlayerPrefs.Save();
	}
	void setLatestPromoIDPref3(int id) {
		PlayerPrefs.SetInt("ZALRIVIA_LatestPromoIDPref3",id);
		PlayerPrefs.Save();
	}
	void resetPromoCount() {
		PlayerPrefs.SetInt("ZALRIVIA_promoCount",0);
		PlayerPrefs.Save();
	}
	void promoCountIncrement() {
		PlayerPrefs.SetInt("ZALRIVIA_promoCount",getPromoCount() + 1);
		PlayerPrefs.Save();
	}
	int getPromoCount() {
		return PlayerPrefs.GetInt("ZALRIVIA_promoCount");
	}
	public void resetALL() {
		setLatestPromoIDPref1(0);
		setLatestPromoIDPref2(0);
		setLatestPromoIDPref3(0);
		resetPromoCount();
		PlayerPrefs.SetInt("ZALRIVIA_launchCount",0);
		PlayerPrefs.Save();
	}

	public void loadIcon(string url, UITexture s) {
		loadIcon(url,s,false);
	}
	
	public void loadIcon(string url, UITexture s, bool appOfDay) {
		ZALRIVIAImgCacheManager.Instance.getImage(url,s,appOfDay);
	}

	public void showNews() {
		if (api == null) {return;}
		if (newsLoaded) {return;}
		newsLoaded = true;
		checkUIRoot();
		uirootZalrivia.DisplayNews();
	}

	public void showMoreGames() {
		if (api == null) {return;}
		if (moreGamesLoaded) {return;}
		moreGamesLoaded = true;
		checkUIRoot();
		uirootZalrivia.DisplayMoreGames();
	}
	

	string promo_pName = String.Empty;
	int promo_id;
	string promo_url;
	
	public class PromoInfo {
	    public string title;
        public string description;
        public string iconUrl;
	}
	
	public PromoInfo promoInfo;
    public void notifPromoDialogThread(int id) {
		id--;
		promoInfo = new PromoInfo();
		promoInfo.title = api.promo[id].promoTitle;
		promoInfo.description = api.promo[id].promoDesc;
		promoInfo.iconUrl = api.promo[id].promoIconUrl;
		promo_pName = api.promo[id].promoPName;
		promo_pName += String.Empty;
		promo_id = api.promo[id].promoId;
		promo_url = api.promo[id].promoUrl;
		StartCoroutine(showNotifLate());
    }
	IEnumerator showNotifLate() {
		yield return new WaitForSeconds(0.1f);
		checkUIRoot();
		uirootZalrivia.DisplayPromoDialog();
	}
	
	
	void Update () {
		
		if (reset_prefs) {
			reset_prefs = false;
			resetALL();
		}
	
		if (ready) {
			ready = false;

			if (notifAllowed && getlaunchCount() > 1) { // pas thread ds update mais c une variable bool est rien de plus
				
				// tests any of the 3 promos
				
				bool promoNotifiedNow = false;
				if (api.promo[0].promoId > 0 && api.promo[0].promoId != getLatestPromoIDPref1()) {
                    if (!isPackageNameInDevice(api.promo[0].promoPName))
                    {
                        resetPromoCount();
                        promoNotifiedNow = true;
                        notifPromoDialogThread(1);
                        setLatestPromoIDPref1(api.promo[0].promoId);
                        setLatestPromoIDPref2(0);
                        setLatestPromoIDPref3(0);
                    }
                    else
                    {
                        resetPromoCount();
                        setLatestPromoIDPref1(api.promo[0].promoId);
                        promoNotifiedNow = false;
                    }
				}
				if (api.promo[1].promoId > 0 && !promoNotifiedNow && getPromoCount() %3==0 && api.promo[1].promoId != getLatestPromoIDPref2()) {
                    if (!isPackageNameInDevice(api.promo[1].promoPName))
                    {
                        resetPromoCount();
                        promoNotifiedNow = true;
                        notifPromoDialogThread(2);
                        setLatestPromoIDPref2(api.promo[1].promoId);
                    }
                    else
                    {
                        resetPromoCount();
                        setLatestPromoIDPref2(api.promo[1].promoId);
                        promoNotifiedNow = false;
                    }
				}
				if (api.promo[2].promoId > 0 && !promoNotifiedNow && getPromoCount() %3==0 && api.promo[2].promoId != getLatestPromoIDPref3()) {
                    if (!isPackageNameInDevice(api.promo[2].promoPName))
                    {
                        resetPromoCount();
                        promoNotifiedNow = true;
                        notifPromoDialogThread(3);
                        setLatestPromoIDPref3(api.promo[2].promoId);
                    }
                    else
                    {
                        resetPromoCount();
                        setLatestPromoIDPref3(api.promo[2].promoId);
                        promoNotifiedNow = false;
                    }
				}
				
				promoCountIncrement();
				
			}
		}
		
	}
	
	IEnumerator ignoreResponse(WWW www)
	{
		yield return www;
	}
	
	public void DialogDownload() {
		Application.OpenURL(promo_url);
        WWWForm form = new WWWForm();
        form.AddField("di", getDeviceID());
		form.AddField("prid", promo_id);
        form.AddField("pn", getAppPackageName());
        form.AddField("a", "clickpromo");
        form.AddField("dlg", "1");
    	Dictionary<string, string> headers = new Dictionary<string, string>();
    	headers.Add("Accept-Encoding", "gzip, deflate");
    	WWW www = new WWW(apiUrl, form.data, headers);
        StartCoroutine(ignoreResponse(www));
	}
	
	public void moreGamesDownload(ZALRIVIAMoreGameItem ns) {
		Application.OpenURL(ns.url);
        WWWForm form = new WWWForm();
        form.AddField("di", getDeviceID());
        form.AddField("pn", getAppPackageName());
        form.AddField("pn2", ns.pname);
        form.AddField("a", "moregame");
    	Dictionary<string, string> headers = new Dictionary<string, string>();
    	headers.Add("Accept-Encoding", "gzip, deflate");
    	WWW www = new WWW(apiUrl, form.data, headers);
        StartCoroutine(ignoreResponse(www));
	}

	
	public void newsDownload(ZALRIVIANewsItem ns) {
		int id = ns.id;
		Application.OpenURL(ns.url);
        WWWForm form = new WWWForm();
        form.AddField("di", getDeviceID());
		form.AddField("nid", id);
		form.AddField("a", "click");
    	Dictionary<string, string> headers = new Dictionary<string, string>();
    	headers.Add("Accept-Encoding", "gzip, deflate");
    	WWW www = new WWW(apiUrl, form.data, headers);
        StartCoroutine(ignoreResponse(www));
	}

	public void onClickAppofDay() {
		if (api == null) {return;}
		string url = api.appodayUrl;
		if (string.IsNullOrEmpty(url)) {return;}
		
        WWWForm form = new WWWForm();
        form.AddField("di", getDeviceID());
		form.AddField("aodid", api.appodayId);
		form.AddField("pn", getAppPackageName());
		form.AddField("a", "appoday");
    	Dictionary<string, string> headers = new Dictionary<string, string>();
    	headers.Add("Accept-Encoding", "gzip, deflate");
    	WWW www = new WWW(apiUrl, form.data, headers);
        StartCoroutine(ignoreResponse(www));
		Application.OpenURL(url);
	}

}
