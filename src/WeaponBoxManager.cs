/*
 * Keeps one weapon box in the scene at a randomly chosen spawn point, replacing it in Start and
 * whenever OnNewWave runs, and shows or hides a chest UI panel; the file also declares a damage
 * interface, two parameterless delegates and several game enums.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public delegate void Action();
public interface IDamageable
{
    void TakeHit(
        float damage,
        Vector3 hitPoint,
        Vector3 hitDirection,
        string param = ""
    );

    void TakeDamage(float damage);
}

public delegate bool Predicate();

public enum HittableType
{
    Concrete,
    Dirt,
    Metal,
    Sand,
    Softbody,
    Wood
}

public enum Faction
{
    GB,
    US,
    RUS,
    JAP,
    DE
}

public enum AmmoType
{
    A_pistol,
    B_shotgun,
    C_assault,
    D_sniper,
    E_explosive
}

public class WeaponBoxManager : MonoBehaviour
{
    public Transform[] boxLocations;

    public WeaponBox boxPrefab;

    private WeaponBox currentBox;

    /// <summary>
    /// Assigned in Start, so it stays null for anything that reads it before this component starts.
    /// </summary>
    public static WeaponBoxManager instance;

    public RectTransform chestUI;

    void Start()
    {
        instance = this;
        PlaceNextBox();
    }

    void Update()
    {

    }

    public void PlaceNextBox()
    {
        // Destroying the old box first means only one box placed by this manager exists at a time.
        if (currentBox != null)
        {
            Destroy(currentBox.gameObject);
        }

        // The integer overload of Random.Range excludes its upper bound, so any index from 0 to
        // Length-1 can come up, including the previous spot; an empty array throws here.
        Transform chosenPlace = boxLocations[UnityEngine.Random.Range(0, boxLocations.Length)];
        currentBox = Instantiate(boxPrefab, chosenPlace.position, chosenPlace.rotation);
    }

    void OnNewWave(int waveNumber)
    {
        PlaceNextBox();
    }

    public void ShowChestUI(bool b)
    {
        chestUI.gameObject.SetActive(b);
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;

        foreach (Transform loc in boxLocations)
        {
            // Draws a one-unit wire cube at each spawn point.
            Gizmos.DrawWireCube(loc.position, Vector3.one);
        }
    }
}
