/*
 * Base for the Android services, giving them the current Unity activity as an AndroidJavaObject.
 */
using UnityEngine;

namespace ralrarex.Panorama.Services.Android
{
    public abstract class AndroidServiceBase
    {
        private AndroidJavaObject _java;


        protected AndroidServiceBase()
        {
        }

        public AndroidJavaObject Java
        {
            get
            {
                // Fetched from UnityPlayer.currentActivity on first use and cached, so each later
                // access reuses the same object.
                if (_java == null)
                {
                    var jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    _java = jo.GetStatic<AndroidJavaObject>("currentActivity");
                }
                return _java;
            }
        }
    }
}
