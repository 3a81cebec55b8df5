{
 "total_num": 10,
 "index": 0,
 "end": true,
 "data": [
  {
   "id": "9",
   "title_chs": "赛车总动员",
   "app_size": "176M",
   "logo_url": "http://game-cms.example/20160412/img/9/logo.png",
   "download_url": "http://game-cms.example/20160412/apk/com.other.kart.apk",
   "package_name": "com.other.kart",
   "is_payment": "0",
   "payment": "",
   "new_flag": "0",
   "game_is_self_made": "0"
  },
  {
   "id": "10",
   "title_chs": "恐龙乐园",
   "app_size": "133M",
   "logo_url": "http://game-cms.example/20160412/img/10/logo.png",
   "download_url": "http://game-cms.example/20160412/apk/com.game.dino.apk",
   "package_name": "com.game.dino",
   "is_payment": "0",
   "payment": "",
   "new_flag": "0",
   "game_is_self_made": "1"
  }
 ]
}
