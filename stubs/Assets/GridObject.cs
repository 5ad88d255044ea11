// Stand-in for the grid building asset's placeable object, not the asset itself: a footprint of
// Width by Length centred on the object, over the cells of its grid.
using UnityEngine;
using System.Collections.Generic;

public class GridObject : MonoBehaviour {

	public GridGenerator Grid;
	public float Width = 5f;
	public float Length = 5f;
	public bool ContinualCheck = true;

	public bool isContinualCheck(){
		return ContinualCheck;
	}

	// Footprint corners in cells of the grid, from its lower left corner.
	private float[] empreinte(){
		Vector3 p = transform.position - Grid.transform.position;
		float taille = Grid.GridSquareSize;
		return new float[] { (p.x - Width / 2) / taille, (p.z - Length / 2) / taille, (p.x + Width / 2) / taille, (p.z + Length / 2) / taille };
	}

	/// The cells of the grid that the footprint covers.
	public List<GridGenerator.GridSquare> getObjGridSquares(){
		List<GridGenerator.GridSquare> cases = new List<GridGenerator.GridSquare>();
		float[] e = empreinte();
		for(int colonne = plancher(e[0]); colonne < plafond(e[2]); colonne++){
			for(int rangee = plancher(e[1]); rangee < plafond(e[3]); rangee++){
				if(colonne >= 0 && colonne < Grid.Columns && rangee >= 0 && rangee < Grid.Rows){
					Vector3 coin = Grid.transform.position + new Vector3(colonne * Grid.GridSquareSize, 0, rangee * Grid.GridSquareSize);
					cases.Add(new GridGenerator.GridSquare(coin, Grid.GridSquareSize));
				}
			}
		}
		return cases;
	}

	/// True when all of the footprint lies on the grid.
	public bool isValidBuildLocation(){
		float[] e = empreinte();
		return e[0] >= 0 && e[1] >= 0 && e[2] <= Grid.Columns && e[3] <= Grid.Rows;
	}

	private static int plancher(float f){ return (int)System.Math.Floor(f); }
	private static int plafond(float f){ return (int)System.Math.Ceiling(f); }
}
