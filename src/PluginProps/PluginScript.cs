using UnityEngine;
using System.Collections.Generic;
using AndroidPlugin;
using System;

namespace PluginProps {
	[System.Serializable]
	public class Pub {
		public string identifier;
		public bool isiPad;
		public AdType type;
		public AdPos posX;
		public AdPos posY;
		
		public Pub() {
		}
	}
	
	[System.Serializable]
	public class PubAndroid {
		public PubChooser.DeviceType device;
		public string identifier;
		public AdProvider provider;
		public AdType type;
		public AdPos posX;
		public AdPos posY;
		
		public PubAndroid() {	
		} 		
	}
	
	[System.Serializable]
	public class Achievement {
		public string idIOS;
		public string idAndroid;
		public Achievement() {
		}
	}
	
	[System.Serializable]
	public class Leaderboard {
		public string idIOS;
		public string idAndroid;
		public Leaderboard() {
		}
	}
	
	[System.Serializable]
	public class InApp {
		public string identifier;
		public string price;
		private System.Action<bool> _onchange = delegate(bool b) { }; 
		public event System.Action<bool> onchange { 
			add { 
				_onchange += value; 
			} 
			remove { 
				_onchange -= value; 
			} 
		}
		
		public bool paid {
			get { return SecurePrefs.GetInt(this.identifier,0) == 1; }
			set { 
				SecurePrefs.SetInt(this.identifier, (value) ? 1 : 0); 
				_onchange(value); 
			}
		}
		
		public void changed(bool b) {
			Debug.Log("inapp changed : "+this.identifier+" "+b);
			_onchange(b);	
		}
	}
}

public class PluginScript : MonoBehaviour {
	
	// Indices into listAchievements.
	public const int ACHIEVEMENT_JOKER = 0;
	public const int ACHIEVEMENT_FACEBOOK = 1;
	public const int ACHIEVEMENT_SOCIAL = 2;
	public const int ACHIEVEMENT_DAY5 = 3;
	public const int ACHIEVEMENT_DAY10 = 4;
	public const int ACHIEVEMENT_DAY20 = 5;
	public const int ACHIEVEMENT_PERFECT = 6;
	public const int ACHIEVEMENT_NEWITEM = 7;
	
	
	public bool zalrivia;
	
	public bool inApp;
	
	public bool tracker; // analytics
	
	public bool gameCenter;
	
	public bool testInapp;
	
	public bool pub;
	
	public bool cloud;	
		
	public string idenTrackerIOS;
	
	public bool googleAnalyticsV1;
	
	public string idenTrackerAndroid;
	
	public string idApp;
	
	public string InMobiAppId;

	
	
	public delegate void PluginCloudDelegate(string keyvalue);
	public event PluginCloudDelegate CloudChange;
	
	public delegate void PluginFinishCloudDelegate();
	public event PluginFinishCloudDelegate CloudFinish;
	
	public delegate void PluginDataCloudDelegate(byte[] data);
	public event PluginDataCloudDelegate CloudData;
	
	public delegate void PluginSignInDelegate();
	public event PluginSignInDelegate SignIn;
	
	public List<PluginProps.InApp> listInApp = new List<PluginProps.InApp>();
	
	public List<PluginProps.Pub> listPub = new List<PluginProps.Pub>();
	public List<PluginProps.PubAndroid> listPubAndroid = new List<PluginProps.PubAndroid>();
	public List<PluginProps.Achievement> listAchievements = new List<PluginProps.Achievement>();
	public List<PluginProps.Leaderboard> listLeaderboards = new List<PluginProps.Leaderboard>();
	
	private GameObject targetSIA;

	private string callbackSIA;

	private string pathSIA;
	
	private int idLastPub;
	
	public float dpi()
	{
		#if UNITY_ANDROID && !UNITY_EDITOR
		#if !UNITY_4 
		return Core.dpi(Core.DEFAULT_DPI);
		#else
		return Core.dpi(160);
		#endif
		#else
		return 160;
		#endif
	}
	
	private static PluginScript instance;

