/*
 * MonoBehaviour with empty Start and Update; it holds no data.
 */
using LitJson;
using UnityEngine;

public class DYOnlineVideoDetailData : MonoBehaviour
{
	void Start ()
    {
	    
	}
	

	void Update ()
    {
	
	}
}
