/*
 * Hides the label, counts down the delay given to show, then shows the label for DURATION seconds.
 * initMessage and initDay set white text, and initError sets a reddish one.
 */
using UnityEngine;

/// <summary>
/// A message over the round, shown for a while after a delay.
/// </summary>
public class MessageGame : MonoBehaviour {
	private const float DURATION = 2f;

	public UILabel label;

	private float _showIn = -1f;
	private float _hideIn = -1f;

	void Update() {
		// A negative timer means idle, and the hide countdown starts only when the show countdown
		// runs out.
		if (_showIn >= 0f) {
			_showIn -= Time.deltaTime;
			if (_showIn < 0f) {
				label.gameObject.SetActive(true);
				_hideIn = DURATION;
			}
		}
		else if (_hideIn >= 0f) {
			_hideIn -= Time.deltaTime;
			if (_hideIn < 0f) label.gameObject.SetActive(false);
		}
	}

	public void initMessage(string text) {
		label.text = text;
		label.color = Color.white;
	}

	public void initDay() {
		initMessage(TextManager.GetText("res_day").Replace("%1s", GameManager.currentDay.ToString()));
	}

	public void initError(string text) {
		label.text = text;
		label.color = new Color(1f, 0.3f, 0.3f);
	}

	public void show(float delay) {
		label.gameObject.SetActive(false);
		_showIn = delay;
		_hideIn = -1f;
	}
}