	public static PluginScript Instance {
		get {
			if (instance == null) {
				instance = UnityEngine.Object.FindObjectOfType<PluginScript>();
			}
			return instance;
		}
	}

	private void Awake()
	{
								
		InAppTransaction += selfInAppTransaction;
		
		if (instance != null && instance != this) {
			Destroy(this);
			Destroy(this.gameObject);
			return;
		} else {
			instance = this;
		}
		DontDestroyOnLoad(this);
		
		#if UNITY_ANDROID && !UNITY_EDITOR
		Core.Initialize(new MyEventHandler());
		#endif
		
		
		if (this.zalrivia) {
			initZalriVia();
		}
		
		if (tracker) {
			#if UNITY_ANDROID && !UNITY_EDITOR
			initTracker(this.idenTrackerAndroid);
			#endif
		}
		
		if (inApp) {
			foreach(PluginProps.InApp inn in listInApp) {
				#if UNITY_ANDROID && !UNITY_EDITOR
					Debug.Log("add product "+inn.identifier.ToLower());
					AndroidPlugin.Inapp.addProduct(inn.identifier.ToLower());
				#endif
			}
		}
		
		if (gameCenter) {
			initGameCenter();
		}
		
		if (pub) {
			#if UNITY_ANDROID && !UNITY_EDITOR
			Adskit.UseHeader = true;
			foreach (PluginProps.PubAndroid p in listPubAndroid) {
				this.initPub(p.identifier, p.type, p.posX | p.posY, p.provider, p.device);		
			}
			#endif
		}
		
		if (string.IsNullOrEmpty(idApp)) {
			Debug.LogWarning("idApp vide, le ask4rate ne fonctionnera pas");
		}
		this.changeDefaultPub(0);
	}
	
	
	public void initZalriVia() {
		if (this.zalrivia) {
			#if UNITY_ANDROID &&!UNITY_EDITOR
			
			#endif
		} else {
			return;
		}
	}
	
	public void showMoreGames() {
		if (this.zalrivia) {
			#if UNITY_ANDROID &&!UNITY_EDITOR
			global::zalrivia.Instance.showMoreGames();
			#endif
		} else {
			return;
		}
	}
	
	public void showOtherGames() {
		if (this.zalrivia) {
			#if UNITY_ANDROID &&!UNITY_EDITOR
			global::zalrivia.Instance.showMoreGames();
			#endif
		} else {
			return;
		}
	}
	
	public void showNews() {
		if (this.zalrivia) {
			#if UNITY_ANDROID &&!UNITY_EDITOR
			global::zalrivia.Instance.showNews();
			#endif
		} else {
			return;
		}
	}
	
	public void showPromo() {
		if (this.zalrivia) {
			#if UNITY_ANDROID &&!UNITY_EDITOR
			global::zalrivia.Instance.StartZALRIVIA();
			#endif
		} else {
			return;
		}
	}
	
	public void startAsk4Rate() {
		#if UNITY_ANDROID &&!UNITY_EDITOR
		AndroidPlugin.Zalrivia.startAsk4Rate();	
		#endif
	}
	
	public void rate() {
		#if UNITY_ANDROID && !UNITY_EDITOR
		#if UNITY_4
		Core.showGooglePlayGamePage();
		#else
		Core.showGooglePlayGamePage();
		#endif
		#endif
	}
	
	public void showAsk4Rate() {
		#if UNITY_ANDROID &&!UNITY_EDITOR
		AndroidPlugin.Zalrivia.showAsk4Rate();	
		#endif
	}

	
	public void initPub(string adKey, PluginProps.AdType adType, PluginProps.AdPos adPos, PluginProps.AdProvider provider, PubChooser.DeviceType device)
	{
		#if UNITY_ANDROID && !UNITY_EDITOR
		if (pub) {
			PubChooser.DeviceType dT = PubChooser.getDeviceType();
			if (adType == PluginProps.AdType.BANNER || adType == PluginProps.AdType.SMARTBANNER) {
				if (dT == device) {
					Adskit.addAdView(
						adKey,
						provider,
                		adType, 
						adPos
					);
				} else {
					// No view is added for another device, so it takes no index.
					return;
				}
			} else {
					Adskit.addAdView(
						adKey,
						provider,
                		adType, 
						adPos
					);
			}
			string[] keywords = new string[3];
			keywords[0] = "Ice Cream";
			keywords[1] = "Cream";
			keywords[2] = "Free game";
			Adskit.setKeywords(indexLastPub, keywords);
			indexLastPub++;
		}
		#endif
	}
	
