/*
 * Tracks player rank, experience and score, and exposes a static instance. AddXP adds to both
 * experience and score, ranks up at the threshold, refreshes the UI and saves. Rank and experience
 * persist, while only the best score is stored.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankManager : MonoBehaviour {
	public static RankManager instance;
	
	public AnimationCurve expCurve;
	public int maxLevel = 10;
	public float xpCurveMultiplier = 5000;
	
	public string[] rankNames;
	
	public int playerRank;
	
	private int playerXp;
	private int score;
	
	private int maxScore;
	
	public Text rankText;
	public Text rankNumber;
	public Slider rankSlider;
	public Text scoreText;
	
	void Awake() {
		instance = this;
	}
	
	void Start () {
		Load();
		UpdateRankUI();
		UpdateXpUI();
		SetScore(0);
	}
	
	void Update () {
		
	}
	
	private void SetScore(int n) {
		score = n;
		scoreText.text = "score: " + score.ToString();
		if(score > maxScore) {
			maxScore = score;
			PlayerPrefs.SetInt("maxScore", maxScore);
		}
	}
	
	public void AddXP(int amount) {
		playerXp += amount;
		// At most one rank is gained per call, and the leftover experience carries over.
		if(playerXp >= XpToNextLevel())
			RankUp();
		UpdateXpUI();
		SetScore(score+amount);
		Save();
	}
	
	private void RankUp() {
		// At maxLevel experience keeps accumulating and the slider stays full.
		if(playerRank == maxLevel)
			return;
		
		playerXp -= XpToNextLevel();
		playerRank++;
		UpdateRankUI();
	}
	
	public void Save() {
		PlayerPrefs.SetInt("playerRank", playerRank);
		PlayerPrefs.SetInt("playerXp", playerXp);
	}
	
	public void Load() {
		playerRank = PlayerPrefs.GetInt("playerRank", 0);
		playerXp = PlayerPrefs.GetInt("playerXp", 0);
		maxScore = PlayerPrefs.GetInt("maxScore", 0);
	}
	
	private void UpdateRankUI() {
		if(rankText != null)
			rankText.text = rankNames[playerRank];
		rankNumber.text = playerRank.ToString();
	}
	
	private void UpdateXpUI() {
		rankSlider.value = XpPercent;
	}
	
	private int XpToNextLevel() {
		// Samples the curve at rank/maxLevel. For rank 2 of 10 it samples 0.2, and a curve value
		// of 0.3 there gives 1500. The floor of 1 keeps XpPercent from dividing by zero.
		int result = Mathf.RoundToInt(expCurve.Evaluate((float) playerRank/maxLevel)*xpCurveMultiplier);
		return Mathf.Max(result, 1);
	}
	
	private float XpPercent { get { return Mathf.Clamp01((float) playerXp/XpToNextLevel()); } }
	
	private int PlayerRank { get { return playerRank; } }
	
	public bool LevelUnlocked(int l) {
		// Level 0 is unlocked from the start.
		return playerRank >= l;
	}
}
