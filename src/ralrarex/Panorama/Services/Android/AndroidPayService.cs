/*
 * Sends pay and pay-check requests for an item id to static Java methods on the current activity;
 * neither call returns a result here.
 */
using UnityEngine;

namespace ralrarex.Panorama.Services.Android
{
    public class AndroidPayService : AndroidServiceBase, IPayService
    {
        public AndroidPayService()
        {
        }

        public void Pay(string id,int i)
        {
            // Both arguments go to Java, but only the id is logged.
            Java.CallStatic("PayForUnity", id,i);
            DebugHelper.Log("UnityRequestPayid= " + id);
        }

        public void CheckPayResult(string id)
        {
            DebugHelper.Log("requestcheckispay id= " + id);
            Java.CallStatic("CheckIsPayForUnity", id);
        }
    }
}
