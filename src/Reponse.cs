/*
 * Plain data: an ID, a position and an opponent number.
 */
using UnityEngine;

public class Reponse {
	public int ID;
	public Vector3 position;
	public int numeroAdversaire;
}
