/*
 * Builds a random maze-like boolean map from a lattice of cells joined by randomly opened links,
 * plus extra room squares. The constructor runs its steps in a fixed order, each rewriting the
 * shared boolMap: lattice, links, rooms, trimming to the largest connected region, then doubling
 * the resolution.
 */
using UnityEngine;

public class BitMapDungeon {
	private Point2 size;
	private bool[,] boolMap;
	
	public BitMapDungeon(int x, int y, float roomPercent) {
		size = new Point2(x,y);
		// Cells sit at even indexes and links at odd ones, so x=3, y=2 gives a 5 by 3 map.
		boolMap = new bool[2*x-1, 2*y-1];
		InitCells();
		FillConnectionsAtRandom(0.5f);
		AddRooms(roomPercent);
		boolMap = TerrainUtils.FindLargestConnectedArea(boolMap);
		ScaleUpAndContour();
	}
	private void InitCells() {
		for(int x = 0; x < size.x; x++)
			for(int y = 0; y < size.y; y++)
				boolMap[2*x,2*y] = true;
		for(int x = 0; x < size.x-1; x++)
			for(int y = 0; y < size.y-1; y++)
				boolMap[2*x+1,2*y+1] = false;
	}
	private void FillConnectionsAtRandom(float probabilityOfTrue) {
		for(int x = 0; x < size.x-1; x++)
			for(int y = 0; y < size.y; y++)
				boolMap[2*x+1,2*y] = Random.value < probabilityOfTrue;
		for(int x = 0; x < size.x; x++)
			for(int y = 0; y < size.y-1; y++)
				boolMap[2*x,2*y+1] = Random.value < probabilityOfTrue;
		
	}
	
	private void AddRooms(float percent) {
		// Random picks can repeat, so fewer distinct rooms than this count may open.
		int rnd = Mathf.RoundToInt((size.x-1)*(size.y-1)*percent);
		for(int i = 0; i < rnd; ++i) {
			int rndX = Random.Range(0, size.x-1);
			int rndY = Random.Range(0, size.y-1);
			boolMap[2*rndX+1,2*rndY+1] = true;
		}
	}
	
	private void ScaleUpAndContour() {
		// Each entry becomes a 2 by 2 block offset by one, so for x=3 the 5 columns fill indexes 1
		// to 10 of 12 and leave a false border.
		bool[,] boolMapScaleUpAndContour = new bool[4*size.x, 4*size.y];
		
		for(int x = 0; x < boolMap.GetLength(0); x++)
			for(int y = 0; y < boolMap.GetLength(1); y++)
				if(boolMap[x,y]) {
					boolMapScaleUpAndContour[2*x+1,2*y+1] = true;
					boolMapScaleUpAndContour[2*x+2,2*y+1] = true;
					boolMapScaleUpAndContour[2*x+1,2*y+2] = true;
					boolMapScaleUpAndContour[2*x+2,2*y+2] = true;
				}
		
		boolMap = boolMapScaleUpAndContour;
	}
	
	public bool[,] BoolMap { get { return boolMap; } }
}
