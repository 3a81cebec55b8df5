/*
 * Polls the Android activity for local weather once an hour, turns the description passed to
 * SetWeather into a WeatherType, and shows matching rain, cloud or snow objects along with a
 * skybox. Effects appear only while mShowEffect is on, and NextWeather toggles it. When it is off,
 * the None state is loaded, which restores the original skybox. The object survives scene loads
 * and reapplies the stored type on each new level through the curWeather setter.
 */
using UnityEngine;
using System.Collections;

public class WeatherHandler : MonoBehaviour {
    public enum WeatherType
    {
        Weather_None,
        Weather_Sun,
        Weather_Cloud,
        Weather_Rain,
        Weather_HeavyRain,
        Weather_Snow,
        Weather_HeavySnow,
        Weather_Fog
    }

    private bool mShowEffect = false;

    public GameObject RainObj;
    public GameObject CloudsObj;
    public GameObject SnowObj;
    private GameObject EnvSphereObj;


    public Material originalMat, sunMat, cloudMat;

    public WeatherInfo mWeatherInfo;
    private WeatherType mWeatherType;

    GameObject mTerrain;
    bool switchScene;
    int curSceneIndex;
    /// <summary>
    /// The setter always stores the type but loads its effect only while mShowEffect is on, so a
    /// type received while effects are off waits for NextWeather.
    /// </summary>
    public WeatherType curWeather
    {
        get { return mWeatherType; }
        set {
            mWeatherType = value;
            if (mShowEffect)
            {
                loadEffect(mWeatherType);
            }
            else
            {
                loadEffect(WeatherType.Weather_None);
            }
           
        }
    }


    public static WeatherHandler Instance;
    void Awake() { Instance = this; }

    void Start()
    {
        // The skybox must be captured before any effect loads, because the None case restores
        // originalMat; this overwrites any inspector value.
        curSceneIndex = Application.loadedLevel;
        switchScene = false;
        originalMat = RenderSettings.skybox;
        DontDestroyOnLoad(this);
        // The first poll runs after 1 second and then every 3600 seconds.
        InvokeRepeating("getWeather", 1.0f, 3600);
        // A child named Terrain must exist, or reading gameObject fails here.
        mTerrain = transform.FindChild("Terrain").gameObject;
        curWeather = WeatherType.Weather_None;
    }

    void Update()
    {
    }

    void OnLevelWasLoaded(int level)
    {
        // Assigning the same value reruns the setter, so the new scene gets its effect applied
        // again.
        curWeather = mWeatherType;
    }

    public void ProcessWeather()
    {
    }
    

    // 设备接收到的结果
    public void SetWeather(string json)
    {
        DebugHelper.Log("==== SetWeather === " + json);
        mWeatherInfo = new WeatherInfo();
        mWeatherInfo.ParseFromeAndroid(json);
        // Any nonzero mState is treated as an error and the previous weather type stays, but
        // mWeatherInfo already holds the failed result, which OnGUI displays.
        if (mWeatherInfo.mState != 0)
        {
            DebugHelper.Log("GetWeather error code: " + mWeatherInfo.mState);
            return;
        }
        string curWea = mWeatherInfo.mWeather;
        DebugHelper.Log("==> cur weather: " + curWea);
        // Checks run in order and the first match wins, so "阴转小雨" becomes Weather_Cloud, not
        // Weather_Rain; no branch yields Weather_Sun, so sunny text ends as None.
        if (curWea.IndexOf("阴") != -1 || curWea.IndexOf("多云") != -1)
        {
            curWeather = WeatherType.Weather_Cloud;
        }
        else if (curWea.IndexOf("阵雨") != -1 || curWea.IndexOf("暴雨") != -1 || curWea.IndexOf("大雨") != -1)
        {
            curWeather = WeatherType.Weather_HeavyRain;
        }
        else if (curWea.IndexOf("小雨") != -1 || curWea.IndexOf("中雨") != -1)
        {
            curWeather = WeatherType.Weather_Rain;
        }
        else if (curWea.IndexOf("暴雪") != -1 || curWea.IndexOf("冰雹") != -1 || curWea.IndexOf("大雪") != -1)
        {
            curWeather = WeatherType.Weather_HeavySnow;
            
        }
        else if (curWea.IndexOf("小雪") != -1 || curWea.IndexOf("中雪") != -1 || curWea.IndexOf("雨夹雪") != -1)
        {
            curWeather = WeatherType.Weather_Snow;
        }
        else if (curWea.IndexOf("雾") != -1)
        {
            curWeather = WeatherType.Weather_Fog;
        }
        else
        {
            curWeather = WeatherType.Weather_None;
        }
        
    }
    public void SetEffectPos(Vector3 pos)
    {
        transform.position = pos;
    }

