/*
 * Each frame, moves the object toward or away from the carrot on the horizontal plane while stuck
 * is true, turns it on left/right keys, and keeps its x and z inside fixed bounds. Entering a
 * trigger named wall or whiteSystem pushes it away from the carrot, and whiteSystem also turns off
 * forward/backward movement for half a second. When no objects tagged black remain, a sound plays
 * and finisher is spawned once.
 */
using UnityEngine;
using System.Collections;

public class playerScript : MonoBehaviour {

	public GameObject carrot;

	public float speed;

	public bool stuck;

	public GameObject finisher;

	public AudioClip soundBeatLevel;


	bool check = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		//AD for right/left

		//arrows too

		//w/s = forward / backward

		//arrows too




		if(stuck){


		if (Input.GetKey("w") || (Input.GetKey(KeyCode.UpArrow))) {

			// Points from the carrot to the player with y ignored, so subtracting it moves toward
			// the carrot; the step grows with distance, e.g. distance 3, speed 1, deltaTime 0.02
			// gives 3/30*1*2 = 0.2 units.
			Vector3 direction = new Vector3(transform.position.x - carrot.transform.position.x,0, transform.position.z - carrot.transform.position.z);


			transform.position -= direction/30 * speed * (Time.deltaTime*100);

		}

		else if(Input.GetKey("s") || (Input.GetKey(KeyCode.DownArrow)))
				{
		

		Vector3 direction = new Vector3(transform.position.x - carrot.transform.position.x,0, transform.position.z - carrot.transform.position.z);
		

		transform.position += direction/30 * speed * (Time.deltaTime*100);
				
		}


		}//stuck end


		if (Input.GetKey(KeyCode.A) || (Input.GetKey(KeyCode.LeftArrow))) {
			
			Vector3 direction = new Vector3(0, -4, 0);
			
			
			// Turns 4 degrees per 0.01 s of frame time, about 400 degrees per second.
			transform.Rotate(direction * (Time.deltaTime*100));
			
		}
		
		else	if(Input.GetKey(KeyCode.D) || (Input.GetKey(KeyCode.RightArrow)))
				{
					
			
			Vector3 direction = new Vector3(0, 4, 0);
			
			
			transform.Rotate(direction * (Time.deltaTime*100));
			
				}

	




		//border check

		if(transform.position.x > 5.1f){


			// Past 5.1 the x value snaps back to 5, while z below is held exactly at 3.8.
			transform.position = new Vector3(5, transform.position.y, transform.position.z);


		}
		else if (transform.position.x < -5.1f) {
			
			transform.position = new Vector3(-5, transform.position.y, transform.position.z);		
			
		}

		if(transform.position.z > 3.8f){
			
			
			transform.position = new Vector3(transform.position.x, transform.position.y, 3.8f);
			
			
		}
		else if (transform.position.z < -3.8f) {
			
			transform.position = new Vector3(transform.position.x, transform.position.y, -3.8f);		
			
		}


		if((GameObject.FindGameObjectsWithTag("black").Length < 1) && check){
					
				// Cleared first so the clip and finisher happen only on the first frame with no
				// black objects.
				check = false;

			AudioSource.PlayClipAtPoint(soundBeatLevel, transform.position);

			Instantiate(finisher);

				}




	}


	void OnTriggerEnter(Collider c)
	{
		if (c.name == "wall" || c.name == "whiteSystem")
		{
			
			Vector3 direction = new Vector3(transform.position.x - carrot.transform.position.x,0, transform.position.z - carrot.transform.position.z);
		
			
			// Divides by 10 rather than 30, so one push is three times a normal step at the same
			// distance.
			transform.position += direction/10 * speed * (Time.deltaTime*100);

		}

		if (c.name == "whiteSystem")
		{
			StartCoroutine(pauser());			
			
		}


	}


	IEnumerator pauser(){

		stuck= false;

		yield return new WaitForSeconds(.5f);
				
				// Runs after the wait whatever stuck held before, so movement is always turned
				// back on.
				stuck= true;
		}
}
