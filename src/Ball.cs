using UnityEngine;

/// <summary>
/// The ball. ClientToGS applies position, angle, speed, height and vertical speed from the
/// snapshots; the ball graphic is drawn above its shadow by its height.
/// </summary>
public class Ball : MonoBehaviour {
	public float angle;
	public float speed;
	public float height;
	public float zSpeed;
	public bool ignoreZSpeed;
	public Transform ballGraphic;
	public Transform radarDot;
	public float radarScale = 10f;

	void Update () {
		ballGraphic.localPosition = new Vector3(0f, height * 0.1f, 0f);
		radarDot.localPosition = new Vector3(transform.position.x * radarScale, transform.position.y * radarScale, 0f);
	}
}
