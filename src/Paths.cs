using UnityEngine;

/// <summary>
/// The hero's waypoints, left to right. Soldiers and the tank walk them the same way, enemies
/// from right to left.
/// </summary>
public class Paths : MonoBehaviour {
	public Vector3[] arrPathsHero;
}
