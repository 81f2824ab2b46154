using UnityEngine;

/// <summary>
/// A row in the more-games list; a click hands this item to zalrivia for download.
/// </summary>
public class ZALRIVIAMoreGameItem : MonoBehaviour {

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
		zalrivia.Instance.moreGamesDownload (this);
	}
}
