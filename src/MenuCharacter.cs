/*
 * Shows and persists a customizable menu character. UpdateModel takes meshes and materials from
 * the per-faction table, applies them to four renderers and saves the choice to PlayerPrefs. Every
 * setter changes one field and then calls UpdateModel, so each change is stored at once. Start
 * loads the saved look before the first update, and the hold-style methods only drive the
 * Animator.
 */
using UnityEngine;

public class MenuCharacter : MonoBehaviour {
	public Faction faction;
	public Headgear headgear;
	public Mimetic mimetic;
	public bool backpack;
	public bool pockets;
	
	/// <summary>
	/// Indexed by the Faction value cast to int, so it needs an entry for every faction value that
	/// can be set or loaded.
	/// </summary>
	public FactionModel[] factionsModels;
	public SkinnedMeshRenderer bodyRenderer;
	public SkinnedMeshRenderer headRenderer;
	public SkinnedMeshRenderer backpackRenderer;
	public SkinnedMeshRenderer pocketsRenderer;
	
	public Animator animator;
	
	private int savedStyle;
	
	void Start () {
		Load();
		UpdateModel();
	}
	
	void Update () {
		// U reapplies the current field values, and R picks a random look.
		if(Input.GetKeyDown(KeyCode.U))
			UpdateModel();
		if(Input.GetKeyDown(KeyCode.R))
			RandomCharacter();
	}
	
	[ContextMenu("Update Model")]
	void UpdateModel() {
		bodyRenderer.sharedMesh = factionsModels[(int) faction].bodyMesh;
		headRenderer.sharedMesh = factionsModels[(int) faction].headMesh(headgear);
		backpackRenderer.sharedMesh = factionsModels[(int) faction].backpackMesh;
		pocketsRenderer.sharedMesh = factionsModels[(int) faction].pocketsMesh;
		
		// All four renderers get the same faction material.
		bodyRenderer.sharedMaterial = factionsModels[(int) faction].mimetic(mimetic);
		headRenderer.sharedMaterial = factionsModels[(int) faction].mimetic(mimetic);
		backpackRenderer.sharedMaterial = factionsModels[(int) faction].mimetic(mimetic);
		pocketsRenderer.sharedMaterial = factionsModels[(int) faction].mimetic(mimetic);
		
		backpackRenderer.gameObject.SetActive(backpack);
		pocketsRenderer.gameObject.SetActive(pockets);
		
		Save();
	}
	
	private void SetFaction(Faction f) {
		faction = f;
		UpdateModel();
	}
	private void SetHeadgear(Headgear h) {
		headgear = h;
		UpdateModel();
	}
	private void SetMimetic(Mimetic m) {
		mimetic = m;
		UpdateModel();
	}
	
	public void SetFaction(int f) { SetFaction((Faction) f); }
	
	/// <summary>
	/// Pressing again while a helmet is on removes it, and SetHat works the same way for hats.
	/// </summary>
	public void SetHelmet() {
		if(headgear == Headgear.Helmet)
			SetHeadgear(Headgear.None);
		else
			SetHeadgear(Headgear.Helmet);
	}
	
	public void SetHat() {
		if(headgear == Headgear.Hat)
			SetHeadgear(Headgear.None);
		else
			SetHeadgear(Headgear.Hat);
	}
	
	public void SetMimetic(int m) { SetMimetic((Mimetic) m); }
	
	public void SetBackpack() {
		backpack = !backpack;
		UpdateModel();
	}
	public void SetPockets() {
		pockets = !pockets;
		UpdateModel();
	}
	
	private void SetAnimator(int style) {
		animator.SetInteger("HoldStyle", style);
		animator.SetTrigger("ChangeStyle");
	}
	
	public void SetHoldStyle(int style) {
		SetAnimator(style);
		// savedStyle is not written to PlayerPrefs and starts at 0 on each run.
		savedStyle = style;
	}
	
	public void EnterPoseForCharacter() {
		// Changes only the Animator and leaves savedStyle alone, so ExitPoseForCharacter can
		// return to the last style given to SetHoldStyle.
		SetAnimator(4);
	}
	
	public void ExitPoseForCharacter() {
		SetAnimator(savedStyle);
	}

	private void RandomCharacter() {
		// Each setter calls UpdateModel, so one randomization applies and saves the model up to
		// five times. Backpack and pockets are flipped rather than set, each with even odds.
		SetFaction((Faction) Random.Range(0, 5));
		SetHeadgear((Headgear) Random.Range(0, 3));
		SetMimetic((Mimetic) Random.Range(0, 2));
		if(Random.value < 0.5f)
			SetBackpack();
		if(Random.value < 0.5f)
			SetPockets();
	}
	
	private void Save() {
		PlayerPrefs.SetInt("faction", (int) faction);
		PlayerPrefs.SetInt("headgear", (int) headgear);
		PlayerPrefs.SetInt("mimetic", (int) mimetic);
		PlayerPrefs.SetInt("backpack", (backpack ? 1 : 0));
		PlayerPrefs.SetInt("pockets", (pockets ? 1 : 0));
	}
	
	private void Load() {
		// Missing keys read as 0, and stored ints are cast back to enums without a check.
		faction  = (Faction) PlayerPrefs.GetInt("faction" , 0);
		headgear = (Headgear) PlayerPrefs.GetInt("headgear" , 0);
		mimetic  = (Mimetic) PlayerPrefs.GetInt("mimetic" , 0);
		backpack = (PlayerPrefs.GetInt("backpack" , 0) != 0);
		pockets  = (PlayerPrefs.GetInt("pockets" , 0) != 0);
	}
	
	private bool NeedSpecialHeadBone() {
		return
			headgear == Headgear.None ||
			(faction == Faction.US && headgear == Headgear.Helmet);
	}
	
	public enum Headgear {None, Helmet, Hat};
	public enum Mimetic {A, B};

	
	[System.Serializable]
	public struct FactionModel {
		public string factionName;
		public Mesh bodyMesh;
		public Mesh noCapMesh;
		public Mesh helmetMesh;
		public Mesh hatMesh;
		public Mesh backpackMesh;
		public Mesh pocketsMesh;
		
		public Material mimeticA;
		public Material mimeticB;
		
		public Mesh headMesh(Headgear headgear) {
			switch(headgear) {
				case Headgear.None: return noCapMesh;
				case Headgear.Helmet: return helmetMesh;
				case Headgear.Hat: return hatMesh;
				// Values outside the three headgear cases give null.
				default: return null;
			}
		}
		public Material mimetic(Mimetic mim) {
			// Any value other than A selects mimeticB.
			return (mim == Mimetic.A) ? mimeticA : mimeticB;
		}
	}
	
}
