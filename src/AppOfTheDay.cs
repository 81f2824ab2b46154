/*
 * Picks a promoted app to show on a textured button and opens its link when the button is clicked.
 * On start it builds a weighted list from a downloaded cache in persistent storage, or from a
 * bundled text resource if there is no usable cache. It drops entries whose package name is in the
 * ignore list, draws one entry by weight and loads its icon over the web, then downloads a fresh
 * list for a later run. A separate string path, AppOfTheDayReady, can replace the icon and set the
 * click URL and id. A "NOAPPOFDAY" value makes it retry through AndroidPlugin.Zalrivia once per
 * second. The instance that passes the singleton check becomes Instance, and later ones destroy
 * themselves.
 */
using System.IO;
using UnityEngine;
using System.Timers;
using Ionic.Zlib;
using System.Collections;
using System.Collections.Generic;

public class AppOfTheDay : MonoBehaviour {
    private string url = string.Empty;
    public List<AppOfTheDayItem> lstIOS;

    private static AppOfTheDay instance;

    public static AppOfTheDay Instance { get { return instance; } }
	public AppOfTheDayItem currentAppOfDayIos;
	
	public UITexture spriteButton;
    public bool succesLoad = false;
	
	public List<string> listIgnorePackageName = new List<string>();
	private string url2click = string.Empty;
	
	private string idAppOfDay = string.Empty;

	public GameObject target;
	public string callback;

	/// <summary>
	/// Shared by getIcon and askAppOfDayAgain. Unity runs OnEnable before Start, and OnEnable
	/// resets the count to 0. getIcon gives up once the count passes 2, so the recursive reload
	/// after a bad cache still gets one more pass. The retry coroutine's increments also count
	/// toward that limit.
	/// </summary>
	private int getTryCount = 0;
	
	
	void Start()
	{
		// Start throws if the ignore list is empty, so at least one package name must be set on
		// the component before it runs.
		if(listIgnorePackageName.Count == 0)
		{
			//notification d'erreur
			throw new UnityException("PACKAGENAME NOT SET FOR APP OF THE DAY IOS PLUGIN !");	
		}
		getIcon(false);
	}
	
	public void AppOfTheDayReady(string AppOfDayParams)
	{
		Debug.Log("params : " + AppOfDayParams);
		
		if(AppOfDayParams == "NOAPPOFDAY") //si on a pas d'app en local on relance l'appel à AotD
		{
			StartCoroutine(askAppOfDayAgain());
			return;
		}
		
		// The string is split on '§' and needs exactly four parts: the first is not used, then the
		// icon URL, the click id and the click URL. Any other count only logs.
		string[] lstParams = AppOfDayParams.Split("§".ToCharArray());
		
		for(int a=0;a<lstParams.Length;a++)
		{
			Debug.Log("param "  + a + " = " +  lstParams[a]);
		}
		
		if(lstParams.Length == 4)
		{
			Debug.Log("Load Icon URL : " + url);
			
			url = lstParams[1];
			
			idAppOfDay = lstParams[2];
			url2click = lstParams[3];
			StartCoroutine(loadAppOfTheDayIcon(this.url));
			
			gameObject.SetActiveRecursively(true);
		}
		else
		{
			Debug.Log("APPOFTHEDAY MISSING PARAMS !!! : " + lstParams.Length);
		}
		
	}
	
	IEnumerator askAppOfDayAgain()
	{
		// Each retry waits one second. Once the count passes 20 it resets to 0 and no further
		// request is sent.
		yield return new WaitForSeconds(1);
		getTryCount++;
		if(getTryCount > 20)
		{
			getTryCount = 0;
		}
		else
		{
			AndroidPlugin.Zalrivia.sendAppOfTheDay();
		}
	}
	
