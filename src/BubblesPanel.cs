/*
 * Spawns count bubbles from a prefab under this object and, every 0.25 to 1 second at random,
 * gives a random one a light bounce. init only adds bubbles until the list reaches count, so
 * calling it again tops the list up rather than doubling it; clear destroys every bubble and
 * empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class BubblesPanel : MonoBehaviour {
	private const float DELAY_MIN = 0.25f;
	private const float DELAY_MAX = 1.0f;

	public int count= 0;
	public GameObject bubble;

	private float _delay = 0;

    private List<Bubble> _bubbles= new List<Bubble>();

    // Use this for initialization
	void Start () {
		_delay = Random.Range (DELAY_MIN, DELAY_MAX);
		init ();
	}
	
	// Update is called once per frame
	void Update () {
		_delay-= Time.deltaTime;
		if(_delay <= 0) {
			// No bubble bounces when there are none, e.g. count is 0 or clear was called.
			if(_bubbles.Count > 0) _bubbles[Random.Range(0, _bubbles.Count)].bounce();
			_delay = Random.Range (DELAY_MIN, DELAY_MAX);
		}
	}
	
	public void init() {
        while (_bubbles.Count < count)
        {
            addBubble(true);
        }
	}

    public void clear()
    {
        if (_bubbles.Count == 0) return;
        foreach (Bubble bubble in _bubbles)
        {
            Destroy(bubble.gameObject);
        }
        _bubbles.Clear();
    }

    private void addBubble() {
        addBubble(false);
    }
    
    private void addBubble(bool randomPlace)
    {
		// Each bubble is parented here at unit scale so it moves and scales with the panel, then
		// placed and started at once.
		GameObject obj = Instantiate(bubble);
		obj.transform.parent = transform;
		obj.transform.localScale = Vector3.one;
        Bubble b = obj.GetComponent<Bubble>();
        _bubbles.Add(b);
        // init passes true so the first bubbles are spread across the screen; false puts one below
        // the bottom edge.
        if (randomPlace) b.placeAtRandom(); else b.placeAtStart();
        b.start();
    }
}
