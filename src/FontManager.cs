using UnityEngine;

/// <summary>
/// The fonts that labels switch to for languages the main font lacks.
/// </summary>
public class FontManager : MonoBehaviour {
	public static FontManager Instance;

	public Font AlternativeFont;
	public Font SystemFont;

	void Awake() {
		Instance = this;
	}
}
