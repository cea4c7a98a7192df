/*
 * Keeps one static bullet speed, 20, shared rather than per object.
 */
using UnityEngine;

public class BulletBalistic : MonoBehaviour {

	public static float bulletSpeed = 20f;
}
