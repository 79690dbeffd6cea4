/// <summary>
/// Holds a 4 by 4 boolean grid, built from an array or from the first four characters of a string,
/// each turned into one row by Utils.Hex2Bin. Rotate turns the grid clockwise in place and returns
/// itself, so cell (3,0) moves to (0,0). == compares all sixteen cells.
/// </summary>
public class bool44 {
	private bool[,] code;
	
	public bool44(bool[,] b) {
		code = new bool[4,4];
		Copy(b);
	}
	
	public bool44(string s) {
		code = new bool[4,4];
		for(int i = 0; i < 4; i++) {
			bool[] bin = Utils.Hex2Bin(s[i]);
			for(int j = 0; j < 4; j++)
				code[i,j] = bin[j];
		}
	}
	
	private void Copy(bool[,] b) {
		for(int i = 0; i < 4; i++)
			for(int j = 0; j < 4; j++)
				code[i,j] = b[i,j];
	}
	
	private void Rotate90CW() {
		bool[,] aux = new bool[4,4];
		for(int i = 0; i < 4; i++)
			for(int j = 0; j < 4; j++)
				aux[i,j] = code[3-j,i];
		
		Copy(aux);
	}
	
	public bool44 Rotate(int times) {
		for(int i = 0; i < times; i++)
			Rotate90CW();
		return this;
	}
	
	public string stringValue() {
		string s = string.Empty;
		for(int i = 0; i < 4; i++) {
			for(int j = 0; j < 4; j++)
				s += code[i,j] ? "1" : "0";
			s += " ";
		}
		return s;
	}
	
	public bool this[int x, int y] { get { return code[x,y]; } }
	
	public static bool operator ==(bool44 b1, bool44 b2) {
		for(int i = 0; i < 4; i++)
			for(int j = 0; j < 4; j++)
				if(b1[i,j] != b2[i,j])
					return false;
		
		return true;
	}
	
	public static bool operator !=(bool44 b1, bool44 b2) { return !(b1 == b2); }
}
