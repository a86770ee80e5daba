using UnityEngine;

/// <summary>
/// One goalkeeper. ClientToGS applies position, direction, speed and the dive state from the
/// snapshots; this only shows them, in the keeper frames that SpriteGenerator built for its team.
/// </summary>
public class Keeper : MonoBehaviour {
	public int tID;
	public float direction;
	public float speed;
	public bool dive;
	public int diveFrameID;
	public SpriteRenderer spriteRenderer;
	public Transform radarDot;
	public float radarScale = 10f;
	int runFrameID;
	SpriteGenerator spriteGenerator;

	void Start () {
		spriteGenerator = GameObject.Find("SpriteGenerator").GetComponent<SpriteGenerator>();
	}

	void Update () {
		// The dive animation steps one frame per update from where a snapshot reset it.
		if (dive) diveFrameID++;
		if (speed > 0f) runFrameID++;
		// H frames for team 0, A frames for team 1, in the players' frame order (Player.Frame).
		SpriteGenerator g = spriteGenerator;
		int directions = (tID == 0 ? g.standingGKSpritesH : g.standingGKSpritesA).Length;
		if (dive) spriteRenderer.sprite = Player.Frame(tID == 0 ? g.diveGKSpritesH : g.diveGKSpritesA, directions, direction, diveFrameID, false);
		else if (speed > 0f) spriteRenderer.sprite = Player.Frame(tID == 0 ? g.runGKSpritesH : g.runGKSpritesA, directions, direction, runFrameID, true);
		else spriteRenderer.sprite = Player.Frame(tID == 0 ? g.standingGKSpritesH : g.standingGKSpritesA, directions, direction, 0, false);
		radarDot.localPosition = new Vector3(transform.position.x * radarScale, transform.position.y * radarScale, 0f);
	}
}
