/*
 * Runs a start countdown: plays one clip, swaps the renderer's texture to tex2, tex3 and go at
 * one-second steps, and at four seconds enables every black and white unit, sets stuck on each
 * player and removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class threetwoone : MonoBehaviour {
    public Texture tex2;
    public Texture tex3;
    public Texture go;
    public AudioClip sound321;
	// Use this for initialization
	void Start () {
        AudioSource.PlayClipAtPoint(sound321, transform.position);
        StartCoroutine(countdown());
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
    IEnumerator countdown() {
        yield return new WaitForSeconds(1);
        renderer.material.mainTexture = tex2;
        yield return new WaitForSeconds(1);
        renderer.material.mainTexture = tex3;
        yield return new WaitForSeconds(1);
        renderer.material.mainTexture = go;
        yield return new WaitForSeconds(1);
        GameObject[] temp = GameObject.FindGameObjectsWithTag("black");
        for(int i=0; i<temp.Length; i++){
            blackScript tempB = (blackScript)temp[i].GetComponent("blackScript");
            tempB.canMove = true;
        }
        // Destroy is deferred to the end of the frame, so the loops below still run in this
        // coroutine step.
        Destroy(this.gameObject);
        GameObject[] temp2 = GameObject.FindGameObjectsWithTag("player");
        for (int i = 0; i < temp2.Length; i++) {
            playerScript tempBy = (playerScript)temp2[i].GetComponent("playerScript");
            tempBy.stuck = true;
        }
        GameObject[] temp3 = GameObject.FindGameObjectsWithTag("white");
        for (int i = 0; i < temp3.Length; i++) {
            whites tempBy = (whites)temp3[i].GetComponent("whites");
            tempBy.canMove = true;
        }
    }
}