	public static bool isTablet()
	{
			#if UNITY_ANDROID && !UNITY_EDITOR
			try {
				float dpi = Instance.dpi();
				
				float width = Screen.width / dpi;
				float height = Screen.height / dpi;
			    float diag = Mathf.Sqrt(width*width+height*height);
				return diag >=6;
			} catch(System.Exception) {
				return false;
			}
			#else 
				return false;
			#endif
	}

	private int indexLastPub = 0;

	public void movePub(PluginProps.AdPos adPos)
	{		
		if (pub) {
			#if UNITY_ANDROID && !UNITY_EDITOR
			
			#endif
		}
	}
	
	[HideInInspector]
	public bool pubShown = false;

	public void showPub()
	{
		UnityEngine.Debug.Log("####--showpub");
		if (pub) {
			pubShown = true;
			#if UNITY_ANDROID && !UNITY_EDITOR
			Adskit.showAds(this.idLastPub);
			#endif
		}
	}

	public void hidePub()
	{
		UnityEngine.Debug.Log("####--hidePub");
		if (pub) {
			pubShown = false;
			#if UNITY_ANDROID && !UNITY_EDITOR
			Adskit.hideAds(this.idLastPub);		
			#endif
		}
	}
	
	public void changeDefaultPub(int idPub) {
		if (pub) {
			this.idLastPub = idPub;
		}
	}

	public void initInMobiTracking(string idApp)
	{
	}
	
	public void enableAnalyticsV1() {
		if (!tracker) {
			return;		
		}
	}
	
	public void initTracker(string idTracker)
	{
		if (!tracker) {
			return;
		}
	}
	
	public void track(string track)
	{
		if (!tracker) {
			return;
		}
		#if UNITY_ANDROID && !UNITY_EDITOR
		#if UNITY_4
		Analytics.trackAndDispatch(track);
		#else
		Analytics.trackAndDispatch(track);

		#endif
		#endif

	}

	public void initGameCenter()
	{
		UnityEngine.Debug.Log("####--initGameCenter");
		if (gameCenter) { 
			#if UNITY_ANDROID && !UNITY_EDITOR
			#endif
		}
	}

	public void resetAchievement()
	{
		if (!gameCenter) {
			return;
		}
		#if UNITY_ANDROID && !UNITY_EDITOR
			#endif
	}

	public void submitAchievement(int idAchievement, int percent)
	{
		if (!gameCenter) {
			return;
		}
		#if UNITY_ANDROID && !UNITY_EDITOR
		
		if (GameServices.isSignedIn()) {
			if (percent >= 100) {
				GameServices.Achievements.unlock(listAchievements[idAchievement].idAndroid);	
			}
		}
		#endif
	}
	
	public void submitAchievementAndroidIncrement(int idAchievement, int value) {
		if (!gameCenter) {
			return;
		}
		#if UNITY_ANDROID && !UNITY_EDITOR
		if (GameServices.isSignedIn()) {
			GameServices.Achievements.increment(listAchievements[idAchievement].idAndroid, value);
		}
		#endif

	}

	public int getAchievementIncrementalActualNumber(int idAchievement)
	{
		if (!gameCenter) {
			return -1;
		}
		#if UNITY_ANDROID && !UNITY_EDITOR
		if (GameServices.isSignedIn()) {
			return -1;
		}
		#endif
		return -1;
	}

	public void submitScore(int idLeaderboard, int score)
	{
		if (!gameCenter) {
			return;
		}
		#if UNITY_ANDROID && !UNITY_EDITOR
		GameServices.Leaderboards.submitScore(listLeaderboards[idLeaderboard].idAndroid, score);
		#endif
	}

	public void showLeaderboardAchievements()
	{
		if (!gameCenter) {
			return;
		}
		#if UNITY_ANDROID && !UNITY_EDITOR
		#endif
	}

