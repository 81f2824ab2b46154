/*
 * Caches remote images on disk under persistentDataPath, keyed by the URL reduced to lowercase
 * letters and digits. getImage loads a cached file into a UITexture synchronously, or else starts
 * loadIcon, which downloads with WWW, shows the texture, writes it back as PNG and, for
 * app-of-the-day requests, messages target with the callback name. The first Awake sets Instance;
 * later duplicates destroy themselves.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections;

public class ZALRIVIAImgCacheManager : MonoBehaviour {

	static ZALRIVIAImgCacheManager instance = null;

	public GameObject target;
	/// <summary>
	/// Method name sent to target after an app-of-the-day image is shown; DontRequireReceiver
	/// ignores a missing method.
	/// </summary>
	public string callback;

	public static ZALRIVIAImgCacheManager Instance { get { return instance; }}

	void Awake () {
		if (instance != null && instance!=this) { 
			Destroy(this);
			Destroy(this.gameObject);
			return;
		}else{
			instance = this;
		}
	}

	/// <summary>
	/// URLs differing only in other characters share one file, e.g. "a/b.png" and "ab.png?" both
	/// give "abpng".
	/// </summary>
	public string getFilename(string url) {
		return Txt2Alphanumeric(url); 
	}

	public bool isUrlInCache(string url) {
		string filename = getFilename(url);
		// A URL with no letters or digits gives an empty name and counts as uncached.
		if (filename == string.Empty) return false;
		return File.Exists( Application.persistentDataPath + "/" + filename);
	}

	public void getImage(string url, UITexture s) {
		getImage (url, s, false);
	}

	public void getImage(string url, UITexture s, bool appOfDay) {

		if (string.IsNullOrEmpty(url)) {
			return;
		}

		if ( isUrlInCache(url) ) {
			// The 72x72 size is only initial; LoadImage resizes the texture to the decoded image.
			Texture2D loadedTex = new Texture2D(72, 72, TextureFormat.ARGB32, false);
			
			string filename = getFilename(url);

			if (filename == string.Empty) {
				return;
			}

			FileStream fs = File.OpenRead(Application.persistentDataPath + "/" + filename);
			
			byte[] data = ReadFully(fs);
			fs.Close();
			
			loadedTex.LoadImage (data);
			s.mainTexture = loadedTex;
			s.alpha = 1;
			// The cached path also requires target to be active; the download path only checks it
			// for null.
			if (appOfDay && target != null && target.activeSelf) {
				target.SendMessage(callback, SendMessageOptions.DontRequireReceiver);
			}
		} else {	

			// The coroutine runs on this component, so it stops if the component is destroyed.
			StartCoroutine(loadIcon(url,s,appOfDay));
		}
	}


	/**************************************
		STATIC METHODS
	***************************************/


	public static byte[] ReadFully (Stream input)
	{
		// Copies in 16 KB chunks until Read returns 0, so streams of unknown length work.
		byte[] buffer = new byte[16 * 1024];
		
		int read;
		byte[] file;

		using (MemoryStream ms = new MemoryStream()) 
		{ 
			while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
				ms.Write(buffer, 0, read); 
			
			file = ms.ToArray();
		}

		return file; 
	}

	public static void WriteFully (string path, byte[] bytes)
	{


		// FileMode.Create overwrites an existing file; FileShare.Read lets others read meanwhile.
		using(var SourceStream =  
		      new FileStream (path, FileMode.Create,  
		           FileAccess.Write, FileShare.Read)) { 
			//apply the byte array in the destination file stream 
			SourceStream.Write (bytes, 0, bytes.Length); 
		} 
	}

	
	/**************************************
		ENUM
	***************************************/

	public IEnumerator loadIcon(string url, UITexture s, bool appOfDay) {

		if (string.IsNullOrEmpty(url)) {
			yield break;
		}
		
		WWW www = new WWW (url);
		
		yield return www;
		
		// On failure nothing is cached and the texture's object is hidden, so a later call retries
		// the download.
		if (www.error == null) {
			if (s != null) {
				Texture2D texture = www.texture;
				s.mainTexture = texture;
				// Always stored as PNG, whatever the source format, and read back through
				// LoadImage.
				WriteFully(Application.persistentDataPath+"/"+getFilename(url), texture.EncodeToPNG());
				if (appOfDay && target != null) {
					target.SendMessage(callback, SendMessageOptions.DontRequireReceiver);
				
				}
			}
			
		} else {

			if (s != null) s.gameObject.SetActive(false);

		}
	}

	/***************************************
		Tools
	 ***************************************/

	public static string Txt2Alphanumeric(string Text)
	{
		// Null gives an empty name, which isUrlInCache treats as not cached.
		if (Text == null) return string.Empty;
		
		System.Text.StringBuilder NewText = new System.Text.StringBuilder();
		
		//Rendre minuscules et supprimer les blancs
		string TempText = Text.Trim().ToLower();
		
		foreach (char CurChar in TempText)
		{
			// Only ASCII a-z and 0-9 survive; accented letters, dots and slashes are dropped.
			if ("abcdefghijklmnopqrstuvwxyz1234567890".Contains(CurChar.ToString()))
			{
				NewText.Append(CurChar);
			}
		}
		
		return NewText.ToString();
	}

}
