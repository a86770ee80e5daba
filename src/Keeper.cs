using UnityEngine;

/// <summary>
/// One goalkeeper. ClientToGS applies position, direction, speed and the dive state from the
/// snapshots; this only shows them.
/// </summary>
public class Keeper : MonoBehaviour {
	public int tID;
	public float direction;
	public float speed;
	public bool dive;
	public int diveFrameID;
	public Transform radarDot;
	public float radarScale = 10f;

	void Update () {
		// The dive animation steps one frame per update from where a snapshot reset it.
		if (dive) diveFrameID++;
		radarDot.localPosition = new Vector3(transform.position.x * radarScale, transform.position.y * radarScale, 0f);
	}
}
