using UnityEngine;

/// <summary>
/// A stage title: a label on a banner sprite; the font shrinks until the text fits the banner.
/// </summary>
public class TitleLabel : MonoBehaviour {
	private const int MARGIN = 40;

	public UILabel label;

	private int _fontSize;

	public void init() {
		if (_fontSize == 0) _fontSize = label.fontSize;
	}

	public void setLabel(string str) {
		label.text = str;
		label.fontSize = _fontSize > 0 ? _fontSize : label.fontSize;
		int max = GetComponent<UISprite>().width - MARGIN;
		while (label.fontSize > 1 && label.width > max) label.fontSize--;
	}
}