	public void showAchievements()
	{
		#if UNITY_ANDROID && !UNITY_EDITOR
		GameServices.Achievements.show();
		#endif
	}

	public void showLeaderboards()
	{
		#if UNITY_ANDROID && !UNITY_EDITOR
		GameServices.Leaderboards.showAll();
		#endif
	}
	
	public void GPGSLogin() {
		#if UNITY_ANDROID && !UNITY_EDITOR
		GameServices.signIn();
		#endif
	}
	
	public void GPGSLogout() {
		#if UNITY_ANDROID && !UNITY_EDITOR
		GameServices.signOut();
		#endif
	}
	
	public bool isGameCenterAvailable()
	{
		if (!gameCenter) {
			return false;
		}
		#if UNITY_ANDROID && !UNITY_EDITOR
		#endif
		return false;
	}
	
	public bool isSignedIn()
	{
		#if UNITY_ANDROID && !UNITY_EDITOR
		return GameServices.isSignedIn();
		#endif
		return false;
	}


	public void showBuyFeature(string featureID, string title, string desc, string developerPayload)
	{
		if (inApp) {
			Debug.Log("showBuyFeature("+featureID.ToLower()+");");
			#if UNITY_ANDROID && !UNITY_EDITOR
				AndroidPlugin.Inapp.purchaseItem(featureID.ToLower(), developerPayload);
			#endif
		}
	}

	public void restorePurchases()
	{
		if (inApp) {
			#if UNITY_ANDROID && !UNITY_EDITOR
			AndroidPlugin.Inapp.loadPurchaseDetails();
			#endif
		}
	}

	public void showFacebook(string idPage)
	{
		#if UNITY_ANDROID && !UNITY_EDITOR
		if (Core.HasFacebookApp()) {
			Application.OpenURL("fb://page/"+idPage);
		} else {
			Application.OpenURL("http://www.facebook.com/RenriVan");
		}
		#else
			Application.OpenURL("http://www.facebook.com/RenriVan");
		#endif
	}

	public void showAskShare(string msg, string subject, string title)
	{
	}

	public void share(string msg, string subject,  string title, string url)
	{
		#if UNITY_ANDROID && !UNITY_EDITOR
			Core.share(msg, subject, title, "http://m.renrivan.com/IceCream/");
		#endif
	}

	public void showAbout(string title, string html)
	{
	}
	
	public void saveImageInAlbum(string path, GameObject target, string callback)
	{
		targetSIA = target;
		callbackSIA = callback;
		pathSIA = path;
	}
			
	private void OnFinishSaveImageInAlbum(string n) {
		if (targetSIA!=null) targetSIA.SendMessage(callbackSIA, pathSIA, SendMessageOptions.DontRequireReceiver);
		targetSIA = null;
	}
	
	public void cancelAllNotifications()
	{
	}
			
	public void notify(int seconds, String msg) {
	}
	
	public void notifyRepeat(int seconds, String msg, PluginProps.CalendarUnit unit) {
	}
	
	public void showWeb(string title, string url)
	{
		#if UNITY_ANDROID && !UNITY_EDITOR
		Core.showBrowser(url);
		#endif
	}


    // ------------ CLOUD ------------------

	public void initCloud()
	{
		if (!cloud) {
			return;
		}
		Debug.Log("INIT CLOUD");
	}
	
	public void resetCloud()
	{
		if (!cloud) {
			return;
		}
	}
	
	
	public void saveBoolForCloud(string key, bool val)
	{			
		if (!cloud) {
			return;
		}
		#if UNITY_ANDROID && !UNITY_EDITOR
		#endif

	}
	
	public void saveIntForCloud(string key, int val)
	{			
		if (!cloud) {
			return;
		}
		#if UNITY_ANDROID && !UNITY_EDITOR
		#endif

	}
	
	public void saveFloatForCloud(string key, float val)
	{			
		if (!cloud) {
			return;
		}
		#if UNITY_ANDROID && !UNITY_EDITOR
		#endif

	}
	
