/*
 * Adapts a UILabel to the current TextManager language once, in Awake. For some languages it first
 * swaps in a FontManager font, then scales either the font size or the whole transform by a
 * per-language percentage, and for a few it moves the label down by a share of its font size. The
 * order matters: recenter runs after resize, so with resizeOnlyFont it uses the already scaled
 * font size. Languages not matched by any branch leave the label untouched.
 */
using UnityEngine;
using System;

public class ResizeFontTranslation : MonoBehaviour {

	public bool resizeOnlyFont;

	private UILabel _label;

	/// <summary>
	/// Percentages of the original size; a value of exactly 100 makes resize return early, leaving
	/// the label unchanged.
	/// </summary>
	private float ChineseResize = 80; 
	private float CzechResize = 100; 
	private float FinnishResize = 100; 
	private float FrenchResize = 100; 
	private float GermanResize = 100; 
	private float GreekResize = 100; 
	private float IndonesianResize = 100; 
	private float ItalianResize = 100; 
	private float JapaneseResize = 80; 
	private float KoreanResize = 100; 
	private float LithuanianResize = 100; 
	private float NorvegianResize = 100; 
	private float PolishResize = 90; 
	private float PortugueseResize = 100; 
	private float RomanianResize = 100; 
	private float RussianResize = 80; 
	private float SerboCroatianResize = 100; 
	private float SpanishResize = 100; 
	private float SwedishResize = 100; 
	private float TurkishResize = 90; 
	private float ThaiResize = 80;
	private float VietnameseResize = 90;


	/// <summary>
	/// Last applied factor, scale divided by 100; stays 1 when no resize happens.
	/// </summary>
	private float _scale = 1;

	// Use this for initialization
	void Awake () {
		// Must be fetched before any helper runs, since resize, recenter and both font setters
		// dereference _label.
		_label = gameObject. GetComponent<UILabel>();
		
		if (TextManager.GetLang() == "ja") {
			setSystemFont();
			resize (JapaneseResize);
			recenter(5);
		} else if (TextManager.GetLang() == "ko") {
			setSystemFont();
			resize (KoreanResize);
		} else if (TextManager.GetLang().Equals("zh-rCN") || TextManager.GetLang().Equals("zh-rTW")) {
			setSystemFont();
			resize (ChineseResize);
			recenter(5);
		} else if (TextManager.GetLang() == "lt") {
			resize (LithuanianResize);
		} else if (TextManager.GetLang().Equals("pt-rPT") || TextManager.GetLang().Equals("pt-rBR")) {
			resize (PortugueseResize);
		} else if (TextManager.GetLang() == "it") {
			resize (ItalianResize);
		} else if (TextManager.GetLang() == "cs") {
			resize (CzechResize);
		} else if (TextManager.GetLang() == "de") {
			resize (GermanResize);
		} else if (TextManager.GetLang() == "pl") {
			setAlternativeFont();
			resize (PolishResize);
		} else if (TextManager.GetLang() == "ru") {
			setAlternativeFont();
			resize (RussianResize);
		} else if (TextManager.GetLang() == "sr") {
			resize (SerboCroatianResize);
		} else if (TextManager.GetLang() == "ro") {
			resize (RomanianResize);
		} else if (TextManager.GetLang() == "tr") {
			setAlternativeFont();
			resize (TurkishResize);
		} else if (TextManager.GetLang() == "fi") {
			resize (FinnishResize);
		} else if (TextManager.GetLang() == "id") {
			resize (IndonesianResize);
		} else if (TextManager.GetLang() == "el") {
			resize (GreekResize);
		} else if (TextManager.GetLang() == "fr") {
			resize (FrenchResize);
		} else if (TextManager.GetLang() == "es") {
			resize (SpanishResize);
		} else if (TextManager.GetLang() == "no") {
			resize (NorvegianResize);
		} else if (TextManager.GetLang() == "sv") {
			resize (SwedishResize);
		} else if (TextManager.GetLang() == "th") {
			setSystemFont();
			resize (ThaiResize);
		} else if (TextManager.GetLang() == "vi") {
			setAlternativeFont();
			resize (VietnameseResize);
			recenter(5);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Worked example: font size 30 with scale 80 gives factor 0.8, so resizeOnlyFont yields
	/// (int)24.0 = 24; otherwise x and y of localScale are multiplied by 0.8 and z is kept. The int
	/// cast truncates, so 25 at 90 becomes 22, not 22.5.
	/// </summary>
	private void resize(float scale) {
		if (scale == 100) {
			return;
		}

		_scale = scale / 100f;

		if (resizeOnlyFont) {
			_label.fontSize = (int)(_label.fontSize*_scale);
		} else {
			transform.localScale = new Vector3(transform.localScale.x*_scale, transform.localScale.y*_scale, transform.localScale.z);
		}
	}

	/// <summary>
	/// Shifts y and z down by percent of the current font size, e.g. a 24-point label with 5 moves
	/// by 24 * 0.05 = 1.2 units; 0 does nothing.
	/// </summary>
	private void recenter(float percent) {
		if (percent == 0) {
			return;
		}
		percent /= 100f;

		float height = _label.fontSize * percent;

		Vector3 pos = transform.localPosition;
		pos.y -= height;
		pos.z -= height;

		transform.localPosition = pos;

	}

	/// <summary>
	/// Sets the font and its material together so the label renders with the matching material.
	/// </summary>
	private void setAlternativeFont() {
		_label.trueTypeFont = FontManager.Instance.AlternativeFont;
		_label.material = FontManager.Instance.AlternativeFont.material;
	}

	private void setSystemFont() {
		_label.trueTypeFont = FontManager.Instance.SystemFont;
		_label.material = FontManager.Instance.SystemFont.material;
	}
}
