/*
 * Moves an uninfected unit and handles its contacts. While canMove is set and blacks exist, Update
 * turns it to face away from the nearest "black"-tagged object and steps it toward the carrot
 * object; while backup is set it moves along collissionDir instead; either way its position is
 * then clamped into a fixed rectangle. Touching a "black"-tagged collider replaces it with a black
 * prefab, and touching playerSystem or whiteSystem stops it until the reseter coroutine restores
 * movement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class whites : MonoBehaviour {
    public GameObject black;
	public GameObject carrot;
	public float speed;
    public AudioClip soundHitWall;
    public bool canMove;
    private bool backup = false;
    /// <summary>
    /// Forward axis of the last trigger that set backup; the unit retreats along it.
    /// </summary>
    private Vector3 collissionDir;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        //check for enemies
        GameObject[] temp = GameObject.FindGameObjectsWithTag("black");
        if (canMove==true) { 
            if (temp.Length > 0) {
                //move towards closest one to it
                int i = 0;
                // Only blacks within 100 units on the xz plane can be picked; if none is, index 0
                // is used.
                float distance = 100;
                int closest = 0;
                for (i = 0; i < temp.Length; i++) {
                    float calc = Mathf.Sqrt(Mathf.Pow((temp[i].transform.position.x-transform.position.x), 2) + Mathf.Pow((temp[i].transform.position.z-transform.position.z), 2));
                    if (calc < distance) {
                        distance = calc;
                        closest = i;
                    }
                }
                transform.LookAt(temp[closest].transform.position);
                // Turning 180 degrees after LookAt leaves the unit facing directly away from the
                // nearest black.
                transform.Rotate(0f, 180f, 0f, Space.Self);
                GameObject[] temp2 = GameObject.FindGameObjectsWithTag("white");
                i = 0;
                distance = 100;
                closest = 0;
                for (i = 0; i < temp2.Length; i++) {
                    float calc = Mathf.Sqrt(Mathf.Pow((temp2[i].transform.position.x - transform.position.x), 2) + Mathf.Pow((temp2[i].transform.position.z - transform.position.z), 2));
                    if (calc < distance) {
                        distance = calc;
                        closest = i;
                    }
                }
                int forward = 0;
                int side = 0;
                if (Mathf.Abs(temp2[closest].transform.position.x - transform.position.x) > Mathf.Abs(temp2[closest].transform.position.z - transform.position.z)) {
                    forward++;
                } else {
                    side++;
                }

                Vector3 temp3 = new Vector3(this.transform.position.x - carrot.transform.position.x, 0, this.transform.position.z - carrot.transform.position.z);
                // Same step as the black units, toward the carrot: an offset of 0.3, speed 2 and
                // deltaTime 0.01 give 0.3/30*2*1 = 0.02 units.
                transform.position = this.transform.position - (temp3 / 30 * speed) * (Time.deltaTime * 100);

            }
        } else if (backup == true) {
            // collissionDir is a direction, so it faces the point one step along it.
            transform.LookAt(transform.position + collissionDir);
            // A trigger's forward axis has unit length, so the retreat step is speed/30 *
            // deltaTime*100 units.
            transform.position = this.transform.position + (collissionDir / 30 * speed) * (Time.deltaTime * 100);
        }
        // X beyond ±5.1 snaps to ±5; z is clamped exactly to ±3.8.
        if (transform.position.x > 5.1) {
            transform.position = new Vector3(5f, transform.position.y, transform.position.z);
        } else if (transform.position.x < -5.1) {
            transform.position = new Vector3(-5f, transform.position.y, transform.position.z);
        }
        if (transform.position.z > 3.8) {
            transform.position = new Vector3(transform.position.x, transform.position.y, 3.8f);
        } else if (transform.position.z < -3.8) {
            transform.position = new Vector3(transform.position.x, transform.position.y, -3.8f);
        }
	}
	void OnTriggerEnter(Collider c){
        if(c.tag=="black"){
            // Spawns the black prefab at this exact position and rotation before destroying
            // itself, so the unit turns infected in place.
            Instantiate(black, transform.position, transform.rotation);
            Destroy(this.gameObject);
        }else if(c.name=="wall"){
            Vector3 temp = new Vector3(this.transform.position.x - carrot.transform.position.x, 0, this.transform.position.z - carrot.transform.position.z);
            // Dividing by 10 instead of 30 pushes the unit away from the carrot three times as far
            // as one normal step.
            transform.position = this.transform.position + (temp / 10 * speed) * (Time.deltaTime * 100);
        } else if(c.name=="whiteSystem"){
            GameObject[] temp = GameObject.FindGameObjectsWithTag("black");
            // Movement stops on any whiteSystem contact, even with no blacks left; OnTriggerExit
            // restarts it after 0.2 s.
            canMove = false;
            if (temp.Length > 0) {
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
                float A = Mathf.Sqrt(Mathf.Pow((temp[closest].transform.position.x - c.transform.position.x), 2) + Mathf.Pow((temp[closest].transform.position.z - c.transform.position.z), 2));
                // Only a white closer to the nearest black than the touched trigger is retreats,
                // along that trigger's forward axis; otherwise it waits.
                if(tempcalc < A){
                    backup = true;
                    collissionDir = c.transform.forward;
                    
                }

            }
        } else if (c.name == "playerSystem") {
            // Player contact forces a retreat along the player's forward axis and schedules a
            // resume after 0.2 s.
            canMove = false;
            backup = true;
            collissionDir = c.transform.forward;
            AudioSource.PlayClipAtPoint(soundHitWall, transform.position);
            StartCoroutine(reseter(.2f));

        }
    }
    void OnTriggerExit(Collider c) {
        if (c.name == "whiteSystem") {
            StartCoroutine(reseter(.2f));
            
        }
    }
    /// <summary>
    /// Sets canMove true whatever its prior value, so each pending call re-enables the unit when
    /// its wait ends.
    /// </summary>
    IEnumerator reseter(float time) {
        yield return new WaitForSeconds(time);
        canMove = true;
        backup = false;
    }
    IEnumerator nextLevel(string levelName) {
        yield return new WaitForSeconds(3);
    }
}
