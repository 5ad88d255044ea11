/*
 * Holds one destination position as a public Vector3 field.
 */
using UnityEngine;

public class deplacementUniteVolante : MonoBehaviour {
	public Vector3 destinationPosition;
}
