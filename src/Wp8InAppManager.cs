using UnityEngine;

public class Wp8InAppManager : MonoBehaviour {
	
	static Wp8InAppManager instance = null;
	
	public static Wp8InAppManager Instance { get { return instance; }}

	public string inAppName;
	[HideInInspector]
	public bool RemoveAdsBought;
	
	void Awake () {

		if (instance != null && instance!=this) { 
			Destroy(this);
			Destroy(this.gameObject);
			return;
		}else{
			instance = this;
		}

		DontDestroyOnLoad(this);
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void checkRemoveAds() {
		RemoveAdsBought = (SecurePrefs.GetInt ("RemoveAdsBought", 0) == 1);
	}

	public void HandleInAppTransaction(bool buy, PluginProps.InAppType type, string idInApp){
		if (buy) {
			if (type == PluginProps.InAppType.InAppBuyed || type == PluginProps.InAppType.InAppRestored) {

				if (idInApp.ToLower() == inAppName.ToLower()) {
					boughtRemoveAds();
				}
				
			}
		} else {
			if (type == PluginProps.InAppType.InAppFailed) {
				if (idInApp.ToLower() == inAppName.ToLower()) {
					refundedRemoveAds();
				}
			}
		}
	}

	public void boughtRemoveAds() {
		RemoveAdsBought = true;
		SecurePrefs.SetInt ("RemoveAdsBought", 1);
		PluginScript.Instance.hidePub ();
		PluginScript.Instance.track ("Purchase/RemoveAds");
	}

	public void refundedRemoveAds() {
		RemoveAdsBought = false;
		SecurePrefs.SetInt ("RemoveAdsBought", 0);
		PluginScript.Instance.track ("Purchase/Refunded/RemoveAds");
	}

	public void RequestPurchaseRemoveAds() {
		#if UNITY_IOS
		    PluginScript.Instance.requestPurchase (inAppName);
		#endif
	}

	public void RequestRestorePurchase() {
		#if UNITY_IOS
		    PluginScript.Instance.restoreTransaction ();
		#endif
		PluginScript.Instance.track ("AskRestorePurchase");
	}
}