	public void saveStringForCloud(string key, string val)
	{		
		if (!cloud) {
			return;
		}
		#if UNITY_ANDROID && !UNITY_EDITOR
		#endif
	}
	
	public void saveBytesForCloud(string key, byte[] data, int length) {
		if (!cloud) {
			return;
		}
		#if UNITY_ANDROID && !UNITY_EDITOR
		#endif
	}
	
	public void saveDataForCloud(byte[] data, int length) {
		if (!cloud) {
			return;
		}
		#if UNITY_ANDROID && !UNITY_EDITOR
		#endif

	}
	
	public string getPName() {
		#if UNITY_4
		#if !UNITY_EDITOR
		return Core.getPackageName();
		#else
		return "";
		#endif
		#else
		return "";
		#endif
	}

	public string[] getPackageUser()
	{
		return null;
	}

	private void selfInAppTransaction(bool buy, PluginProps.InAppType ty, string identifier) {
		foreach(PluginProps.InApp inn in listInApp) {
			if (inn.identifier.ToLower().Equals(identifier.ToLower())) {
				
				if ((buy && ty == PluginProps.InAppType.InAppBuyed) || ty == PluginProps.InAppType.InAppRestored) {
					inn.paid = true;
					inn.changed(true);
					
				} else {
					if (buy) {
						inn.paid = false; 
						inn.changed(false);
					}
				}
			}
		}
	}

	public void getTypeInApp(string str, out PluginProps.InAppType type, out string identifier) {
		string[] values = str.Split('/');
		type = (PluginProps.InAppType)int.Parse(values[0]);
		identifier = values[1];
	}
	
	public void transactionOk(string idInApp) {
		#if UNITY_ANDROID && !UNITY_EDITOR
		if (InAppTransaction!=null) {
			PluginProps.InAppType type;
			string identifier;
			this.getTypeInApp(idInApp, out type, out identifier);
			InAppTransaction(true, type, identifier);
		}
		#endif
	}
	
	public void transactionNok(string idInApp) {
		#if UNITY_ANDROID && !UNITY_EDITOR
		if (InAppTransaction!=null) {
			PluginProps.InAppType type;
			string identifier;
			this.getTypeInApp(idInApp, out type, out identifier);
			InAppTransaction(false, type, identifier);
		}
		#endif
	}

	public event Action<bool, PluginProps.InAppType, string> InAppTransaction = delegate(bool b, PluginProps.InAppType i, string t) { };

	public void transaction(bool buy, PluginProps.InAppType type, string idInApp)
	{
		Debug.Log("transaction"+type+" "+idInApp+" "+buy);
		if (InAppTransaction!= null) {
			InAppTransaction(buy, type, idInApp);
		}
	}

	public event Action<string, string> InAppPrice = delegate(string idApp, string price) { };

	public void retrievePrice(string idInApp)
	{
		string[] values = idInApp.Split('/');
		foreach (PluginProps.InApp inn in listInApp) {
			if (inn.identifier.ToLower().Equals(values[0].ToLower())) {
				inn.price = values[1];
				InAppPrice(values[0], values[1]);
				break;
			}
		}
	}
	
	public void retrievePrice(string idInApp, string price) {
		if (InAppPrice!= null) {
			InAppPrice(idInApp, price);
		}	
	}
	
	public string getPrice(string idInApp) {
		#if UNITY_ANDROID && !UNITY_EDITOR
		foreach (PluginProps.InApp inn in listInApp) {
			if (inn.identifier.ToLower() == idInApp.ToLower()) {
				return inn.price;
			}
		}	
		#endif
		return null;
	}

	public void changeCloudValue(string keyvalue)
	{
		if (CloudChange!= null) CloudChange(keyvalue);
	}

	public void finishChangeCloud(string keyvalue)
	{
		if (CloudFinish!= null) CloudFinish();
	}
	public void DataCloud(string data)
	{
		byte [] dataConverted = Convert.FromBase64String(data);
		DataCloud(dataConverted);
	}
	
	public void DataCloud(byte[] data) {
		if (CloudData!= null) CloudData(data);
	}

    public void sign()
    {
        if (SignIn != null)
            SignIn();
    }
}
