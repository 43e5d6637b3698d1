using UnityEngine;

/// <summary>
/// Holds no state. Its lifecycle methods do nothing.
/// </summary>
public class BBWeather : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