    void getWeather() {
        StartCoroutine(RefreshWeather());
        
    }

    public IEnumerator RefreshWeather() {
        // Yields one frame, then asks the current Unity activity to run its static getCityWeath.
        yield return null;

        DebugHelper.Log("==RefreshWeather==");
        AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject javaObject = javaClass.GetStatic<AndroidJavaObject>("currentActivity");
        javaObject.CallStatic("getCityWeath");
    }

    private void loadEffect(WeatherType type)
    {
        MeshRenderer mr = null;
        // The sphere is looked up on every load, so one in a newly loaded scene is found; it is
        // shown only for None and hidden whenever a weather skybox is used.
        EnvSphereObj = GameObject.FindGameObjectWithTag("EnvSphere");
        if (EnvSphereObj != null)
        {
            mr = EnvSphereObj.GetComponent<MeshRenderer>();
        }

        // In the VideoControl and PeepCamera scenes every type is forced to None.
        if (Application.loadedLevelName.Equals("VideoControl") ||
            Application.loadedLevelName.Equals("PeepCamera"))
        {
            type = WeatherType.Weather_None;
        }
        switch (type)
        {
            case WeatherType.Weather_None:
                RainObj.SetActive(false);
                CloudsObj.SetActive(false);
                SnowObj.SetActive(false);
                RenderSettings.skybox = originalMat;
                if (mr != null)
                {
                    mr.enabled = true;
                }
                // None hides the terrain, while every weather type shows it.
                mTerrain.SetActive(false);
                break;
            case WeatherType.Weather_Sun:
                RainObj.SetActive(false);
                CloudsObj.SetActive(false);
                SnowObj.SetActive(false);
                
                RenderSettings.skybox = sunMat;
                if (mr != null)
                {
                    mr.enabled = false;
                }
                mTerrain.SetActive(true);
                break;
            case WeatherType.Weather_Cloud:
            // Fog shares the cloud look, since no fog-specific object exists here.
            case WeatherType.Weather_Fog:
                RainObj.SetActive(false);
                CloudsObj.SetActive(true);
                SnowObj.SetActive(false);
                
                RenderSettings.skybox = cloudMat;
                if (mr != null)
                {
                    mr.enabled = false;
                }
                mTerrain.SetActive(true);
                break;
            case WeatherType.Weather_Rain:
            case WeatherType.Weather_HeavyRain:
                RainObj.SetActive(true);
                CloudsObj.SetActive(true);
                SnowObj.SetActive(false);
                
                RenderSettings.skybox = cloudMat;
                if (mr != null)
                {
                    mr.enabled = false;
                }
                mTerrain.SetActive(true);
                break;
            case WeatherType.Weather_Snow:
            case WeatherType.Weather_HeavySnow:
                RainObj.SetActive(false);
                CloudsObj.SetActive(false);
                SnowObj.SetActive(true);
                
                RenderSettings.skybox = cloudMat;
                if (mr != null)
                {
                    mr.enabled = false;
                }
                mTerrain.SetActive(true);
                break;
        }
    }

    public void SetWind(Vector3 wind)
    {
        
    }

    public void setTime(int time)
    {
        
    }

    public void NextWeather()
    {
        // Each call flips effects on or off and applies the stored type or None immediately.
        mShowEffect = !mShowEffect;
        if (mShowEffect)
        {
            loadEffect(mWeatherType);
        }
        else {
            loadEffect(WeatherType.Weather_None);
        }
        
    }

    void OnGUI()
    {
        // Before any SetWeather call, the label shows a fixed city with only the stored type.
        if (mShowEffect)
        {
            if (mWeatherInfo != null)
            {
                GUI.Label(new Rect(10, 10, 200, 20), "城市: " + mWeatherInfo.mCity + " 天气: " + mWeatherInfo.mWeather + " 温度: " + mWeatherInfo.mTemp + " " + mWeatherType);
            }
            else
            {
                GUI.Label(new Rect(10, 10, 200, 20), "城市: beijing 天气: " + mWeatherType);   
            }
        }
    }
}
