using UnityEngine;

/// <summary>
/// Loss overlay: Return reloads the current level.
/// </summary>
public class guiscript : MonoBehaviour {
    public GameObject restart;
	// Use this for initialization
	void Start () {
        Instantiate(restart);
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKey(KeyCode.Return)) {
            // GetKey is true every frame while held, so holding Return keeps reloading.
            Application.LoadLevel(Application.loadedLevel);
        }
	}
    void OnGUI() {

    }
}
