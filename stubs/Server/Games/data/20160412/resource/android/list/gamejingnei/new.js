{
 "version": "v20161020",
 "total_num": 10,
 "index": 0,
 "end": false,
 "data": [
  {
   "id": "1",
   "title_chs": "星际穿越之银河守卫者传奇重制豪华版",
   "app_size": "312M",
   "logo_url": "http://game-cms.example/20160412/img/1/logo.png",
   "download_url": "http://game-cms.example/20160412/apk/com.game.galaxy.apk",
   "package_name": "com.game.galaxy",
   "is_payment": "0",
   "payment": "",
   "new_flag": "1",
   "game_is_self_made": "1"
  },
  {
   "id": "2",
   "title_chs": "极速狂飙",
   "app_size": "128M",
   "logo_url": "http://game-cms.example/20160412/img/2/logo.png",
   "download_url": "http://game-cms.example/20160412/apk/com.other.racing.apk",
   "package_name": "com.other.racing",
   "is_payment": "1",
   "payment": "1.5",
   "new_flag": "0",
   "game_is_self_made": "0"
  },
  {
   "id": "3",
   "title_chs": "深海探险",
   "app_size": "86M",
   "logo_url": "http://game-cms.example/20160412/img/3/logo.png",
   "download_url": "http://game-cms.example/20160412/apk/com.other.ocean.apk",
   "package_name": "com.other.ocean",
   "is_payment": "0",
   "payment": "",
   "new_flag": "1",
   "game_is_self_made": "0"
  },
  {
   "id": "4",
   "title_chs": "僵尸围城",
   "app_size": "205M",
   "logo_url": "http://game-cms.example/20160412/img/4/logo.png",
   "download_url": "http://game-cms.example/20160412/apk/com.game.zombie.apk",
   "package_name": "com.game.zombie",
   "is_payment": "0",
   "payment": "",
   "new_flag": "0",
   "game_is_self_made": "1"
  }
 ]
}
