{
 "id": "2",
 "title_chs": "极速狂飙",
 "type": "5",
 "typename": "竞速",
 "app_size": "128M",
 "logo_url": "http://game-cms.example/20160412/img/2/logo.png",
 "download_url": "http://game-cms.example/20160412/apk/com.other.racing.apk",
 "install_num": "56",
 "describe": "驾驶顶级跑车在城市中飞驰。",
 "rate": "",
 "rate_times": "0",
 "bigimages": null,
 "play_mode2": "1"
}
