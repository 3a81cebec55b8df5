{
 "total_num": 10,
 "index": 0,
 "end": false,
 "data": [
  {
   "id": "5",
   "title_chs": "太空射手",
   "app_size": "64M",
   "logo_url": "http://game-cms.example/20160412/img/5/logo.png",
   "download_url": "http://game-cms.example/20160412/apk/com.other.shooter.apk",
   "package_name": "com.other.shooter",
   "is_payment": "1",
   "payment": "3",
   "new_flag": "0",
   "game_is_self_made": "0"
  },
  {
   "id": "6",
   "title_chs": "节奏大师VR",
   "app_size": "150M",
   "logo_url": "http://game-cms.example/20160412/img/6/logo.png",
   "download_url": "http://game-cms.example/20160412/apk/com.game.rhythm.apk",
   "package_name": "com.game.rhythm",
   "is_payment": "0",
   "payment": "",
   "new_flag": "0",
   "game_is_self_made": "1"
  },
  {
   "id": "7",
   "title_chs": "密室逃脱",
   "app_size": "98M",
   "logo_url": "http://game-cms.example/20160412/img/7/logo.png",
   "download_url": "http://game-cms.example/20160412/apk/com.other.escape.apk",
   "package_name": "com.other.escape",
   "is_payment": "0",
   "payment": "",
   "new_flag": "0",
   "game_is_self_made": "0"
  },
  {
   "id": "8",
   "title_chs": "天空之城",
   "app_size": "240M",
   "logo_url": "http://game-cms.example/20160412/img/8/logo.png",
   "download_url": "http://game-cms.example/20160412/apk/com.game.sky.apk",
   "package_name": "com.game.sky",
   "is_payment": "1",
   "payment": "2",
   "new_flag": "1",
   "game_is_self_made": "1"
  }
 ]
}
