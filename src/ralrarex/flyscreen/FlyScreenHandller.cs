/*
 * Receives string messages by method name and rebroadcasts each one through EventManager under the
 * same name. This is how FlyContent and FlyScreenSearch get device, content, error, port and
 * disconnect data. flyScreenInit only logs its argument.
 */
using System;
using LitJson;
using UnityEngine;
namespace ralrarex.flyscreen {
    public class FlyScreenHandller : MonoBehaviour {

        void Start() {
        }

        void flyScreenInit(string param) {
            Debug.LogWarning("flyScreenInit  " + param);
        }
        /// <summary>
        /// The payload is passed on unchanged as the single notification argument, which
        /// subscribers read as param[0].
        /// </summary>
        void flyDevice(string param) {
            Debug.LogWarning("flyDevice  " + param);
            EventManager.Instance.Notify("flyDevice", param);
        }

        void flyScreenError(string param) {
            Debug.LogWarning("flyScreenError  " + param);
            EventManager.Instance.Notify("flyScreenError", param);
        }

        void flyScreenContent(string param) {
            Debug.LogWarning("flyScreenContent  " + param);
            EventManager.Instance.Notify("flyScreenContent", param);
        }

        void rootDirectory(String param) {
            Debug.LogWarning("rootDirectory  " + param);
            EventManager.Instance.Notify("rootDirectory", param);
        }

        void webPort(String param) {
            Debug.LogWarning("webPort  " + param);
            EventManager.Instance.Notify("webPort", param);
        }

        void refreshRet(String param) {
            Debug.LogWarning("refreshRet  " + param);
            EventManager.Instance.Notify("refreshRet", param);
        }

        void flyDisContent(String param) {
            Debug.LogWarning("flyDisContent  " + param);
            EventManager.Instance.Notify("flyDisContent", param);
        }
    }
}
