using UnityEngine;
using ralrarex.Panorama.QJ.Common;

namespace ralrarex.Panorama.QJ.PanoRoaming
{
    public class AssetsLoad : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
