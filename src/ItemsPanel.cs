/*
 * Builds one Part button per entry of ItemsManager.items and routes their clicks. Part.OnClick
 * calls click, which passes the item to PartsPanel.add only between activate and deactivate. init
 * rebuilds the whole grid and leaves it inactive.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One button per item of the day; while active, a click hands the item to the parts panel.
/// </summary>
public class ItemsPanel : MonoBehaviour {
	private const float SPACING = 120f;
	private const int PER_ROW = 5;

	public GameObject partPrefab;
	public PartsPanel parts;

	private readonly List<Part> _buttons = new List<Part>();
	private bool _active;

	public void init() {
		foreach (Part p in _buttons) DestroyImmediate(p.gameObject);
		_buttons.Clear();
		for (int i = 0; i < ItemsManager.items.Count; i++) {
			GameObject obj = NGUITools.AddChild(gameObject, partPrefab);
			obj.name = "Item_" + ItemsManager.items[i];
			// Rows of five centred on x=0. Index 7 is column 7%5=2, so x=(2-2)*120=0, and row
			// 7/5=1, so y=-120.
			obj.transform.localPosition = new Vector3((i % PER_ROW - (PER_ROW - 1) / 2f) * SPACING, -(i / PER_ROW) * SPACING, 0);
			Part part = obj.GetComponent<Part>();
			part.set(Part.ICE, ItemsManager.items[i]);
			part.panel = this;
			_buttons.Add(part);
		}
		_active = false;
	}

	public Part button(int item) {
		return _buttons.Find(p => p.item == item);
	}

	public void activate() {
		_active = true;
	}

	public void deactivate() {
		_active = false;
	}

	public void click(Part part) {
		if (_active) parts.add(part.item);
	}
}