	private void getIcon(bool forceLocal)
	{	
		getTryCount++;
		if(getTryCount > 2)
			return;
		
		if(succesLoad)
			return;
		
		// A second component removes itself and its GameObject instead of loading.
		if (instance != null && instance != this) {
			Destroy (this);
			Destroy (this.gameObject);
			return;
		}
		
		instance = this;
		lstIOS = new List<AppOfTheDayItem>();
		
        // The downloaded cache is used unless forceLocal is set; forceLocal goes straight to the
        // bundled resource.
        if (File.Exists(Application.persistentDataPath + "/appofdayios") && forceLocal == false)
        {
			// Read the file
			string txtIOS = File.ReadAllText(Application.persistentDataPath + "/appofdayios");
			
			string[] lignesIOS = txtIOS.Split("\n".ToCharArray());
			
			// A cache with fewer than three newline-separated pieces is deleted, and the load
			// restarts with forceLocal so the bundled list is used.
			if(lignesIOS.Length < 3)
			{
				File.Delete(Application.persistentDataPath + "/appofdayios");
				getIcon(true);
				return;
			}
			
			for(int i=0;i<lignesIOS.Length;i++)
			{
				if(lignesIOS[i] != string.Empty)
				{
					// Each line holds five ';'-separated fields: package name, app name, App Store
					// id, icon URL and weight. The constructor takes the icon first, hence the
					// reordered indices. Lines with another field count are skipped, and a weight
					// that is not an integer makes int.Parse throw.
					string[] temp = lignesIOS[i].Split(";".ToCharArray());
					if(temp.Length == 5)
					{
						lstIOS.Add(new AppOfTheDayItem(temp[3],temp[0],temp[1], temp[2],int.Parse(temp[4])));
					}
				}
			}
			
			// A cache whose lines all failed to parse is handled like a short one.
			if(lstIOS.Count == 0) 
			{
				File.Delete(Application.persistentDataPath + "/appofdayios");
				getIcon(true);
				return;
			}
		}
		else
		{
			TextAsset tIOS = (TextAsset)Resources.Load("appofdayios", typeof(TextAsset));
			
			string[] lignesIOS = tIOS.text.Split("\n".ToCharArray());
			
			for(int i=0;i<lignesIOS.Length;i++)
			{
				if(lignesIOS[i] != string.Empty)
				{
					string[] temp = lignesIOS[i].Split(";".ToCharArray());
					if(temp.Length == 5)
					{
						lstIOS.Add(new AppOfTheDayItem(temp[3],temp[0],temp[1], temp[2],int.Parse(temp[4])));
					}
				}
			}
		}
		
		//filtre ignore
		
		if(listIgnorePackageName.Count > 0)
		{
			
				// Walking backwards keeps the indices valid while RemoveAt shifts later items
				// down.
				for(int i=lstIOS.Count-1;i>=0;i--)
				{
					for(int f=0;f<listIgnorePackageName.Count;f++)
					{
						if(lstIOS[i].PackageName == listIgnorePackageName[f])
						{
							lstIOS.RemoveAt(i);
							break;
						}
					}
				}

		}
		
		
		//selection weight
		
		int weightMax = 0;
		// Each item gets the cumulative range WeightStart to WeightEnd. With weights 3 and 5 the
		// ranges are 0–3 and 3–8, and weightMax is 8.
		for(int i=0;i<lstIOS.Count;i++)
		{
			lstIOS[i].WeightStart = weightMax;
			weightMax += lstIOS[i].Weight;
			lstIOS[i].WeightEnd = weightMax;
		}
		// The integer Range excludes its max, so random falls in 1..8 in that example. A value of
		// 3 picks the first item and 4 picks the second, because a shared boundary goes to the
		// earlier item through the break.
		int random = Random.Range(0,weightMax)+1;
		for(int i=0;i<lstIOS.Count;i++)
		{
			if(lstIOS[i].WeightStart <= random &&lstIOS[i].WeightEnd >= random )
			{
				currentAppOfDayIos = lstIOS[i];
				break;
			}
		}
		
		//on fait un random si on a pas de weight
		
		if(currentAppOfDayIos == null && lstIOS.Count > 0)
		{
			// This is reached when every weight is 0. weightMax stays 0, random is 1 and no range
			// reaches it, so a uniform pick is used instead.
			Debug.LogWarning("App Of The Day Empty with Weight Method !");
			currentAppOfDayIos = lstIOS[Random.Range(0,lstIOS.Count)];
		}
		
		
        // An empty list, all of it ignored, has no app to show.
        if(currentAppOfDayIos != null) StartCoroutine(loadAppOfTheDayIcon(currentAppOfDayIos.Icon));
		// The downloaded list is only written to the cache, so it is read by a later getIcon call,
		// not by this one.
		StartCoroutine(loadAppListFromWeb());
		succesLoad = true;
	}
	
