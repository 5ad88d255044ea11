/*
 * Plain data: an ID, a position and an active flag.
 */
using UnityEngine;

public class Equipe {
	public int ID;
	public Vector3 position;
	public bool actif;
}
