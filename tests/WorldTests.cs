using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class WorldTests : Scene
{
	MapGenerator map;

	void LoadGame()
	{
		SceneManager.LoadScene(Scenes.Game);
		Scenes.zombie.gameObject.SetActive(false);
		Scenes.oldZombie.gameObject.SetActive(false);
		map = Object.FindObjectOfType<MapGenerator>();
	}

	int Spawned(string piece)
	{
		int n = 0;
		foreach(Transform t in Object.FindObjectsOfType<Transform>())
			if(t.name == piece + "(Clone)")
				n++;
		return n;
	}

	static string Code(bool[,] map, int x, int y)
	{
		string s = "";
		for(int i = 0; i < 4; i++)
			for(int j = 0; j < 4; j++)
				s += map[4 * x + i, 4 * y + j] ? "1" : "0";
		return s;
	}

	[Fact]
	public void MapSizesTheQuadSpawnsPiecesAndShowsANewMapOnG()
	{
		LoadGame();
		Host.Step();
		Assert.Equal(new Vector3(120, 120, 0), map.transform.localScale);
		Assert.Equal(new Vector3(60, 0, 60), map.transform.position);
		bool[,] bits = Get<bool[,]>(map, "bitMap");
		int pieces = 0;
		foreach(MapGenerator.NamedPiece p in map.namedPieces)
			pieces += Spawned(p.gameObject.name);
		Assert.True(pieces > 0);

		Input.Press(KeyCode.G);
		Host.Step();
		Texture2D tex = (Texture2D) map.GetComponent<Renderer>().material.mainTexture;
		bits = Get<bool[,]>(map, "bitMap");
		Assert.Equal(FilterMode.Point, tex.filterMode);
		Assert.Equal(12, tex.width);
		for(int x = 0; x < 12; x++)
			for(int y = 0; y < 12; y++)
				Assert.Equal(bits[x, y] ? Color.white : Color.black, tex.GetPixel(x, y));

		int before = Object.FindObjectsOfType<Transform>().Length;
		Input.Release(KeyCode.G);
		Input.Press(KeyCode.S);
		Host.Step();
		int expected = 0;
		for(int x = 0; x < 3; x++)
			for(int y = 0; y < 3; y++)
				foreach(MapGenerator.NamedPiece p in map.namedPieces)
					for(int q = 0; q < 4; q++)
						if(p.binCode.Rotate(q) == new bool44(Bits(Code(bits, x, y))))
							expected++;
		Assert.Equal(before + expected, Object.FindObjectsOfType<Transform>().Length);
	}

	static bool[,] Bits(string s)
	{
		bool[,] b = new bool[4, 4];
		for(int i = 0; i < 16; i++)
			b[i / 4, i % 4] = s[i] == '1';
		return b;
	}

	[Fact]
	public void EachMatchingPieceSpawnsAtItsTileWithItsRotation()
	{
		LoadGame();
		map.size = new Point2(2, 1);
		Random.InitState(1);
		Host.Step();
		bool[,] bits = Get<bool[,]>(map, "bitMap");
		Assert.True(bits[3, 1]);
		Assert.Equal("0000011001100110", Code(bits, 0, 0));
		List<Transform> ends = new List<Transform>();
		foreach(Transform t in Object.FindObjectsOfType<Transform>())
			if(t.name == "Dead End(Clone)")
				ends.Add(t);
		Assert.Equal(2, ends.Count);
		Assert.Equal(new Vector3(20, 0, 20), ends[0].position);
		Assert.Equal(Quaternion.Euler(0, -90, 0) * Vector3.forward, ends[0].forward);
		Assert.Equal(new Vector3(60, 0, 20), ends[1].position);
		Assert.Equal(Quaternion.Euler(0, 90, 0) * Vector3.forward, ends[1].forward);
		Assert.Equal(0, Spawned("Corridor"));
	}

	[Fact]
	public void HexDigitsAndBool44RotateAndCompare()
	{
		Assert.Equal(new[] { false, true, true, false }, Utils.Hex2Bin('6'));
		Assert.Equal(new[] { true, false, true, false }, Utils.Hex2Bin('A'));
		Assert.Equal(new[] { true, false, true, false }, Utils.Hex2Bin('a'));
		Assert.Equal(new[] { true, true, true, true }, Utils.Hex2Bin('F'));
		bool44 corner = new bool44("8000");
		Assert.Equal("1000 0000 0000 0000 ", corner.stringValue());
		Assert.Equal("0001 0000 0000 0000 ", new bool44("8000").Rotate(1).stringValue());
		Assert.True(new bool44("8000").Rotate(2) == new bool44("0001"));
		Assert.True(new bool44("8000").Rotate(4) == corner);
		Assert.True(new bool44("8000").Rotate(0) == corner);
		Assert.True(new bool44("8000").Rotate(1) != corner);
	}

	[Fact]
	public void BitMapIsScaledBorderedAndOneConnectedRegion()
	{
		bool[,] b = new BitMapDungeon(5, 4, 0.3f).BoolMap;
		Assert.Equal(20, b.GetLength(0));
		Assert.Equal(16, b.GetLength(1));
		int count = 0, startX = -1, startY = -1;
		for(int x = 0; x < 20; x++)
			for(int y = 0; y < 16; y++)
				if(b[x, y]) {
					Assert.True(x > 0 && y > 0 && x < 19 && y < 15);
					count++;
					startX = x;
					startY = y;
				}
		List<Point2> region = TerrainUtils.FloodFillIterative(ref b, new Point2(startX, startY), p => p, p => false);
		Assert.Equal(count, region.Count);
	}

	[Fact]
	public void LargestConnectedAreaKeepsTheBiggestRegionAndTheFirstOnATie()
	{
		bool[,] grid = {
			{ true, false, true },
			{ true, false, true },
			{ false, false, true } };
		bool[,] kept = TerrainUtils.FindLargestConnectedArea(grid);
		Assert.Same(grid, kept);
		Assert.Equal(new[,] { { false, false, true }, { false, false, true }, { false, false, true } }, kept);
		bool[,] tie = { { true, false, true } };
		Assert.Equal(new[,] { { true, false, false } }, TerrainUtils.FindLargestConnectedArea(tie));
	}

	[Fact]
	public void PickupsBobSpinAndGiveCoinAmmoOrHealthOnce()
	{
		LoadGame();
		Host.Step();
		PlayerBehaviour player = Scenes.player.GetComponent<PlayerBehaviour>();
		GameObject coin = Scenes.pickups[0];
		Frames(0.5f);
		Assert.InRange(coin.transform.position.y, 0.25f, 0.75f);
		Assert.NotEqual(Vector3.forward, coin.transform.forward);
		Assert.Equal("100", CoinManager.instance.coinUI.text);

		Scenes.player.transform.position = coin.transform.position + new Vector3(0.5f, 0, 0);
		Frames(0.5f);
		Assert.Equal("101", CoinManager.instance.coinUI.text);
		Assert.False(coin.GetComponentInChildren<Renderer>().enabled);
		Assert.Same(coin.GetComponent<Coin>().pickUpAudio, coin.GetComponent<AudioSource>().lastPlayed);
		Frames(2.4f);
		Assert.True(coin != null);
		Frames(0.2f);
		Assert.True(coin == null);

		Scenes.player.transform.position = Scenes.pickups[1].transform.position;
		Host.Step();
		Assert.Equal(40, player.weapons[0].reloadBullets);
		player.TakeDamage(60);
		Scenes.player.transform.position = Scenes.pickups[2].transform.position;
		Host.Step();
		Assert.Equal(1, player.healthPercent);
	}

	[Fact]
	public void PickupRangeIsCheckedAcrossAndUpSeparately()
	{
		LoadGame();
		Host.Step();
		Coin coin = Scenes.pickups[0].GetComponent<Coin>();
		Scenes.player.transform.position = coin.transform.position + new Vector3(0, 2.8f, 0);
		Host.Step();
		Assert.Equal("100", CoinManager.instance.coinUI.text);
		Scenes.player.transform.position = coin.transform.position + new Vector3(0.8f, 0, 0.8f);
		Host.Step();
		Assert.Equal("100", CoinManager.instance.coinUI.text);
		Scenes.player.transform.position = coin.transform.position + new Vector3(0.6f, 1.5f, 0.6f);
		Host.Step();
		Assert.Equal("101", CoinManager.instance.coinUI.text);
	}

	[Fact]
	public void TouchDragTurnsTheViewAndTheButtonShoots()
	{
		LoadGame();
		Host.Step();
		InputDrag touch = Object.FindObjectOfType<InputDrag>();
		Controller controller = Object.FindObjectOfType<Controller>();
		touch.OnPointerDown(new PointerEventData { position = new Vector2(400, 300) });
		Assert.False(controller.isShooting());
		touch.OnDrag(new PointerEventData { position = new Vector2(440, 300) });
		Assert.Equal(new Vector2(4, 0), Get<Vector2>(controller, "camAxis"));
		Host.Step();
		Assert.True(Scenes.player.transform.forward.x > 0.05f);
		Host.Step();
		Assert.Equal(Vector2.zero, Get<Vector2>(controller, "camAxis"));

		touch.OnPointerDown(new PointerEventData { position = new Vector2(1790, 200) });
		Assert.True(controller.isShooting());
		touch.OnDrag(new PointerEventData { position = new Vector2(1790, 240) });
		Assert.Equal(new Vector2(0, 2), Get<Vector2>(controller, "camAxis"));
		touch.OnPointerUp(new PointerEventData { position = new Vector2(1790, 240) });
		Assert.False(controller.isShooting());
		Assert.Equal(Vector2.zero, Get<Vector2>(controller, "camAxis"));

		controller.inputMode = Controller.InputMode.OT7;
		touch.OnPointerDown(new PointerEventData { position = new Vector2(1700, 200) });
		touch.OnDrag(new PointerEventData { position = new Vector2(1800, 200) });
		Assert.False(controller.isShooting());
		Assert.Equal(Vector2.zero, Get<Vector2>(controller, "camAxis"));
		Assert.True(new Circle2D(Vector2.zero, 2).Contains(new Vector2(0, 2)));
	}

	[Fact]
	public void ChestMovesEachWaveAndShowsItsUIWhileThePlayerIsAtIt()
	{
		LoadGame();
		Host.Step();
		WeaponBoxManager boxes = Object.FindObjectOfType<WeaponBoxManager>();
		WeaponBox box = Object.FindObjectOfType<WeaponBox>();
		Assert.Contains(boxes.boxLocations, l => l.position == box.transform.position);
		Collider player = Scenes.player.GetComponent<Collider>();
		box.gameObject.SendMessage("OnTriggerEnter", player);
		Assert.True(Scenes.chestUI.activeSelf);
		box.gameObject.SendMessage("OnTriggerExit", Scenes.zombie.bodyCollider);
		Assert.True(Scenes.chestUI.activeSelf);
		box.gameObject.SendMessage("OnTriggerExit", player);
		Assert.False(Scenes.chestUI.activeSelf);

		boxes.gameObject.SendMessage("OnNewWave", 2);
		Host.Step();
		Assert.True(box == null);
		WeaponBox next = Object.FindObjectOfType<WeaponBox>();
		Assert.Single(Object.FindObjectsOfType<WeaponBox>());
		Assert.Contains(boxes.boxLocations, l => l.position == next.transform.position);

		boxes.gameObject.SendMessage("OnDrawGizmos");
		Assert.Equal(3, Gizmos.drawn.Count);
		Assert.All(Gizmos.drawn, d => Assert.Equal(("cube", Color.green, Vector3.one), (d.shape, d.color, d.b)));
		Assert.Equal(boxes.boxLocations[2].position, Gizmos.drawn[2].a);
	}

	[Fact]
	public void HitEffectIsTheManagersPrefabForTheSurface()
	{
		LoadGame();
		EffectManager e = EffectManager.instance;
		Hittable h = new GameObject("wall").AddComponent<Hittable>();
		GameObject[] expected = { e.hitConcrete, e.hitDirt, e.hitMetal, e.hitSand, e.hitSoftbody, e.hitWood };
		for(int i = 0; i < expected.Length; i++) {
			h.hitMaterial = (HittableType) i;
			Assert.Same(expected[i], h.hitEffect());
		}
	}
}
