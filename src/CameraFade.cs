using UnityEngine;

/// <summary>
/// A colour laid over a camera's view, fading to another colour over a duration.
/// </summary>
public class CameraFade : MonoBehaviour {
	public Color overlay = new Color(0, 0, 0, 0);

	private Color _from;
	private Color _to;
	private float _duration;
	private float _f = 1f;

	void Update() {
		if (_f >= 1f) return;
		_f = _duration > 0f ? _f + Time.deltaTime / _duration : 1f;
		overlay = Color.Lerp(_from, _to, _f);
	}

	public void SetScreenOverlayColor(Color color) {
		overlay = color;
		_f = 1f;
	}

	public void StartFade(Color color, float duration) {
		_from = overlay;
		_to = color;
		_duration = duration;
		_f = 0f;
	}
}
