using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The customer's order and its timer. The panel slides in with a new order and out when the order
/// is validated or missed; isFinished is true once at the end of each slide, isTimerEnded once when
/// the time runs out.
/// </summary>
public class CommandPanel : MonoBehaviour {
	private const float SLIDE = 0.5f;
	private const float TIMER_WARNING = 3f;

	public UILabel orderLabel;
	public UILabel timerLabel;

	private bool _visible;
	private bool _finished;
	private bool _canceled;
	private bool _timerEnded;
	private bool _timerRunning;
	private bool _timerPaused;
	private bool _warned;
	private float _slide;
	private float _time;

	void Update() {
		if (_slide > 0f) {
			_slide -= Time.deltaTime;
			if (_slide <= 0f) {
				_finished = true;
				if (_visible) _timerRunning = true;
				else orderLabel.gameObject.SetActive(false);
			}
		}
		if (!_timerRunning || _timerPaused) return;
		_time -= Time.deltaTime;
		timerLabel.text = Math.Ceiling(Math.Max(0f, _time)).ToString();
		if (_time <= TIMER_WARNING && !_warned) {
			_warned = true;
			SoundManager.Instance.PlaySound("sfx_ingame_timer");
		}
		if (_time <= 0f) {
			_timerRunning = false;
			_timerEnded = true;
		}
	}

	public void init() {
		_visible = false;
		_finished = false;
		_canceled = false;
		_timerEnded = false;
		_timerRunning = false;
		_timerPaused = false;
		_slide = 0f;
		orderLabel.gameObject.SetActive(false);
		timerLabel.text = string.Empty;
	}

	/// <summary>
	/// Training takes the tutorial's orders in turn; other days a cone topped with random items of
	/// the day.
	/// </summary>
	public void newCommand() {
		List<int> order;
		if (GameManager.gameMode == 1) {
			order = new List<int>(TutoManager.getOrder(Math.Min(GameManager.orderSended, TutoManager.totalOrder - 1)));
		}
		else {
			List<int> toppings = ItemsManager.items.FindAll(i => i != ItemsManager.items[0]);
			order = new List<int> { ItemsManager.items[0] };
			while (order.Count < GameManager.itemsPerOrder) order.Add(toppings[UnityEngine.Random.Range(0, toppings.Count)]);
		}
		IceCreamManager.setOrder(order);
		orderLabel.text = string.Join(" + ", order.ConvertAll(Item.getItemName));
		orderLabel.gameObject.SetActive(true);

		_time = GameManager.orderTime;
		timerLabel.text = Math.Ceiling(_time).ToString();
		_warned = false;
		_canceled = false;
		_timerEnded = false;
		_timerRunning = false;
		_finished = false;
		_visible = true;
		_slide = SLIDE;
	}

	public void pauseTimer() {
		_timerPaused = true;
	}

	public void resumeTimer() {
		_timerPaused = false;
	}

	public void validate() {
		slideOut();
	}

	public void invalidate() {
		_canceled = true;
		slideOut();
	}

	private void slideOut() {
		_timerRunning = false;
		_visible = false;
		_finished = false;
		_slide = SLIDE;
	}

	public bool isVisible() {
		return _visible;
	}

	public bool isCanceled() {
		return _canceled;
	}

	public bool isFinished() {
		if (_finished) {
			_finished = false;
			return true;
		}
		return false;
	}

	public bool isTimerEnded() {
		if (_timerEnded) {
			_timerEnded = false;
			return true;
		}
		return false;
	}
}
