/*
 * Keeps one static list of Vector3 positions, shared by every CreateFog.
 */
using UnityEngine;
using System.Collections.Generic;

public class CreateFog : MonoBehaviour {
	public static List<Vector3> positionsPerso = new List<Vector3>();
}
