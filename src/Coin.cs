/*
 * Spawns as a spinning, bobbing pickup and plays a drop sound. Each frame it checks whether the
 * player stands inside a vertical cylinder around it. When the player does, it plays a pickup
 * sound, applies its effect by type (a coin, an ammo refill, healing or nothing) and removes
 * itself.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Coin : MonoBehaviour
{
    // Fluctuation
    [Header("Fluctuation")]
    public float rotationSpeed;
    public float amplitude;
    public float oscillSpeed;
    public float baseHeight;
    public float initialPhase;
    public float pickupDistance;
    public float pickupDistYAxis = 2;

    // Audio
    [Header("Audio")]
    public AudioClip dropAudio;
    public AudioClip pickUpAudio;
    AudioSource audioS;

    bool picked = false;
    public PickupType pickupType; // Assign it
    public bool pickable = true;

    GameObject player;



    void Start()
    {
        // baseHeight becomes an offset from the spawn height: spawned at y = 3 with baseHeight
        // 0.5, the coin bobs around y = 3.5.
        baseHeight += transform.position.y;
        player = GameObject.FindGameObjectWithTag("Player");
        // This cancels the elapsed time, so the sine argument starts at -π/2 times oscillSpeed;
        // with oscillSpeed 1 the coin starts at its lowest point, baseHeight - amplitude.
        initialPhase = - Time.time - 0.5f * Mathf.PI;
        audioS = GetComponent<AudioSource>();
        audioS.PlayOneShot(dropAudio);
        
    }
	
	void Update ()
    {
        Fluctuate();

        if(PlayerWithinPickupDist() && !picked && pickable)
        {
            Pickup();
        }

	}

    void Fluctuate()
    {
        transform.Rotate(Vector3.up * rotationSpeed * Time.deltaTime);

        Vector3 currentPos = transform.position;
        currentPos.y = Mathf.Sin((initialPhase + Time.time) * oscillSpeed) * amplitude + baseHeight;
        transform.position = currentPos;
    }

    void Pickup()
    {
        audioS.PlayOneShot(pickUpAudio);
        gameObject.GetComponentInChildren<Renderer>().enabled = false;
        // The delay lets the pickup sound on this object's AudioSource finish, while the hidden
        // renderer makes the coin look gone at once; picked keeps Pickup from running again
        // meanwhile.
        Destroy(gameObject, 3);
        picked = true;
        switch (pickupType)
        {
            case PickupType.Coin:
                CoinManager.instance.IncreaseNumCoins();
                break;
            case PickupType.Ammo:
                PlayerBehaviour player = FindObjectOfType<PlayerBehaviour>();
                foreach(WeaponBase w in player.weapons)
                {
                    w.reloadBullets = w.totalBullets;
                }
                break;
            case PickupType.Health:
                PlayerBehaviour play = FindObjectOfType<PlayerBehaviour>();
                play.Heal(100);
                
                break;
            case PickupType.None:
                
                break;
        }
    }






    bool PlayerWithinPickupDist()
    {
        Vector3 disp = player.transform.position - transform.position;

        float vertical = Mathf.Abs(disp.y);

        // Dropping the height turns the test into a cylinder: with pickupDistance 1.5 and offset
        // (1, 1.8, 1), 2 ≤ 2.25 horizontally and 1.8 ≤ 2 vertically, so it counts.
        disp.y = 0;


        return disp.sqrMagnitude <= Mathf.Pow(pickupDistance, 2) && vertical <= pickupDistYAxis;
    }

    public enum PickupType { Coin, Ammo, Health, None}
        
}
