/*
 * Holds atlas texture, object and material references behind a static Instance; Awake requests its
 * own and its GameObject's destruction, then registers itself and persists across scene loads.
 */
using UnityEngine;

public class HackTextureWP8 : MonoBehaviour {

	static HackTextureWP8 instance = null;
	
	public static HackTextureWP8 Instance { get { return instance; }}

	public Texture2D textureAtlas;
	public GameObject atlas;
	public Material materialAtals;

	void Awake () {

		Destroy (this);
		Destroy (this.gameObject);

		if (instance != null && instance!=this) { 
			Destroy(this);
			return;
		}
		instance = this;
		
		//don't destroy on load
		DontDestroyOnLoad(this);
	}

}
