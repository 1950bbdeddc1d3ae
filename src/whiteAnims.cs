using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Healthy figure animation, started after a random delay.
/// </summary>
public class whiteAnims : MonoBehaviour {

	// Use this for initialization
	void Start () {
        StartCoroutine(animStart());
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    IEnumerator animStart() {
        // Random.value is 0 to 1 seconds, so healthy figures do not animate in sync.
        yield return new WaitForSeconds(UnityEngine.Random.value);
        this.animation.Play("uninfectedanim");
        this.animation.wrapMode = WrapMode.Loop;

    }
}
