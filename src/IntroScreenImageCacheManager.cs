/*
 * Keeps downloaded images as files in an imgcache folder under the app's persistent data path,
 * each file named after a letters-and-digits form of its URL. A button asks for an image through
 * getImageCache, which starts a coroutine. The coroutine reads the cached file if there is one;
 * otherwise it downloads the image, stores it as PNG and writes it to the cache. Either way it
 * hands the bytes, the app name and the store URL to the button. Awake keeps one instance as a
 * shared singleton.
 */
using System;
using System.Text;
using System.IO;
using UnityEngine;
using System.Collections;

public class IntroScreenImageCacheManager : MonoBehaviour
{
	private static IntroScreenImageCacheManager instance;

	public static IntroScreenImageCacheManager Instance
	{
		get { return instance; }
	}

	void Awake()
	{
		// A second copy removes itself and its GameObject, so Instance keeps pointing at the first
		// one.
		if (instance != null && instance != this)
		{
			Destroy(this);
			Destroy(this.gameObject);
			Debug.Log("Destroy ImageCacheManager instance !");
			return;
		}
		instance = this;
	}

	public string getFilename(string url)
	{
		return Txt2Alphanumeric(url);
	}

	public bool isUrlInCache(string url)
	{
		string filename = getFilename(url);
		// A null URL, or one with no letters or digits, maps to an empty name and is reported as
		// not cached.
		if(filename == String.Empty) return false;

        return File.Exists(Application.persistentDataPath + "/imgcache/" + filename);
	}

	public void saveImageCache(string url, byte[] b)
	{
		if (b.Length == 0)
		{
			Debug.LogError("Photo vide");
			return;
		}

		if(!Directory.Exists(Application.persistentDataPath + "/imgcache/"))
		{
			Directory.CreateDirectory(Application.persistentDataPath + "/imgcache/");
		}

		WriteFully(Application.persistentDataPath + "/imgcache/" + getFilename(url), b);
	}

	public void getImageCache(IntroScreenButton obj, string url, GameObject targetNotify, string callbackFunction, string appName, string urlMarket)
	{
		StartCoroutine(getImageCacheCoroutine(obj, url, targetNotify, callbackFunction, appName, urlMarket));
	}

	private IEnumerator getImageCacheCoroutine(IntroScreenButton obj, string url, GameObject targetNotify, string callbackFunction, string appName, string urlMarket)
	{
		#pragma warning disable 219
		byte[] b = null;

        if (string.IsNullOrEmpty(url))
        {
            b = new byte[0];
        }

		if(isUrlInCache(url))
		{
            string filename = getFilename(url);
            if (filename == string.Empty)
            {
                b = new byte[0];
            }

            FileStream stream = File.OpenRead(Application.persistentDataPath + "/imgcache/" + filename);
            b = ReadFully(stream);
            stream.Close();
            // Only the cache-hit path notifies targetNotify, and DontRequireReceiver lets the
            // message go unanswered without an error.
            if (targetNotify != null) { targetNotify.SendMessage(callbackFunction, SendMessageOptions.DontRequireReceiver); }
        }
		else
		{
            WWW www = new WWW(url);
			
			yield return www;
			if (string.IsNullOrEmpty(www.error)) 
			{
				Texture2D texture = www.texture;
				// The image is re-encoded as PNG, so the cache holds PNG bytes whatever the source
				// format was; the decoded texture is destroyed right after to free it.
				b = texture.EncodeToPNG();
				Destroy(texture);
				
				saveImageCache(url, b);
			}
			else
			{
				Debug.LogError("Erreur réseau, pas d'image !");
				b = new byte[0];
			}
		}

        // Ten bytes or fewer, including the empty array left by a network error, count as no
        // image, and the button receives null.
        if (b.Length > 10)
        {
            obj.setImageAndLabelInList(b, appName, urlMarket);
        }
        else
        {
            obj.setImageAndLabelInList(null, appName, urlMarket);
        }

        #pragma warning restore 219
	}

    public static byte[] ReadFully(Stream input)
    {
        byte[] buffer = new byte[16 * 1024];
        int read;
        byte[] tmpreturn;
        using (MemoryStream ms = new MemoryStream())
        {
            // Copies the stream in 16 KB chunks until Read returns 0 at the end of the stream.
            while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                ms.Write(buffer, 0, read);
            }
            tmpreturn = ms.ToArray();
        }
        return tmpreturn;
    }

    public static void WriteFully(string path, byte[] bytes)
    {
        // FileMode.Create replaces any existing file with the same name, and FileShare.Read lets
        // others read it during the write.
        using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Read))
        {
            fs.Write(bytes, 0, bytes.Length);
        }
    }
	
	public static string Txt2Alphanumeric(string Text)
	{
		if(Text == null) return String.Empty;
		StringBuilder sResult = new StringBuilder();
		
		String CharSet = Text.Trim().ToLower();
		for(int i=0; i <= CharSet.Length-1; i++)
		{
			char c = CharSet[i];
			if("abcdefghijklmnopqrstuvwxyz1234567890".Contains(c.ToString()))
			{
				sResult.Append(c);	
			}
		}
		return sResult.ToString();
	}	
}
