using UnityEngine;

public class Controller : MonoBehaviour {
	public enum InputMode { Touch, OT7 }
	public InputMode inputMode;
	
	private Vector2 camAxis;
	private bool shooting;
	
	void Update () {
		// x turns the view sideways (yaw), y up and down (pitch).
		transform.Rotate(new Vector3(-camAxis.y, camAxis.x, 0));
	}
	
	public void SetCamAxis(Vector2 axis) {
		camAxis = axis;
	}
	
	public bool isShooting() {
		return shooting;
	}
	
	public void SetShooting(bool b) {
		shooting = b;
	}
}
