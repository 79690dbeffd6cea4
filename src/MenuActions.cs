/*
 * Loads the Game_MainMap scene when Play is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuActions : MonoBehaviour {
	void Start () {
	
	}
	
	void Update () {
	
	}

	public void Play() {
		SceneManager.LoadScene("Game_MainMap");
	}
}
