using UnityEngine;

public class EffectManager : MonoBehaviour 
{
	#region Effects prefabs
	public static EffectManager instance;
	public GameObject hitConcrete;
	public GameObject hitDirt;
	public GameObject hitMetal;
	public GameObject hitSand;
	public GameObject hitSoftbody;
	public GameObject hitWood;
	public GameObject hitBlood;

	public GameObject trail;

    public GameObject bloodMeat;
	#endregion

	// Unity callbacks
	void Awake()
	{
		// The same duplicate pattern as CoinManager: the newest instance replaces the static
		// reference.
		if (instance != null)
			Destroy (gameObject);

		instance = this;
	}

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
