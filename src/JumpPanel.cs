/*
 * Spawns sprites of random items of the day at the bottom edge and moves each along a one-second
 * arc, destroying it when the arc ends. play starts spawning, one sprite per INTERVAL after an
 * optional delay, up to the cap. stop halts only spawning, so jumps in flight still finish, while
 * clear destroys them at once.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Background items that jump up and fall back, one after another, while playing.
/// </summary>
public class JumpPanel : MonoBehaviour {
	private const float INTERVAL = 0.1f;
	private const float JUMP_TIME = 1f;
	private const float JUMP_HEIGHT = 200f;
	private const int MAX = 6;
	private const int MAX_LIMITED = 2;

	public GameObject jumper;
	public float delay;
	public bool limited;

	private bool _playing;
	private float _wait;
	private readonly List<Transform> _items = new List<Transform>();
	private readonly List<float> _starts = new List<float>();

	void Update() {
		// Walks backwards so that RemoveAt on both parallel lists does not skip the next entry.
		for (int i = _items.Count - 1; i >= 0; i--) {
			float t = (Time.time - _starts[i]) / JUMP_TIME;
			if (t >= 1f) {
				Destroy(_items[i].gameObject);
				_items.RemoveAt(i);
				_starts.RemoveAt(i);
				continue;
			}
			Vector3 pos = _items[i].localPosition;
			// 4t(1-t) is 0 at both ends and 1 at t=0.5, so an item rises 200 units above -mHeight
			// and falls back.
			pos.y = -ScreenManager.mHeight + JUMP_HEIGHT * 4f * t * (1f - t);
			_items[i].localPosition = pos;
		}

		if (!_playing) return;
		_wait -= Time.deltaTime;
		if (_wait > 0f) return;
		_wait = INTERVAL;
		if (_items.Count >= (limited ? MAX_LIMITED : MAX)) return;

		GameObject obj = NGUITools.AddChild(gameObject, jumper);
		obj.GetComponent<UISprite>().spriteName = "Item_" + ItemsManager.items[Random.Range(0, ItemsManager.items.Count)];
		obj.transform.localPosition = new Vector3(Random.Range(-ScreenManager.mWidth, ScreenManager.mWidth), -ScreenManager.mHeight, 0);
		_items.Add(obj.transform);
		_starts.Add(Time.time);
	}

	public void play(bool now) {
		gameObject.SetActive(true);
		_playing = true;
		_wait = now ? 0f : delay;
	}

	public void stop() {
		_playing = false;
	}

	public void hide() {
		stop();
		gameObject.SetActive(false);
	}

	public void clear() {
		foreach (Transform t in _items) Destroy(t.gameObject);
		_items.Clear();
		_starts.Clear();
	}
}
