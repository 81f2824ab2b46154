/*
 * Each click reads the Inspector-chosen enum value and calls the zalrivia singleton. List screens
 * get checkUIRoot before being shown, while the promo and close cases run clean(true),
 * closeZALRIVIAItem and broadcastCloseList in that order.
 */
using UnityEngine;

/// <summary>
/// Routes an NGUI click to the matching zalrivia action, chosen by the button type set in the
/// Inspector.
/// </summary>
public class ZALRIVIAButton : MonoBehaviour {

	public enum enumZALRIVIAButonType {
		None,
		MoreGames,
		AppOfDay,
		ZALRIVIANews,
		OpenFromPromoDialog,
		Close,
		RenriVanLogo,
		TEST
	}

	public enumZALRIVIAButonType ZALRIVIAButtonType;
	
	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// NGUI delivers OnClick as a message, so it may stay private; None and TEST do nothing.
	/// </summary>
	private void OnClick() {
		switch (ZALRIVIAButtonType) {
			case enumZALRIVIAButonType.MoreGames :
				zalrivia.Instance.checkUIRoot();
				zalrivia.Instance.showMoreGames();
				break;

			case enumZALRIVIAButonType.ZALRIVIANews :
				zalrivia.Instance.checkUIRoot();
				zalrivia.Instance.showNews();
				break;

			case enumZALRIVIAButonType.AppOfDay :
				zalrivia.Instance.onClickAppofDay();
				break;

			case enumZALRIVIAButonType.OpenFromPromoDialog :
				// DialogDownload runs first, then the same three-step close sequence used by
				// Close.
				zalrivia.Instance.DialogDownload();
				zalrivia.Instance.clean(true);
				zalrivia.Instance.closeZALRIVIAItem();
				zalrivia.Instance.broadcastCloseList();
				break;

			case enumZALRIVIAButonType.Close :
				zalrivia.Instance.clean(true);
				zalrivia.Instance.closeZALRIVIAItem();
				zalrivia.Instance.broadcastCloseList();
				break;

			case enumZALRIVIAButonType.RenriVanLogo :
				Application.OpenURL("http://m.gamestudio.example/?os=android");
				break;
			case enumZALRIVIAButonType.TEST :

				break; 
		}
	}
}
