{"OK":"1","items":[
{"appid":"101","name":"Puzzle Rush","pname":"com.example.games.puzzle","url":"http://store.example/apps/com.example.games.puzzle","iconurl":"http://icons.promo-service.example/puzzle.png"},
{"appid":"102","name":"Racing Fun","pname":"com.example.games.racing","url":"http://store.example/apps/com.example.games.racing","iconurl":"http://icons.promo-service.example/racing.png"},
{"appid":"103","name":"Cooking Time","pname":"com.example.games.cooking","url":"http://store.example/apps/com.example.games.cooking","iconurl":"http://icons.promo-service.example/cooking.png"}
]}
