/*
 * setDialogDisplay copies promoInfo's title and description into the labels and passes its icon
 * URL and the Icon texture to zalrivia.loadIcon; Escape runs clean(true), closeZALRIVIAItem and
 * broadcastCloseList in order.
 */
using UnityEngine;

/// <summary>
/// Fills the promo dialog from zalrivia.promoInfo; Escape closes it.
/// </summary>
public class ZALRIVIAPromoDialogBase : MonoBehaviour {
	
	public UIPanel PanelItems;
	public UIPanel PanelUI;
	public UILabel Title;
	public UILabel Description;
	public UITexture Icon;

	public void setDialogDisplay() {
		Title.text = zalrivia.Instance.promoInfo.title;
		Description.text = zalrivia.Instance.promoInfo.description;
		zalrivia.Instance.loadIcon (zalrivia.Instance.promoInfo.iconUrl, Icon);
	}

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			zalrivia.Instance.clean(true);
			zalrivia.Instance.closeZALRIVIAItem();
			zalrivia.Instance.broadcastCloseList();
		}
	}
}
