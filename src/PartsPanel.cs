using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The ice cream being stacked: only the item the order needs next is taken, a wrong one is refused.
/// isCompleted is true once when the order is stacked, isValidated once a moment later.
/// </summary>
public class PartsPanel : MonoBehaviour {
	private const float PART_HEIGHT = 40f;
	private const float VALIDATE_DELAY = 1f;

	public GameObject partPrefab;
	public TutoHand tutoHand;
	public List<Part> parts = new List<Part>();

	private bool _completed;
	private bool _validated;
	private float _validateIn;

	void Update() {
		if (_validateIn <= 0f) return;
		_validateIn -= Time.deltaTime;
		if (_validateIn <= 0f) _validated = true;
	}

	public void init() {
		_completed = false;
		_validated = false;
		_validateIn = 0f;
		tutoHand.hide();
	}

	public void clear() {
		foreach (Part p in parts) DestroyImmediate(p.gameObject);
		parts.Clear();
	}

	public void add(int item) {
		if (item != IceCreamManager.currentItem) {
			SoundManager.Instance.PlaySound("sfx_ingame_wrong");
			return;
		}
		GameObject obj = NGUITools.AddChild(gameObject, partPrefab);
		obj.name = "Part" + parts.Count;
		obj.transform.localPosition = new Vector3(0, parts.Count * PART_HEIGHT, 0);
		Part part = obj.GetComponent<Part>();
		part.set(Part.ICE, item);
		parts.Add(part);
		IceCreamManager.next();

		if (IceCreamManager.currentItem == 0) {
			tutoHand.hide();
			_completed = true;
			_validateIn = VALIDATE_DELAY;
		}
		else if (TutoManager.showTuto()) {
			tutoHand.showAt(IceCreamManager.currentItem);
		}
	}

	public void trashByCancel() {
		clear();
		tutoHand.hide();
	}

	public bool isCompleted() {
		if (_completed) {
			_completed = false;
			return true;
		}
		return false;
	}

	public bool isValidated() {
		if (_validated) {
			_validated = false;
			return true;
		}
		return false;
	}
}
