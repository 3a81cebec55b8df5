/*
 * MonoBehaviour with empty Start and Update; it holds no data.
 */
using UnityEngine;
using LitJson;

public class DYGameDetailData : MonoBehaviour
{
  
    void Start()
    {
     
    }

 
    void Update()
    {

    }

}
