{"news":[
{"NewsID":7,"NewsLanguage":"en","NewsTitle":"New levels","NewsDesc":"Twenty new days to play","NewsDate":"2026-12-01","NewsUrlLink":"http://news.example/7","NewsUrlMarket":"http://store.example/apps/com.example.games.puzzle","NewsImgUrl":"http://icons.promo-service.example/puzzle.png"}
],
"moregames":[
{"title":"Racing Fun","urlImg":"http://icons.promo-service.example/racing.png","urlMarket":"http://store.example/apps/com.example.games.racing","pname":"com.example.games.racing","free":1},
{"title":"Cooking Time","urlImg":"http://icons.promo-service.example/cooking.png","urlMarket":"http://store.example/apps/com.example.games.cooking","pname":"com.example.games.cooking","free":0}
],
"HasNewNews":1,"HasNewUpdates":0,"newVersionAvailable":0,
"promoId":3,"promoTitle":"Puzzle Rush","promoDesc":"Try our new puzzle game","promoUrl":"http://store.example/apps/com.example.games.puzzle","promoIconUrl":"http://icons.promo-service.example/puzzle.png","promoPName":"com.example.games.puzzle",
"promoId2":0,"promoTitle2":"","promoDesc2":"","promoUrl2":"","promoIconUrl2":"","promoPName2":"",
"promoId3":0,"promoTitle3":"","promoDesc3":"","promoUrl3":"","promoIconUrl3":"","promoPName3":"",
"appodayId":12,"appodayName":"Racing Fun","appodayUrl":"http://store.example/apps/com.example.games.racing","appodayIconUrl":"http://icons.promo-service.example/racing.png"}
