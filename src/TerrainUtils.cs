/*
 * Grid helpers for boolean maps: an iterative four-way flood fill, a pass that keeps only the
 * largest connected true region, and a conversion to a black-and-white texture.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public static class TerrainUtils {
	// PIXEL MANIPULATION FUNCTIONS
	
	public static List<Point2> FloodFillIterative<T>(ref T[,] A, Point2 start, Predicate<T> check, Func<T, T> action) {
		// Visits the four direct neighbours depth-first. action must make check false for each
		// changed entry, or entries are pushed again and the loop never ends. It returns the
		// changed points in visit order.
		Stack<Point2> Q = new Stack<Point2>();
		Q.Push(start);
		Point2 p;
		int width = A.GetLength(0), height = A.GetLength(1);
		List<Point2> foundNodes = new List<Point2>();
		
		while(Q.Count > 0) {
			p = Q.Pop();
			// An entry pushed twice was already changed when first popped, so it is skipped.
			if(!check(A[p.x,p.y]))
				continue;
			// 0: x+1
			// 1: x-1
			// 2: y+1
			// 3: y-1
			
			List<Point2> neighbours = new List<Point2>();
			if(p.x < width-1)
				neighbours.Add(new Point2(p.x+1, p.y));
			if(p.x > 0)
				neighbours.Add(new Point2(p.x-1, p.y));
			if(p.y < height-1)
				neighbours.Add(new Point2(p.x, p.y+1));
			if(p.y > 0)
				neighbours.Add(new Point2(p.x, p.y-1));
			
			// Entries are changed only when popped, so an entry reachable from two popped points
			// can be pushed twice.
			foreach(Point2 n in neighbours)
				if(check(A[n.x,n.y]))
					Q.Push(n);
			A[p.x,p.y] = action(A[p.x,p.y]);
			foundNodes.Add(p);
		}
		return foundNodes;
	}
	
	public static bool[,] FindLargestConnectedArea(bool[,] A) {
		// find a true element
		Point2 currPX = new Point2(2,2);
		int regNumber = 0;
		List<Point2> currentPixelsFound = new List<Point2>();
		List<Point2> biggestRegion = new List<Point2>();
		
		// Each fill clears its region to false, so the next scan finds a new region. At most 1000
		// regions are examined.
		while(FindActivePixelInMap(ref A, out currPX) && regNumber < 1000) {
			currentPixelsFound = FloodFillIterative<bool>(
				ref A, currPX,
				(pixel) => {return (pixel == true);},
				(pixel) => {return false;});
			// On a tie, the region found first is kept.
			if(currentPixelsFound.Count > biggestRegion.Count)
				biggestRegion = currentPixelsFound;
			regNumber++;
		}
		Debug.Log("region #: " + regNumber);
		Debug.Log("biggest region #: " + biggestRegion.Count);
		// Every region has been cleared, so only the largest is set back. The input array is
		// changed in place and returned.
		foreach(Point2 p in biggestRegion)
			A[p.x,p.y] = true;
		
		return A;
	}
	
	private static bool FindActivePixelInMap(ref bool[,] A, out Point2 outPoint) {
		int sizeX = A.GetLength(0), sizeY = A.GetLength(1);
		for(int x = 0; x < sizeX; x++)
			for(int y = 0; y < sizeY; y++)
				if(A[x,y]) {
					outPoint = new Point2(x, y);
					return true;
				}
		outPoint = new Point2(-1, -1);
		return false;
	}
	
	public static Texture2D Bool2Texture(ref bool[,] b) {
		int xMax = b.GetLength(0), yMax = b.GetLength(1);
		Texture2D tex = new Texture2D(xMax, yMax, (TextureFormat.RGB24), true);
		Color col;
		for(int x = 0; x < xMax; x++)
			for(int y = 0; y < yMax; y++) {
				// Texture pixel (x, y) takes map entry (x, y), with white for true.
				col = b[x, y] ? Color.white : Color.black;
				tex.SetPixel(x, y, col);
			}
		tex.Apply();
		return tex;
	}
}
