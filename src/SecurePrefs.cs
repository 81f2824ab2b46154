/*
 * Stores strings, ints and floats in PlayerPrefs with both the pref name and the value encrypted
 * using Rijndael in ECB mode with PKCS7 padding, then Base64-encoded. The key is a random string
 * created on first use and kept in PlayerPrefs under a fixed name. Because ECB with a fixed key is
 * deterministic, encrypting the same param always yields the same pref name, which is what lets a
 * Get find what a Set wrote. Ints and floats are stored as encrypted text of their ToString form.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using System;

public class SecurePrefs {
	
	/// <summary>
	/// Cached key; empty means it has not been loaded yet.
	/// </summary>
	private static string _key = string.Empty;
	
	private static string getKey(){
		if (string.IsNullOrEmpty(_key)) {
			_key = PlayerPrefs.GetString("UIH+KHJGu54654kyigkIT+", string.Empty);
			if (string.IsNullOrEmpty(_key)) {
				// A GUID string is 36 characters including 4 hyphens. Removing the hyphens leaves
				// 32 hex characters, so the UTF-8 key is 32 bytes, which is a 256-bit key.
				_key = System.Guid.NewGuid().ToString().Replace("-", string.Empty).Substring(0, 32);
				PlayerPrefs.SetString("UIH+KHJGu54654kyigkIT+", _key);
				PlayerPrefs.Save();
			}
		}
		return _key;
	}
	
	/// <summary>
	/// Clears the cache so the next key is reread from PlayerPrefs, or regenerated if it is missing
	/// there.
	/// </summary>
	public static void reloadKey(){
		_key = string.Empty;
		getKey();
	}
	
	// GetString
	public static string GetString(string param){ return GetString(param, string.Empty); }
	public static string GetString(string param, string defaultValue)
	{
		string text = PlayerPrefs.GetString(Encrypt(param), defaultValue);
		// A missing pref yields defaultValue unchanged. An empty stored string is also treated as
		// absent.
		if (text!= defaultValue && !string.IsNullOrEmpty(text)) {
			return Decrypt(text);
		} else {
			return defaultValue;
		}
	}
	
	// RAW Get
	
	public static string RAWGetString(string param) { return RAWGetString(param, string.Empty); }
	/// <summary>
	/// Returns the stored ciphertext without decrypting it.
	/// </summary>
	public static string RAWGetString(string param, string defaultValue)
	{
		string text = PlayerPrefs.GetString(Encrypt(param), defaultValue);
		if (text != defaultValue) {
			return text;
		} else {
			return defaultValue;
		}
	}
	
	// Set		
	public static void SetString(string param, string text)
	{
		PlayerPrefs.SetString(Encrypt(param), Encrypt(text));
		PlayerPrefs.Save();
	}
	
	// GetInt
	public static int GetInt(string param){ return GetInt(param, 0); }
	public static int GetInt(string param, int defaultValue)
	{
		// The default is passed as text so that a missing pref comes back as exactly
		// defaultValue.ToString(). For example, GetInt("x", 0) on a missing pref reads "0",
		// matches, and returns 0.
		string text = PlayerPrefs.GetString(Encrypt(param), defaultValue.ToString());
		if (text!= defaultValue.ToString() && !string.IsNullOrEmpty(text)) {
			return int.Parse(Decrypt(text));
		} else {
			return defaultValue;
		}
	}	
	
	// SetInt
	public static void SetInt(string param, int num)
	{
		PlayerPrefs.SetString(Encrypt(param), Encrypt(num.ToString()));
		PlayerPrefs.Save();
	}
	
	// GetFloat
	public static float GetFloat(string param){ return GetFloat(param, 0f); }
	public static float GetFloat(string param, float defaultValue)
	{
		// ToString and float.Parse both follow the current culture.
		string text = PlayerPrefs.GetString(Encrypt(param), defaultValue.ToString());
		if (text!= defaultValue.ToString() && !string.IsNullOrEmpty(text)) {
			return float.Parse(Decrypt(text));
		} else {
			return defaultValue;
		}
	}
	
	// SetFloat
	
	public static void SetFloat(string param, float num)
	{
		PlayerPrefs.SetString(Encrypt(param), Encrypt(num.ToString()));
		PlayerPrefs.Save();
	}
	
	public static string Encrypt(string toEncrypt){
		byte[] keyArray = Encoding.UTF8.GetBytes(getKey());
		byte[] toEncryptArray = Encoding.UTF8.GetBytes(toEncrypt);
		
		RijndaelManaged rDel = new RijndaelManaged();
		rDel.Key = keyArray;
		rDel.Mode = CipherMode.ECB;
		rDel.Padding = PaddingMode.PKCS7;
		
		ICryptoTransform cTransform = rDel.CreateEncryptor();
		byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
		
		return Convert.ToBase64String(resultArray, 0, resultArray.Length);
	}
	
	public static string Decrypt(string toDecrypt){
		// Null or empty input is returned as is, before any Base64 decoding.
		if (string.IsNullOrEmpty(toDecrypt)) {
			return toDecrypt;
		}
		
		byte[] keyArray = Encoding.UTF8.GetBytes(getKey());
		byte[] toDecryptArray = Convert.FromBase64String(toDecrypt);
		
		RijndaelManaged rDel = new RijndaelManaged();
		rDel.Key = keyArray;
		rDel.Mode = CipherMode.ECB;
		rDel.Padding = PaddingMode.PKCS7;
		
		ICryptoTransform cTransform = rDel.CreateDecryptor();
		byte[] resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);
		
		return Encoding.UTF8.GetString(resultArray);
	}
	
	
}
