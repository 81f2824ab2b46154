using UnityEngine;
using RenriVan;

/** USED BY ZALRIVIA PLUGIN **/

/// <summary>
/// Root of the promo screens: it makes the more-games list, the news list and the promo dialog from
/// their prefabs, fills them from zalrivia's API, and tells the open screens the plug-in's news.
/// </summary>
public class UIRootZALRIVIABase : MonoBehaviour {
	private const float ROW_HEIGHT = 120f;

	public GameObject CameraRoot;
	public ZALRIVIAMoreGamesBase moreGamesPrefab;
	public ZALRIVIANewsBase newsPrefab;
	public ZALRIVIAPromoDialogBase promoDialogPrefab;
	public ZALRIVIAMoreGameItem moreGameItemPrefab;
	public ZALRIVIANewsItem newsItemPrefab;

	private ZALRIVIAMoreGamesBase _moreGames;
	private ZALRIVIANewsBase _news;
	private ZALRIVIAPromoDialogBase _promoDialog;

	public void DisplayMoreGames() {
		if (_moreGames == null) {
			_moreGames = open(moreGamesPrefab);
			_moreGames.ZALRIVIA_ResizeMeImFamous();
		}
		ApiBase api = refill(_moreGames.PanelItems, _moreGames.LoadingObj);
		if (api == null) return;
		for (int i = 0; i < api.moregames.Count; i++) {
			ItemMoreGames game = api.moregames[i];
			ZALRIVIAMoreGameItem row = addRow(_moreGames.PanelItems, moreGameItemPrefab.gameObject, "MoreGame" + Nix.Text.Utils.int2String0000(i), i).GetComponent<ZALRIVIAMoreGameItem>();
			row.title.text = game.title;
			row.descr.text = game.free == 1 ? "Free" : string.Empty;
			row.date.text = string.Empty;
			row.id = i;
			row.url = game.urlMarket;
			row.pname = game.pname;
			zalrivia.Instance.loadIcon(game.urlImg, row.icone);
		}
	}

	public void DisplayNews() {
		if (_news == null) {
			_news = open(newsPrefab);
			_news.ZALRIVIA_ResizeMeImFamous();
		}
		ApiBase api = refill(_news.PanelItems, _news.LoadingObj);
		if (api == null) return;
		for (int i = 0; i < api.news.Count; i++) {
			ItemNews news = api.news[i];
			ZALRIVIANewsItem row = addRow(_news.PanelItems, newsItemPrefab.gameObject, "News" + Nix.Text.Utils.int2String0000(i), i).GetComponent<ZALRIVIANewsItem>();
			row.title.text = news.NewsTitle;
			row.descr.text = news.NewsDesc;
			row.date.text = news.NewsDate.ToString("yyyy-MM-dd");
			row.id = news.NewsID;
			row.url = news.NewsUrlMarket;
			zalrivia.Instance.loadIcon(news.imgUrl, row.icone);
		}
	}

	public void DisplayPromoDialog() {
		if (_promoDialog == null) _promoDialog = open(promoDialogPrefab);
		_promoDialog.setDialogDisplay();
	}

	public void BroadcastMsgZALRIVIA(string msg) {
		if (_moreGames != null) _moreGames.gameObject.SendMessage(msg, SendMessageOptions.DontRequireReceiver);
		if (_news != null) _news.gameObject.SendMessage(msg, SendMessageOptions.DontRequireReceiver);
		if (_promoDialog != null) _promoDialog.gameObject.SendMessage(msg, SendMessageOptions.DontRequireReceiver);
	}

	public void clean() {
		if (_moreGames != null) Destroy(_moreGames.gameObject);
		if (_news != null) Destroy(_news.gameObject);
		if (_promoDialog != null) Destroy(_promoDialog.gameObject);
		_moreGames = null;
		_news = null;
		_promoDialog = null;
		zalrivia.Instance.moreGamesLoaded = false;
		zalrivia.Instance.newsLoaded = false;
	}

	/// <summary>
	/// Opening a screen tells every object, so the stages hide the banner and ignore Escape.
	/// </summary>
	private T open<T>(T prefab) where T : Component {
		T screen = Instantiate(prefab);
		screen.name = prefab.name;
		screen.transform.parent = transform;
		zalrivia.Instance.broadcastOpenList();
		return screen;
	}

	/// <summary>
	/// Empties a list; its loading sign stays up, and the API is null, until the API has loaded.
	/// </summary>
	private static ApiBase refill(UIPanel panel, GameObject loading) {
		foreach (Transform row in panel.transform) DestroyImmediate(row.gameObject);
		loading.SetActive(zalrivia.Instance.api == null);
		return zalrivia.Instance.api;
	}

	private static GameObject addRow(UIPanel panel, GameObject prefab, string name, int index) {
		GameObject row = NGUITools.AddChild(panel.gameObject, prefab);
		row.name = name;
		row.transform.localPosition = new Vector3(0, -index * ROW_HEIGHT, 0);
		return row;
	}
}
