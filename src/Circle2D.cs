using UnityEngine;

public class Circle2D {
	private Vector2 center;
	private float radius;
	
	public Circle2D(Vector2 center, float radius) {
		this.center = center;
		this.radius = radius;
	}
	
	/// <summary>
	/// A point on the edge counts as inside.
	/// </summary>
	public bool Contains(Vector2 p) {
		return (p - center).sqrMagnitude <= radius * radius;
	}
}
