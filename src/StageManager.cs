/*
 * Switches between stages of the game by activating one camera per stage, with camera 0 kept for
 * the background. A single instance is kept through Awake, while the current stage and the
 * platform code are static and so outlive any instance. A stage change can instead quit the
 * application, or stop SoundManager's music and coroutines before opening the Loading scene.
 */
using UnityEngine;

public class StageManager : MonoBehaviour {
	
	// Stage constants
	
	public const int BACKGROUND = 0;
	public const int STAGE_HOME = 1;
	public const int STAGE_QUIT = 2;
	public const int STAGE_SETTINGS = 3;

	/// <summary>
	/// These values overlap the set above from 1 to 3; both index cameras, so STAGE_HOME and
	/// STAGE_GAME select the same camera slot.
	/// </summary>
	public const int STAGE_GAME = 1;
	public const int STAGE_PAUSE = 2;
	public const int STAGE_GOODJOB = 3;
	public const int STAGE_BADJOB = 4;
	public const int STAGE_NEWITEM = 5;
	public const int STAGE_UNITYADS = 6;
	
	/// <summary>
	/// QUIT and LOADING are negative so they never collide with a camera index.
	/// </summary>
	public const int QUIT = -1;
	
	public const int LOADING = -2;
	
	public Background background;
	
	public Camera[] cameras;
	
	public bool InterstitialShown = false;
	
	private static StageManager _instance;

	public const int UNITY_DEFAULT = 0;
	public const int UNITY_ANDROID = 1;
	public const int UNITY_IOS = 2;
	public const int UNITY_WP8 = 3;
	/// <summary>
	/// Defaults to UNITY_ANDROID; isAndroid, isIOS and isWP8 compare against it.
	/// </summary>
	public static int currentOS = UNITY_ANDROID;

	private static int _currentStage = STAGE_GAME;
	
	private StageManager(){}

	public static StageManager Instance{
		get{ return _instance; }
	}
	
	private void Awake() {
		// If the _instance reference has not been set, yet, we are the first stage to be
		// created. So, set the reference to us.
		if(_instance != null && _instance != this) {
			Destroy(this);
			Destroy(gameObject);
		}
		else {
			_instance = this;
		}
	}
	
	private void Start(){
		Interstial.Initialize();
	}

	public void reinit(){
		_currentStage = STAGE_GAME;
		background.type = Background.TYPE_STRIPS;
	}

	public GameObject backgroundCamera{
		get{ return cameras[BACKGROUND].gameObject; }
	}

	public Camera currentCamera {
		get{ return cameras[_currentStage]; }
	}

	public static int currentStage {
		get{ return _currentStage; }
	}
	
	/// <summary>
	/// Other values must be valid indexes into cameras; QUIT and LOADING leave _currentStage
	/// unchanged.
	/// </summary>
	public void setStage(int stage){
		if(stage == QUIT){
			Debug.Log("quit");
			Application.Quit();
		} else if(stage == LOADING){
			// Stopping SoundManager's coroutines first ends pending delayed plays and running
			// fades, which would otherwise restart or stop sources after the scene change.
			SoundManager.Instance.StopAllCoroutines();
			
			SoundManager.Instance.StopSound("music_icecream_menu");
			SoundManager.Instance.StopSound("music_icecream_ingame");
			Application.LoadLevel("Loading");
		} else {
			_currentStage = stage;
			//desactivation des cameras
			for(int i = 1; i < cameras.Length; i++){
				if(cameras[i].gameObject.activeSelf == true){
					cameras[i].gameObject.SetActive(false);
				}
			}
			//activation de la current camera
			cameras[currentStage].gameObject.SetActive(true);
		}
	}

	public static bool isAndroid{
		get { return currentOS == StageManager.UNITY_ANDROID; }
	}
	public static bool isIOS{
		get { return currentOS == StageManager.UNITY_IOS; }
	}
	public static bool isWP8{
		get { return currentOS == StageManager.UNITY_WP8; }
	}
}
