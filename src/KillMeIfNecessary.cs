using UnityEngine;

public class KillMeIfNecessary : MonoBehaviour {
	public bool KillMeIfIOS;
	public bool KillMeIfAndroid;
	public bool KillMeIfWP8;
	public bool KillMeIfWin8;
	public bool KillMeIfMacOS;

	// Use this for initialization
	void Awake () {
		if (KillMeIfIOS) {
			#if UNITY_IOS
				Destroy (this.gameObject);
			#endif
		}
	
		if (KillMeIfAndroid) {
			#if UNITY_ANDROID && ADVERTISEMENT
				DestroyImmediate (this.gameObject);
			#endif
		}

		if (KillMeIfWP8) {
			#if UNITY_WP8 
				Destroy (this.gameObject);
			#endif
		}

		if (KillMeIfWin8) {
			#if UNITY_WINRT 
				Destroy (this.gameObject);
			#endif
		}

		if (KillMeIfMacOS) {
			#if UNITY_STANDALONE_OSX
				Destroy (this.gameObject);
			#endif
		}
	
	}
}
