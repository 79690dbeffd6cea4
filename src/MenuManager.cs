/*
 * Switches between named menu panels while gliding the main camera to each menu's viewpoint. Start
 * builds name lookups from the Inspector list. SwitchToMenu hides the current panel at once and
 * starts a coroutine that moves the camera and shows the new panel only when the camera arrives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuManager : MonoBehaviour {
	public NamedMenu[] namedMenu;
	public AnimationCurve smoothDamp;
	public float transitionTime = 1;
	
	private Camera cam;
	private GameObject currentMenu;
	private Transform currentTransform;
	
	private Dictionary<string, GameObject> menuRect = new Dictionary<string, GameObject>();
	private Dictionary<string, Transform> camTransf = new Dictionary<string, Transform>();
	
	void Start () {
		cam = Camera.main;
		// Add throws on a repeated name, and a list without "main" makes the lookups below throw.
		foreach(NamedMenu menu in namedMenu) {
			menuRect.Add(menu.name, menu.menuRect);
			camTransf.Add(menu.name, menu.camTransf);
		}
		
		currentMenu = menuRect["main"];
		currentTransform = camTransf["main"];
	}
	
	void Update () {
		
	}
	
	public void SwitchToMenu(string menu) {
		// An unknown name throws here, before the current panel is hidden.
		Transform newTransform = camTransf[menu];
		
		if(currentMenu != null)
			currentMenu.SetActive(false);
		
		currentMenu = menuRect[menu];
		
		// A call made during a transition stops it, and the camera glides on from where it is.
		StopAllCoroutines();
		StartCoroutine(CamTransition(newTransform));
	}
	
	IEnumerator CamTransition(Transform newTransform) {
		Vector3 startPosition = cam.transform.position;
		Quaternion startRotation = cam.transform.rotation;
		float time = 0;
		while(time < transitionTime) {
			// Time is scaled to the 0–1 range and shaped by the curve. A transitionTime of zero or
			// less skips the loop and snaps at once.
			float percent = smoothDamp.Evaluate(time/transitionTime);
			
			cam.transform.position = Vector3.Slerp(startPosition, newTransform.position, percent);
			cam.transform.rotation = Quaternion.Slerp(startRotation, newTransform.rotation, percent);
			
			time += Time.deltaTime;
			yield return null;
		}
		
		currentTransform = newTransform;
		// The last frame usually stops short of the end, so the camera is snapped to the exact
		// target pose.
		cam.transform.position = currentTransform.position;
		cam.transform.rotation = currentTransform.rotation;
		
		currentMenu.SetActive(true);
	}
	
	IEnumerator FadeMenu() {
		yield return null;
	}
	
	[System.Serializable]
	public struct NamedMenu {
		public string name;
		public GameObject menuRect;
		public Transform camTransf;
	}
}
