/*
 * Moves this object smoothly between a weapon-inspection pose and an in-hand pose and is exposed
 * as a static instance. Each change stops any running move, detaches the object and interpolates
 * from its current world pose along the curve. It then snaps the object to the target and parents
 * it there.
 */
using UnityEngine;
using System.Collections;

public class MenuTransition : MonoBehaviour {
	public static MenuTransition instance;
	private Transform currentTransform;
	
	public AnimationCurve smoothDamp;
	public float transitionTime = 1;
	
	public Transform weaponInspection;
	public Transform weaponInhand;
	
	private bool inTransition;
	
	void Start () {
		instance = this;
	}
	
	void Update () {
		
	}
	
	[ContextMenu("Inspection")]
	public void ChangeToWeaponInspection() {
		StopAllCoroutines();
		StartCoroutine(Transition(weaponInspection));
	}
	
	[ContextMenu("Hand")]
	public void ChangeToWeaponInhand() {
		StopAllCoroutines();
		StartCoroutine(Transition(weaponInhand));
	}
	
	IEnumerator Transition(Transform newTransform) {
		inTransition = true;
		// Detaching keeps a parent from moving the object while it is interpolated in world space.
		transform.parent = null;
		// The pose at the start is kept, so the curve runs from a fixed start.
		currentTransform = transform;
		Vector3 startPosition = currentTransform.position;
		Quaternion startRotation = currentTransform.rotation;
		
		float time = 0;
		while(time < transitionTime) {
			float percent = smoothDamp.Evaluate(time/transitionTime);
			
			transform.position = Vector3.Slerp(startPosition, newTransform.position, percent);
			transform.rotation = Quaternion.Slerp(startRotation, newTransform.rotation, percent);
			
			time += Time.deltaTime;
			yield return null;
		}
		
		currentTransform = newTransform;
		transform.position = newTransform.position;
		transform.rotation = newTransform.rotation;
		// Parenting makes the object follow the target after it arrives.
		transform.parent = newTransform;
		
		inTransition = false;
	}
}
