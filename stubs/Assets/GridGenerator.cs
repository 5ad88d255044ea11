// Stand-in for the grid building asset's grid, not the asset itself: square cells laid from the
// transform's position along x and z.
using UnityEngine;

public class GridGenerator : MonoBehaviour {

	public float GridSquareSize = 5f;
	public int Rows = 10;
	public int Columns = 10;

	public class GridSquare {
		private Vector3 lowerLeft;
		private float size;

		public GridSquare(Vector3 lowerLeft, float size){
			this.lowerLeft = lowerLeft;
			this.size = size;
		}

		public Vector3 getGridSquareLowerLeft(){ return lowerLeft; }
		public Vector3 getGridSquareLowerRight(){ return lowerLeft + new Vector3(size, 0, 0); }
		public Vector3 getGridSquareUpperLeft(){ return lowerLeft + new Vector3(0, 0, size); }
		public Vector3 getGridSquareUpperRight(){ return lowerLeft + new Vector3(size, 0, size); }
	}
}
