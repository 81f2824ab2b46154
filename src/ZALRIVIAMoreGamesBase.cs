/*
 * Controls the more-games list panel. Escape runs zalrivia's clean, close and broadcast sequence;
 * ZALRIVIA_ResizeMeImFamous sizes the clipped item panel and scroll bar for landscape or portrait;
 * ZALRIVIA_JsonApiLoaded waits 0.1 seconds, then asks uirootZalrivia to display the games.
 */
using UnityEngine;
using System.Collections;

/** USED BY ZALRIVIA PLUGIN **/

public class ZALRIVIAMoreGamesBase : MonoBehaviour {
	
	public UIPanel PanelItems;
	public UIPanel PanelUI;
	public GameObject ScrollBarBackGround;
	public GameObject ScrollBarForeGround;
	public GameObject LoadingObj;

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			zalrivia.Instance.clean(true);
			zalrivia.Instance.closeZALRIVIAItem();
			zalrivia.Instance.broadcastCloseList();
		}
	}

	public void ZALRIVIA_ResizeMeImFamous() {
		// Landscape only when width exceeds height; a square screen takes the portrait branch.
		if (Screen.width > Screen.height) {
			
			// NGUI reads this as centre x, centre y, width, height: a 961 by 300 window centred
			// 100 units down.
			PanelItems.baseClipRegion = new Vector4(0f,-100,961f,300f);
			PanelItems.clipping = UIDrawCall.Clipping.SoftClip;
			PanelItems.clipSoftness = new Vector2(0,0);
			PanelItems.Refresh ();

			// The panel goes to the origin before its final offset; clipOffset is then zeroed and
			// the scroll view reset so the list starts from its first item.
			PanelItems.transform.localPosition = new Vector3(0,0,0);
			PanelItems.Refresh ();
			PanelItems.transform.localPosition = new Vector3(0,90,0);
			PanelItems.Refresh ();

			PanelItems.clipOffset = Vector2.zero;
			PanelItems.Refresh ();

			PanelItems.GetComponent<UIScrollView>().ResetPosition();
			
			ScrollBarBackGround.GetComponent<UISprite>().width = 14;
			ScrollBarBackGround.GetComponent<UISprite>().height = 300;
			
			// The foreground is 2 units bigger than the background on each axis, 16x302 over
			// 14x300.
			ScrollBarForeGround.GetComponent<UISprite>().width = 16;
			ScrollBarForeGround.GetComponent<UISprite>().height = 302;
		}else{
			
			// Portrait uses a 700-tall window centred 300 down, with the panel raised by 300
			// instead of 90.
			PanelItems.baseClipRegion = new Vector4(0f,-300,961f,700f);
			PanelItems.clipping = UIDrawCall.Clipping.SoftClip;
			PanelItems.clipSoftness = new Vector2(0,0);
			PanelItems.Refresh ();

			PanelItems.transform.localPosition = new Vector3(0,0,0);
			PanelItems.Refresh ();
			PanelItems.transform.localPosition = new Vector3(0,300,0);
			PanelItems.Refresh ();

			PanelItems.clipOffset = Vector2.zero;
			PanelItems.Refresh ();

			PanelItems.GetComponent<UIScrollView>().ResetPosition();
			
			ScrollBarBackGround.GetComponent<UISprite>().width = 14;
			ScrollBarBackGround.GetComponent<UISprite>().height = 600;
			
			ScrollBarForeGround.GetComponent<UISprite>().width = 16;
			ScrollBarForeGround.GetComponent<UISprite>().height = 602;
		}
	}

	public void ZALRIVIA_JsonApiLoaded() {
		StartCoroutine (reloadMe());
	}

	/// <summary>
	/// The short wait lets the loaded data settle before the list is rebuilt.
	/// </summary>
	IEnumerator reloadMe() {
		yield return new WaitForSeconds (0.1f);
		zalrivia.Instance.uirootZalrivia.DisplayMoreGames ();
	}
}
