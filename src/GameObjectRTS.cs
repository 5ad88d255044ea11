/*
 * Plain data: a type, a size and two GameObject references.
 */
using UnityEngine;

public class GameObjectRTS {
	public int type;
	public int taille;
	public GameObject gameObjectRTS;
	public GameObject gameObjectRTS2;
}
