using UnityEngine;

public class blackAnims : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Starts the looping move animation as soon as the infected figure exists, so spawned ones
        // animate too.
        this.animation.Play("dmoveanim");
        this.animation.wrapMode = WrapMode.Loop;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
