// Stand-in for the grid building asset's creation system, not the asset itself: it holds the
// object being placed, which its caller hands over.
using UnityEngine;

public enum GridObjectCreationMethod { Master }

public class GridObjectCreation : MonoBehaviour {

	private GridObject currentGridObject;

	public void InitializeObjectCreationSystem(){
		currentGridObject = null;
	}

	public GridObject getCurrentGridObject(){
		return currentGridObject;
	}

	public void setCurrentGridObject(GridObject gridObject){
		currentGridObject = gridObject;
	}
}
