/*
 * Moves an infected unit and handles what it touches. Update turns it toward the nearest
 * "white"-tagged object and steps it toward the carrot object, or steps it away from the carrot
 * while backup is set, then clamps its position into a fixed rectangle. Chasing needs both
 * canMove, set from outside or by Start, and the private canMove2, which trigger contacts clear
 * and restore. Touching playerSystem destroys the unit and leaves a death prefab; touching
 * whiteSystem pauses it briefly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class blackScript : MonoBehaviour {

    public GameObject carrot;
    public float speed;
    public AudioClip soundKillInfected;
    public AudioClip soundOhhLose;
    public bool canMove;
    private bool canMove2 = true;
    private bool backup = false;
    public GameObject finisher;
    public GameObject restart;
    public GameObject death;

	// Use this for initialization
	void Start () {
        // When no "start"-tagged object is present, every "black"-tagged unit, this one included,
        // gets canMove at once; otherwise canMove stays as set elsewhere.
        GameObject[] temp = GameObject.FindGameObjectsWithTag("black");
        GameObject[] startObj = GameObject.FindGameObjectsWithTag("start");
        if (temp.Length > 0 && startObj.Length == 0) {
            for (int i = 0; i < temp.Length; i++) {
                blackScript blackTemp = (blackScript)temp[i].GetComponent("blackScript");
                if(!blackTemp.canMove)
                    blackTemp.canMove = true;
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
        GameObject[] temp = GameObject.FindGameObjectsWithTag("white");
        if (canMove && canMove2) {
            if (temp.Length > 0) {
                //move towards closest one to it
                int i = 0;
                // Starting at 100 means only whites nearer than 100 units on the xz plane can be
                // picked; if none is, index 0 is used.
                float distance = 100;
                int closest = 0;
                for (i = 0; i < temp.Length; i++) {
                    float calc = Mathf.Sqrt(Mathf.Pow((temp[i].transform.position.x - transform.position.x), 2) + Mathf.Pow((temp[i].transform.position.z - transform.position.z), 2));
                    if (calc < distance) {
                        distance = calc;
                        closest = i;
                    }
                }
                transform.LookAt(temp[closest].transform.position);
                Vector3 temp2 = new Vector3(this.transform.position.x - carrot.transform.position.x, 0, this.transform.position.z - carrot.transform.position.z);
                // Subtracting the offset moves the unit toward the carrot, and the deltaTime*100
                // factor ties the step to elapsed time: an offset of 0.3, speed 1 and deltaTime
                // 0.02 give 0.3/30*1*2 = 0.02 units.
                transform.position = this.transform.position - (temp2 / 30 * speed) * (Time.deltaTime * 100);
            }
        } else if (backup==true){
            Vector3 temp2 = new Vector3(this.transform.position.x - carrot.transform.position.x, 0, this.transform.position.z - carrot.transform.position.z);
            transform.position = this.transform.position + (temp2 / 30 * speed) * (Time.deltaTime * 100);
        }
        // X beyond ±5.1 snaps back to ±5, while z is clamped exactly to ±3.8.
        if (transform.position.x > 5.1){
            transform.position = new Vector3(5f, transform.position.y, transform.position.z);
        }
        else if (transform.position.x < -5.1){
            transform.position = new Vector3(-5f, transform.position.y, transform.position.z);
        }
        if (transform.position.z > 3.8){
            transform.position = new Vector3(transform.position.x, transform.position.y, 3.8f);
        }
        else if (transform.position.z < -3.8){
            transform.position = new Vector3(transform.position.x, transform.position.y, -3.8f);
        }
	}
    void OnTriggerEnter(Collider col) {
        if (col.name == "blackSystem") {
            GameObject[] temp = GameObject.FindGameObjectsWithTag("white");
            if (temp.Length > 0) {
                // Chasing stops on any blackSystem contact while whites exist; OnTriggerExit
                // restores it.
                canMove2 = false;
                //backup
                int i = 0;
                float distance = 100;
                int closest = 0;
                for (i = 0; i < temp.Length; i++) {
                    float calc = Mathf.Sqrt(Mathf.Pow((temp[i].transform.position.x - transform.position.x), 2) + Mathf.Pow((temp[i].transform.position.z - transform.position.z), 2));
                    if (calc < distance) {
                        distance = calc;
                        closest = i;
                    }
                }
                float tempcalc = Mathf.Sqrt(Mathf.Pow((temp[closest].transform.position.x - transform.position.x), 2) + Mathf.Pow((temp[closest].transform.position.z - transform.position.z), 2));
                //check if something is closer
                float A = Mathf.Sqrt(Mathf.Pow((temp[closest].transform.position.x - col.transform.position.x), 2) + Mathf.Pow((temp[closest].transform.position.z - col.transform.position.z), 2));
                // Backs up only if the nearest white is closer to this unit than to the touched
                // trigger; otherwise the unit just halts until the exit.
                if (tempcalc < A) {
                    backup = true;
                }

            }
        }
        else if (col.name == "whiteSystem") {
            StartCoroutine(tempPause());
            // A count of exactly one at contact time plays the lose sound and spawns the restart
            // prefab.
            if(GameObject.FindGameObjectsWithTag("white").Length==1) {
                AudioSource.PlayClipAtPoint(soundOhhLose, transform.position);
                Instantiate(restart);
            }
        }else if(col.name=="playerSystem"){
            AudioSource.PlayClipAtPoint(soundKillInfected, transform.position, .7f);
            GameObject.Find("bortolo_v1").animation.Play("attack");
            // Destroy takes effect at the end of the frame, so the transform is still readable for
            // placing the death prefab at height .07.
            Destroy(this.gameObject);
            Instantiate(death, new Vector3(this.gameObject.transform.position.x, .07f, this.transform.position.z), this.transform.rotation);
        }
    }
    /// <summary>
    /// Forces a 0.1 s retreat, then re-enables chasing and clears backup.
    /// </summary>
    IEnumerator tempPause() {
        canMove2 = false;
        backup = true;
        yield return new WaitForSeconds(.1f);
        
        canMove2 = true;
        backup = false;
        
        
    }
    void OnTriggerExit(Collider col) {
        if (col.name == "blackSystem") {
            canMove2 = true;
            backup = false;
        }
    }
}