	void OnEnable()
	{ 
		// Runs each time the object is enabled, including before Start, so the retry chain through
		// AndroidPlugin.Zalrivia starts with a fresh count.
		getTryCount = 0;
		AppOfTheDayReady("NOAPPOFDAY");//par défaut
	}
	
	
	void OnClick()
	{
		// url2click is only set by AppOfTheDayReady, so clicks do nothing for an app picked from
		// the list alone. The literal text "null" also counts as unset.
		if(url2click != string.Empty && url2click != "null")
		{
			AndroidPlugin.Zalrivia.logAppOfDayClick(idAppOfDay);
			Application.OpenURL(url2click);

		}
	}
	
	void Update()
	{
     
    }
	
	IEnumerator loadAppListFromWeb()
	{
		// The random query number varies the request URL. On error nothing is written and the old
		// cache stays.
		WWW www = new WWW("https://api.renrivan.com/ios/appofdayios.txt?" + Random.Range(0,1000));
		
		yield return www;
         
		if(www.error == null)
		{
			File.WriteAllText(Application.persistentDataPath + "/appofdayios",www.text);
		}
	}


    IEnumerator loadAppOfTheDayIcon(string url)
    {
        WWW www = new WWW(url);

        yield return www;
		
		// On success the texture is shown and the optional target gets the callback message. On
		// any download error the whole root hierarchy is destroyed, not only this object.
		if(www.error == null)
        {
			this.spriteButton.mainTexture = www.texture;
			
			this.spriteButton.alpha = 1;
			
			if(this.target != null && !string.IsNullOrEmpty(this.callback))
				this.target.SendMessage(callback, SendMessageOptions.DontRequireReceiver);
		}
		else GameObject.Destroy(this.gameObject.transform.root.gameObject);
		
    }
	
	
	
	
	/// <summary>
	/// Holds one list entry. WeightStart and WeightEnd are not set by the constructor and stay 0
	/// until getIcon assigns the cumulative range.
	/// </summary>
	public class AppOfTheDayItem
	{

        private string _icon;
        private string _packageName;
        private string _appName;
        private string _appStoreID;
        private int _weight;
		private int _weightStart;
		private int _weightEnd;
		
		public AppOfTheDayItem(string icon, string packageName, string appName, string appStoreID, int weigth)
        {
            _icon = icon;
            _packageName = packageName;
            _appName = appName;
            _appStoreID = appStoreID;
            _weight = weigth;
        }
        
        public string Icon {
            get { return _icon; }
            set { _icon = value; }
        }
        
        public string PackageName {
            get { return _packageName; }
            set { _packageName = value; }
        }
       
        public string AppName {
            get { return _appName; }
            set { _appName = value; }
        }
        
        public string AppStoreID {
            get { return _appStoreID; }
            set { _appStoreID = value; }
        }
        
        public int Weight {
            get { return _weight; }
            set { _weight = value; }
        }
		
		public int WeightStart {
            get { return _weightStart; }
            set { _weightStart = value; }
        }
		
		public int WeightEnd {
            get { return _weightEnd; }
            set { _weightEnd = value; }
        }
	}
}
