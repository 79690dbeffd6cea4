/*
 * Builds a boolean dungeon map and sizes a quad to cover it. It then reads the map in 4 by 4
 * blocks and places a prefab for each named piece whose pattern matches a block in any of four
 * rotations. Start runs these steps in order. The G key regenerates the map and shows it as a
 * texture, and S places pieces again from the current map.
 */
using UnityEngine;

public class MapGenerator : MonoBehaviour
{
    public Point2 size;

    public float roomPercent;

    bool[,] bitMap;

    [System.Serializable]
    public struct NamedPiece
    {


        public GameObject gameObject;
        public string hexCode;


        public bool44 binCode
        {
            get
            {
                // The pattern is parsed from hexCode again on every access.
                return new bool44(hexCode);
            }
        }
    }

    public NamedPiece[] namedPieces;

    public float pieceSideLength = 40;


	// Use this for initialization
	void Start ()
    {
        SetupQuad();
        GenerateBitMap();
        SpawnPieces();
    }

    void Update ()
    {
        if (Input.GetKeyDown(KeyCode.G))
        {
            GenerateBitMap();
            ApplyTexture();
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            SpawnPieces();
        }
    }

    void SetupQuad()
    {
        transform.localScale = new Vector3(size.x, size.y, 0) * pieceSideLength;
        // Size 5 by 3 with side 40 gives a scale of 200 by 120 and a centre of (100, 0, 60).
        transform.position = new Vector3(size.x / 2f, 0 , size.y / 2f) * pieceSideLength;
    }

    void GenerateBitMap()
    {
        BitMapDungeon map = new BitMapDungeon(size.x, size.y, roomPercent);
        bitMap = map.BoolMap;
    }

    void ApplyTexture()
    {
        Texture2D tx = TerrainUtils.Bool2Texture(ref bitMap);
        tx.filterMode = FilterMode.Point;

        GetComponent<Renderer>().material.mainTexture = tx;
    }

    void SpawnPieces()
    {
        
        for (int i = 0; i < size.x; i++)
        {
            for (int j = 0; j < size.y; j++)
            {
                bool44 area = Get44AtPoint(i, j);
                Debug.Log("at " + i + ", " + j + ": " +area.stringValue());
                foreach (NamedPiece piece in namedPieces)
                {
                    for (int q = 0; q < 4; q++)
                    {
                        // Every matching piece and rotation is instantiated; the search goes on
                        // after the first match.
                        if(piece.binCode.Rotate(q) == area)
                        {
                            Vector3 newPosition = new Vector3(i+0.5f, 0, j+0.5f) * pieceSideLength;
                            // q = 0, 1, 2 and 3 give yaws of -90, 0, 90 and 180 degrees.
                            Quaternion newRotation = Quaternion.Euler(0, 90*(q-1), 0);
                            Instantiate(piece.gameObject, newPosition, newRotation);

                            Debug.Log("Instantiated " + piece.gameObject.name + " at " + i + "," + j);
                            
                        }
                    }
                }
            }
        }
    }
    bool44 Get44AtPoint(int x, int y)
    {
        bool[,] result = new bool[4, 4];
        for (int j = 0; j < 4; j++)
        {
            for (int k = 0; k < 4; k++)
            {
                // Block (2, 1) reads rows 8 to 11 and columns 4 to 7, so the map must be at least
                // four times size in each direction.
                result[j, k] = bitMap[4 * x + j, 4 * y + k];
            }
        }

        return new bool44(result);
    }
}


[System.Serializable]
public struct Point2
{
    public int x;
    public int y;
    public Point2(int px, int py)
    {
        x = px;
        y = py;
    }
}
