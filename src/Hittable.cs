/*
 * Returns the impact-effect prefab that matches this object's material, taken from the
 * EffectManager singleton, which must already exist when hitEffect is called.
 */
using UnityEngine;

public class Hittable : MonoBehaviour
{
	public HittableType hitMaterial;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public GameObject hitEffect()
	{
		switch (hitMaterial) {
		case HittableType.Concrete:
			return EffectManager.instance.hitConcrete;
		case HittableType.Dirt:
			return EffectManager.instance.hitDirt;
		case HittableType.Metal:
			return EffectManager.instance.hitMetal;
		case HittableType.Sand:
			return EffectManager.instance.hitSand;
		case HittableType.Softbody:
			return EffectManager.instance.hitSoftbody;
		case HittableType.Wood:
			return EffectManager.instance.hitWood;
		// Any material without its own case falls back to the soft-body effect.
		default:
			return EffectManager.instance.hitSoftbody;
		}
		
	}
}
