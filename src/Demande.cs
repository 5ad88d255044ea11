/*
 * Plain data: a position, an ID and a team number.
 */
using UnityEngine;

public class Demande {
	public Vector3 position;
	public int ID;
	public int numEquipe;
}
