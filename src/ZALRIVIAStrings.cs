/*
 * A lazily created singleton mapping a fixed set of English keys to English and French text,
 * returning French when the device's system language is French.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZALRIVIAStrings  {

	static ZALRIVIAStrings instance = null;
	
	public static ZALRIVIAStrings Instance { get {
			if (instance == null) {
				instance = new ZALRIVIAStrings();
			}
			return instance; 
		}
	}

	Dictionary<string, ZALRIVIAWord> wordList = new Dictionary<string, ZALRIVIAWord>();

	public ZALRIVIAStrings () {
		wordList.Clear ();

		//add strings here

		ZALRIVIAWord mywrd = new ZALRIVIAWord ("Close","Fermer");
		// Dictionary.Add throws on a repeated key, so each key may be added only once.
		wordList.Add ("Close",mywrd);

		mywrd = new ZALRIVIAWord ("Download","Télécharger");
		wordList.Add ("Download",mywrd);

		mywrd = new ZALRIVIAWord ("Play","Jouer");
		wordList.Add ("Play",mywrd);

		mywrd = new ZALRIVIAWord ("Loading...","Chargement...");
		wordList.Add ("Loading...",mywrd);
	}

	public string getWord(string word) {
		if (wordList.ContainsKey ( word )) {
			ZALRIVIAWord mywrd = wordList[word];
			// Any system language other than French falls back to English.
			switch (Application.systemLanguage) {
				case SystemLanguage.French :
					return mywrd.frWord;
				default :
					return mywrd.enWord;
			}
		} else {
			// Unknown keys return a visible marker, e.g. getWord("Back") gives "NOT SET !!! :
			// Back".
			return "NOT SET !!! : "+word;
		}
	}

	public class ZALRIVIAWord {

		public string enWord = string.Empty;
		public string frWord = string.Empty;

		public ZALRIVIAWord(string en, string fr){
			enWord = en;
			frWord = fr;
		}
	}

}
