/*
 * Keeps a carried coin count and a separate savings count, and writes each change to its UI text.
 * Only the coin count is stored in PlayerPrefs. Other scripts reach the manager through the static
 * instance set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinManager : MonoBehaviour
{
    private int numCoins = 0;
    private int numSavings = 0;
    private int numGamecoins = 0;

    public GameObject coinPrefab;
    public GameObject ammoPrefab;
    public GameObject healthPrefab;


    public Text coinUI;
    public Text savingUI;

    public static CoinManager instance;

    public int startingCoins = 100;

    // Use this for initialization
    void Awake ()
    {
        // A duplicate destroys itself and leaves instance on the first manager.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
    }
    void Start ()
    {
        Load();
        // Each start adds startingCoins to the loaded amount, so 40 saved coins become 140;
        // savings always start at zero.
        SetNumCoins(numCoins + startingCoins);
        SetNumSavings(0);
    }

    // Update is called once per frame
    void Update () {
	
	}

    public void IncreaseNumCoins()
    {
        SetNumCoins(numCoins + 1);
    }
    public void SpendCoin(int n)
    {
        if (!CanAfford(n))
        {
            Debug.Log("not enough coins!");
            return;
        }

        SetNumCoins(numCoins - n);
        
    }

    void SetNumCoins(int n)
    {
        numCoins = n;
        // Unlike savingUI, coinUI has no null check, so it must be assigned in the inspector.
        coinUI.text = "" + numCoins;
    }

    void SetNumSavings(int n)
    {
        numSavings = n;
        if (savingUI != null)
        {
            savingUI.text = "" + numSavings;
        }
    }

    public void SaveCoinsInSafe()
    {
        
        

        // Moves every carried coin into savings: 30 carried and 10 saved become 0 and 40.
        SetNumSavings(numSavings + numCoins);
        SetNumCoins(0);
    }

	// Save num coins on disk
    public void Save()
    {
        PlayerPrefs.SetInt("numCoins", numCoins);
    }
    public void Load()
    {
        numCoins = PlayerPrefs.GetInt("numCoins", 0);
    }

    public bool CanAfford(int n)
    {
        return n <= numCoins;
    }
}
