using UnityEngine;

/// <summary>
/// Sits on the mine's trigger, the object named "TriggerMine": the peons inside.
/// </summary>
public class GestionMine : MonoBehaviour {
	public int nbDedans = 0;
}
