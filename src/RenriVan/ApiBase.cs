/*
 * Holds the promo API's answer as plain classes with public fields and no behaviour. ApiBase
 * carries lists of ItemNews, ItemMoreGames and Promo entries, three int flags and the
 * app-of-the-day fields.
 */
using System;
using System.Collections.Generic;

namespace RenriVan {
	/// <summary>
	/// The promo API's answer: news, more games, three promos and the app of the day.
	/// </summary>
	public class ApiBase {
		public List<ItemNews> news;
		public List<ItemMoreGames> moregames;
		public List<Promo> promo;
		public int HasNewNews;
		public int HasNewUpdates;
		public int HasNewVersionAvailable;
		public int appodayId;
		public string appodayName;
		public string appodayUrl;
		public string appodayIconUrl;
	}

	public class ItemNews {
		public int NewsID;
		public string NewsLanguage;
		public string NewsTitle;
		public string NewsDesc;
		/// <summary>
		/// The only date field; every other field is a string or an int.
		/// </summary>
		public DateTime NewsDate;
		public string NewsUrlLink;
		public string NewsUrlMarket;
		public string imgUrl;
	}

	public class ItemMoreGames {
		public string title;
		public string urlImg;
		public string urlMarket;
		public string pname;
		public int free;
	}

	public class Promo {
		public int promoId;
		public string promoTitle;
		public string promoDesc;
		public string promoUrl;
		public string promoIconUrl;
		public string promoPName;
	}
}
