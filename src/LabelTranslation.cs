using UnityEngine;

public class LabelTranslation : MonoBehaviour {
	public string key; 
	private UILabel _l;
	private UILabel Label{ get {if (_l == null) { _l = gameObject.GetComponent<UILabel> (); } return _l; } }

	// Use this for initialization
	void Start () {
		// The text is read once at Start, so a language change afterwards does not update this
		// label.
		Label.text = TextManager.GetText (key);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
