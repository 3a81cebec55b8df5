/*
 * Adds no behaviour, since its Start and Update bodies are empty.
 */
using UnityEngine;

public class OLDetailTVPanel : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
