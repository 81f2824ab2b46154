using UnityEngine;

/// <summary>
/// A news entry; a click hands this item to zalrivia.
/// </summary>
public class ZALRIVIANewsItem : MonoBehaviour {

	public UILabel title; 
	public UILabel descr; 
	public UILabel date; 
	public UITexture icone;
	[HideInInspector]
	public int id;
	[HideInInspector]
	public string url;
	[HideInInspector]
	public string pname;

	private void OnClick() {
		zalrivia.Instance.newsDownload (this);
	}

}
