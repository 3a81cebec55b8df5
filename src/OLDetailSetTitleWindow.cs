/*
 * Adds no behaviour, since its Start and Update bodies are empty.
 */
using UnityEngine;

public class OLDetailSetTitleWindow : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
