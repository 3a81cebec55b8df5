/*
 * Adds no behaviour, since its Start and Update bodies are empty.
 */
using UnityEngine;

public class OLDetailSetPageWindow : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
