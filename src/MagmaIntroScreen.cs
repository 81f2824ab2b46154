/*
 * Drives an intro screen that shows a scrolling list of other apps while the next scene loads in
 * the background. Start posts device, language, package and platform fields to the prehome API.
 * WaitForRequest uses a JSON copy in persistent storage if it was written in the last 15 minutes;
 * otherwise it waits for the response, caches it, and retries on error before falling back to the
 * older copy. loadJsonInApiObj fills apiPreHome.items, and jsonReady then builds one button per
 * item and starts each icon fetch through IntroScreenImageCacheManager. Scene 2 loads with
 * activation held back until loadNextScene releases it, from a button or the Escape key.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Nix;
using Nix.Maths;
using Nix.Text;
using Nix.Text.Json;
using AndroidPlugin;

public class MagmaIntroScreen : MonoBehaviour
{
    /// <summary>
    /// Mirrors the API's item list; fields keep their "0" or empty defaults until loadJsonInApiObj
    /// copies string values in.
    /// </summary>
    [Serializable]
    public class preHome
    {
        public List<preHomeItem> items = new List<preHomeItem>();

        [Serializable]
		public class preHomeItem
    	{
        	public string appid = "0";
			public string name = String.Empty;
        	public string pname = String.Empty;
        	public string url = String.Empty;
        	public string iconurl = String.Empty;
    	}
	}

    [Header("Settings")]
	public string PackageName;
	
	[Header("Touch and i break your legs")]
	public GameObject prefabButtonForList;
	public UIWrapContent wrapContent;
	public UIScrollView uiScrollView;
    public UISlider uiSlider;
    public UILabel labelProgress;
	
	[SerializeField]
	public preHome apiPreHome = new preHome();

   	private static MagmaIntroScreen instance;

    private bool clickedGameItem = false;

    public static string apiUrl;

    /// <summary>
    /// Counts retries after failed list requests; WaitForRequest retries while it is 2 or less, so
    /// up to three retries follow the first request.
    /// </summary>
    int trycount = 0;

    private bool jsonIsLoaded = false;

    /// <summary>
    /// Set by loadCoroutine, which must run before loadNextScene is called.
    /// </summary>
    private AsyncOperation async;

    private bool AsyncSceneReady = false;

	public static MagmaIntroScreen Instance
	{
		get { return instance; }
	}

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(this);
			Destroy(this.gameObject);
			Debug.Log("Destroy MainManager instance !");
			return;
		}
		instance = this;
	}

	// Use this for initialization
	void Start () {
        apiUrl = "https://api.example/api/prehome.ashx";

        if (PackageName == "0" || PackageName == "NOTSET" || PackageName == string.Empty)
            Debug.LogError("PACKAGENAME NOT SET IN INTROSCREEN !!!");

        StartZALRIVIA();
        StartCoroutine(loadCoroutine());
        PluginScript.Instance.track("IntroScreen/");
	}

    public void loadNextScene()
    {
        // Lets the held scene activate; the tracking event records whether the player tapped a
        // listed app first.
        async.allowSceneActivation = true;

        if (clickedGameItem)
        {
            PluginScript.Instance.track("IntroScreen/PlayButton/ClickedItem");
        }
        else
        {
            PluginScript.Instance.track("IntroScreen/PlayButton/NOTClickedItem");
        }
    }

	public void StartZALRIVIA()
	{
        loadUrlParam();
	}

    public void loadUrlParam()
    {
        WWWForm form = new WWWForm();

        form.AddField("di", Core.getUniqueID());

        if (Application.systemLanguage.Equals(SystemLanguage.French))
        {
            form.AddField("lng", "fr");
        }
        else
        {
            form.AddField("lng", "en");
        }
		
        form.AddField("pn", getAppPackageName());
        form.AddField("os", getPlatformString());

        Dictionary<string, string> h = new Dictionary<string, string> ();
        Debug.Log("loading url : " + apiUrl);
		
        // Asks for gzip; WaitForRequest unzips the body when the response header says gzip.
        h.Add("Accept-Encoding", "gzip");
        WWW www = new WWW(apiUrl, form.data, h);
        StartCoroutine(WaitForRequest(www));
    }

    IEnumerator WaitForRequest(WWW www)
    {
        // A cached body written less than 15 minutes ago is used instead of the response; for
        // example, a file written at 10:00 is reused until 10:15.
        if (System.IO.File.Exists(Application.persistentDataPath + "/mmusiaprehomejsoncache"))
        {
            System.DateTime fileTime = System.IO.File.GetLastWriteTime(Application.persistentDataPath + "/mmusiaprehomejsoncache");
            if (fileTime.AddMinutes(15) > System.DateTime.Now)
            {
                Debug.Log("Recup du json dans le cache !");
                Debug.Log(System.IO.File.GetLastWriteTime(Application.persistentDataPath + "/mmusiaprehomejsoncache"));
                Debug.Log(System.IO.File.GetLastWriteTime(Application.persistentDataPath + "/mmusiaprehomejsoncache").AddMinutes(15));
                Debug.Log(System.DateTime.Now);
                loadJsonInApiObj(WorkAround.IO.File.ReadAllText(Application.persistentDataPath + "/mmusiaprehomejsoncache"));
                jsonReady();
                yield break;
            }
        }


        yield return www;
        
		if (string.IsNullOrEmpty(www.error) && www.isDone)
		{
                string bodyString = null;
                string responseEncoding;

                // Only a gzip Content-Encoding triggers decompression; otherwise bodyString stays
                // null and the plain text is used.
                if (www.responseHeaders.ContainsKey("CONTENT-ENCODING"))
                {
                    responseEncoding = www.responseHeaders["CONTENT-ENCODING"];

                    if (responseEncoding.Contains("gzip"))
                    {
						Debug.Log(www.text);
						bodyString = Ionic.Zlib.GZipStream.UncompressString(www.bytes);
                    }
                }

                if (bodyString == null)
                {
                    bodyString = www.text;
                }

                Debug.Log(bodyString);
            
            loadJsonInApiObj(bodyString);
			
			// The fresh body replaces the cache file, which restarts the 15-minute window.
			if (System.IO.File.Exists(Application.persistentDataPath + "/mmusiaprehomejsoncache"))
            {
            	System.IO.File.Delete(Application.persistentDataPath + "/mmusiaprehomejsoncache");
            }
            WorkAround.IO.File.WriteAllText(Application.persistentDataPath + "/mmusiaprehomejsoncache", bodyString);
            jsonReady();
		}
		else
		{
			Debug.LogError(www.error);
            // Each retry calls loadUrlParam, which sends a new request and runs a new
            // WaitForRequest that checks the cache again. After three retries, the cached copy is
            // used at any age if it exists; if not, no list is built.
            if(trycount <= 2)
            {
                trycount++;
                yield return new WaitForSeconds(.5f);
                loadUrlParam();
            }
            else
            {
            if (System.IO.File.Exists(Application.persistentDataPath + "/mmusiaprehomejsoncache"))
            {
				string bodyString = WorkAround.IO.File.ReadAllText(Application.persistentDataPath + "/mmusiaprehomejsoncache");

                if (bodyString == null)
                {
					bodyString = www.text;
                }
            	
            	loadJsonInApiObj(bodyString);
            	jsonReady();
            }
            }
		}
    }

	public void loadJsonInApiObj(string str)
	{
        // The body must deserialize to an object with OK equal to "1" and an items list; anything
        // else leaves the list unchanged.
        var dict = Nix.Text.Json.MagmaJson.Deserialize(str) as Dictionary<string, object>;

        if (dict != null)
        if (dict.ContainsKey("OK"))
        if (dict.ContainsKey("items"))
        if (dict["OK"].ToString() == "1")
        {
            Debug.Log("OK");

            // Get the list back.
            Debug.Log(((List<object>)dict["items"]).Count);

            List<object> mylist2 = (List<object>)dict["items"];

            foreach (var curItm in mylist2)
            {
                var curItmDict = (Dictionary<string, object>)curItm;
                // An item lacking any of the five keys is skipped, and values are stored through
                // ToString, so a numeric appid becomes its text form. Items are appended, so each
                // call adds to what earlier calls loaded.
                if (curItmDict.ContainsKey("appid"))
                if (curItmDict.ContainsKey("name"))
                if (curItmDict.ContainsKey("pname"))
                if (curItmDict.ContainsKey("url"))
                if (curItmDict.ContainsKey("iconurl"))
                {
                    preHome.preHomeItem pi = new preHome.preHomeItem();
                    
                    pi.appid = curItmDict["appid"].ToString();
                    pi.name = curItmDict["name"].ToString();
                    pi.pname = curItmDict["pname"].ToString();
                    pi.url = curItmDict["url"].ToString();
                    pi.iconurl = curItmDict["iconurl"].ToString();
                    
                    apiPreHome.items.Add(pi);
                }
            }
        }
	}
	
	//getPlatformString
	public string getPlatformString()
	{
		return "android";
	}
	
	//getAppPackageName
	public string getAppPackageName()
	{
        // Reads PackageName through the static Instance and throws a UnityException when it is
        // null or empty.
        if (String.IsNullOrEmpty(Instance.PackageName)) throw new UnityException("NO PACKAGENAME SET IN ZALRIVIA PREHOME UNITY MANAGER !!!");
		return Instance.PackageName;
	}
	
	// Update is called once per frame
	void Update () 
	{
        // Once the list has been built, it drifts left at 10 units per second.
        if (jsonIsLoaded == true)
        {
            uiScrollView.MoveRelative(new Vector3((-10 * Time.deltaTime), 0, 0));
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            loadNextScene();
        }
    }

	public void preHomeClick(preHome.preHomeItem ns)
	{
        // Recorded so loadNextScene can report whether an app was tapped.
        clickedGameItem = true;
		
        WWWForm form = new WWWForm();

        form.AddField("di", Core.getUniqueID());
        // Sends the same fields as the list request, plus action "cph" and the tapped app's pname
        // as pn2; the reply is only logged.
        form.AddField("a", "cph");
		
        if (Application.systemLanguage.Equals(SystemLanguage.French))
        {
            form.AddField("lng", "fr");
        }
        else
        {
            form.AddField("lng", "en");
        }
        form.AddField("pn", getAppPackageName());
		form.AddField("pn2", ns.pname);
        form.AddField("os", getPlatformString());

        Dictionary<string, string> h = new Dictionary<string, string>();
        h.Add("Accept-Encoding", "gzip, deflate");

        WWW www = new WWW(apiUrl, form.data, h);
        StartCoroutine(ignoreResponse(www));

        PluginScript.Instance.track("IntroScreen/Click/" + ns.pname);
    }

    IEnumerator ignoreResponse(WWW www)
    {
        yield return www;
        yield return www;

        if (string.IsNullOrEmpty(www.error) && www.isDone)
        {
            Debug.Log("Click PreHome OK !");
        }
        else
        {
            Debug.LogError("Click PreHome ERROR !!! : " + www.error);
        }
    }

 	void jsonReady()
	{
		// Done loading, update the UI.
        Debug.Log("Received !");

        // For each game, create a button
        for (int i = 0; i < apiPreHome.items.Count; i++)
        {
            GameObject but = NGUITools.AddChild(wrapContent.gameObject, prefabButtonForList);
            but.GetComponent<IntroScreenButton>().cleanImageAndLabelInList();
            // The button's pname receives the item's name field, and the whole item is passed as
            // well so the button can read its other fields.
            but.GetComponent<IntroScreenButton>().pname = apiPreHome.items[i].name;
            but.GetComponent<IntroScreenButton>().itemFromApi = apiPreHome.items[i];

            // Set its name to something readable
            but.name = Nix.Text.Utils.int2String0000(i) + "button";
            StartCoroutine(getAppIcon(0.01f, but, apiPreHome.items[i].iconurl, apiPreHome.items[i].name, apiPreHome.items[i].url));
        }

        wrapContent.SortAlphabetically();
        wrapContent.WrapContent();

        jsonIsLoaded = true;
	}

    IEnumerator getAppIcon(float waitTime, GameObject go, string url, string appName, string urlMarket)
    {
        yield return new WaitForSeconds(waitTime);
        // No notify target is passed, so the cache manager sends no callback message and only
        // fills the button.
        IntroScreenImageCacheManager.Instance.getImageCache(go.GetComponent<IntroScreenButton>(), url, null, "", appName, urlMarket);
    }

    IEnumerator loadCoroutine()
    {
        Debug.Log("Loading starts");
        async = Application.LoadLevelAsync(2);
        // Holding activation keeps the new scene from replacing this one until loadNextScene sets
        // the flag to true.
        async.allowSceneActivation = false;
        async.priority = 0;

        while (!async.isDone)
        {
            Debug.Log("Loading Progress : " + async.progress);
            // With activation held, progress stops at 0.9. From then on the bar shows full, and
            // the loop pauses 3 seconds per pass until activation is allowed.
            if (async.progress == 0.9f)
            {
                Debug.Log("Loading done - ACTIVATE SCENE");
                AsyncSceneReady = true;

                yield return new WaitForSeconds(3);
                uiSlider.value = 1f;
                labelProgress.text = "100%";
            }
            else
            {
                uiSlider.value = async.progress;
                // getPercent with a max of 1 turns progress into a percentage; for example, 0.45
                // gives 45 and the label shows "45%".
                labelProgress.text = string.Format("{0:0}", Nix.Maths.Utils.getPercent(1f, async.progress)) + "%";
            }
            yield return 0;
        }
    }
}
