using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One outfield player on the pitch. ClientToGS fills the roster fields and applies every snapshot
/// (position, direction, speed, slide, fall and throw-in); this only shows them.
/// </summary>
public class Player : MonoBehaviour {
	public int tID;
	public int uniquePID;
	// Empty for a vacant slot.
	public string username = string.Empty;
	public string nation = string.Empty;
	public bool ready;
	public bool isVip;
	public byte body = 1;
	public byte skin;
	public byte hair;
	public byte number;
	public byte[] shoe = new byte[3];
	public float direction;
	public float speed;
	public bool slideTackle;
	public bool fallen;
	public bool throwIn;
	public bool blockFromArea;
	public int slideFrameID;
	public int fallFrameID;

	public Text nameText;
	public SpriteRenderer spriteRenderer;
	public GameObject ownShadow;
	public Transform shootArrow;
	public Transform radarDot;
	public bool radarDotInitialised;
	// Radar units per pitch unit.
	public float radarScale = 10f;

	void Update () {
		// The slide and fall animations step one frame per update from where a snapshot reset them.
		if (slideTackle) slideFrameID++;
		if (fallen) fallFrameID++;
		if (radarDotInitialised) radarDot.localPosition = new Vector3(transform.position.x * radarScale, transform.position.y * radarScale, 0f);
	}

	public void SetOwnShadowEnabled (bool enabled) {
		ownShadow.SetActive(enabled);
	}

	/// <summary>
	/// The arrow points the way the pad points and grows with the power (0 to 150).
	/// </summary>
	public void SetShootArrowEnabled (bool enabled, float power, Vector2 padDirection, float padDistance) {
		shootArrow.gameObject.SetActive(enabled);
		if (!enabled) return;
		shootArrow.localEulerAngles = new Vector3(0f, 0f, Mathf.Atan2(padDirection.y, padDirection.x) * Mathf.Rad2Deg);
		shootArrow.localScale = new Vector3(power / 100f, 1f, 1f);
	}

	/// <summary>
	/// Body 0 is small, 1 normal and 2 big, drawn 65, 70 and 75 high like the settings preview.
	/// </summary>
	public void ResizeSpriteRenderersByBody () {
		float height = 70f;
		if (body == 0) height = 65f;
		if (body == 2) height = 75f;
		spriteRenderer.transform.localScale = new Vector3(1f, height / 70f, 1f);
	}
}
