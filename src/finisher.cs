/*
 * Advances through the game's scenes. When this component starts in a numbered level it loads the
 * next scene: levels 0 to 6 move on after a three-second wait through the nextLevel coroutine,
 * while levels 7 to 9 switch at once, level9 leading to winScreen. Each frame, key presses on the
 * splash, instructions, level0 and win scenes also change scenes; other scene names are left
 * alone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class finisher : MonoBehaviour {

	// Use this for initialization
	void Start () {
        switch(Application.loadedLevelName){
            case "level0":
                print("Yay you won");
                StartCoroutine(nextLevel(1));
                break;
            case "level1":
                print("Yay you won");
                StartCoroutine(nextLevel(2));
                break;
            case "level2":
                print("Yay you won");
                StartCoroutine(nextLevel(3));
                break;
            case "level3":
                print("Yay you won");
                StartCoroutine(nextLevel(4));
                break;
            case "level4":
                print("Yay you won");
                StartCoroutine(nextLevel(5));
                break;
            case "level5":
                print("Yay you won");
                StartCoroutine(nextLevel(6));
                break;
            case "level6":
                print("Yay you won");
                StartCoroutine(nextLevel(7));
                break;
            case "level7":
                print("Yay you won");
                Application.LoadLevel("level8");
                break;
            case "level8":
                print("Yay you won");
                Application.LoadLevel("level9");
                break;
            case "level9":
                print("Yay you won");
                Application.LoadLevel("winScreen");
                break;
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (Application.loadedLevelName == "splashScreen") {
            // anyKeyDown is true only in the frame a key goes down, so a key still held when
            // instructions loads does not skip it too.
            if (Input.anyKeyDown) {
                Application.LoadLevel("instructions");
            }
        }else if (Application.loadedLevelName == "instructions") {
            if (Input.anyKeyDown) {
                Application.LoadLevel("level0");
            }
        }else if (Application.loadedLevelName == "level0") {
            // In level0, Return loads level1 without the win wait; GetKey also reports a key that
            // is held down.
            if (Input.GetKey(KeyCode.Return)) {
                Application.LoadLevel("level1");
            }
        }else if (Application.loadedLevelName == "winScreen") {
            if (Input.GetKey(KeyCode.Return)) {
                Application.LoadLevel("splashScreen");
            }
        }
	}
    IEnumerator nextLevel(int num) {
        yield return new WaitForSeconds(3);
        // Builds the scene name from the number, e.g. 3 gives "level3".
        Application.LoadLevel("level" + num);
    }
}
