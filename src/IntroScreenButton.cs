/*
 * Drives one intro-screen button. On click, a PlayNow button asks MagmaIntroScreen to load the
 * next scene. A ListItem button opens its stored URL and reports its item, but only if a URL is
 * set. List rows are filled by setImageAndLabelInList and emptied by cleanImageAndLabelInList.
 */
using UnityEngine;
using RenriVan;

public class IntroScreenButton : MonoBehaviour {
	
	public enum IntroScreenButtonType {
		None,
		PlayNow,
		ListItem,
	}
	
	public UILabel label;
	public UITexture texture;
	public MagmaIntroScreen.preHome.preHomeItem itemFromApi;
	public string urlClick = "";
	public string pname = "";
	public IntroScreenButtonType introScreenButtonType;
	
	void OnClick() {
		Debug.Log("click ! ");
        switch (introScreenButtonType)
        {
        	case IntroScreenButtonType.PlayNow:
            	MagmaIntroScreen.Instance.loadNextScene();
				break;
        	case IntroScreenButtonType.ListItem:
        		// An empty urlClick, as left by cleanImageAndLabelInList, makes a cleared row
        		// ignore clicks.
        		if (urlClick != "") {
					Application.OpenURL(urlClick);
					MagmaIntroScreen.Instance.preHomeClick(itemFromApi);
				}
			break;
		}
	}
	
	public void cleanImageAndLabelInList() {
		label.text = "";
		urlClick = "";
		texture.mainTexture = null;
	}
	
	public void setImageAndLabelInList(byte[] b, string text, string urlMarket) {
		label.text = text;
		// Null image bytes keep whatever texture was already shown.
		if (b != null) {
			// The 75x75 size is only a starting size, because LoadImage resizes the texture to the
			// decoded image.
			Texture2D tx = new Texture2D(75,75,TextureFormat.ARGB32,false);
			tx.LoadImage(b);
			texture.mainTexture = tx;
		}
		urlClick = urlMarket;
	}

}
