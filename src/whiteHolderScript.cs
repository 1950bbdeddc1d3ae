using UnityEngine;

/// <summary>
/// Only holds a reference; it does nothing per frame.
/// </summary>
public class whiteHolderScript : MonoBehaviour {

    public GameObject whites;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}
}
