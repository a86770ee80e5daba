using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One outfield player on the pitch. ClientToGS fills the roster fields and applies every snapshot
/// (position, direction, speed, slide, fall and throw-in); this only shows them, in the kit frames
/// that SpriteGenerator built for its team and skin.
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
	int runFrameID;
	SpriteGenerator spriteGenerator;
	SpriteRenderer shadowRenderer;

	void Start () {
		spriteGenerator = GameObject.Find("SpriteGenerator").GetComponent<SpriteGenerator>();
		shadowRenderer = ownShadow.GetComponent<SpriteRenderer>();
	}

	void Update () {
		// The slide and fall animations step one frame per update from where a snapshot reset them.
		if (slideTackle) slideFrameID++;
		if (fallen) fallFrameID++;
		if (speed > 0f) runFrameID++;
		ShowFrame();
		if (radarDotInitialised) radarDot.localPosition = new Vector3(transform.position.x * radarScale, transform.position.y * radarScale, 0f);
	}

	// H sheets for team 0, A sheets for team 1, the entry of the skin; the sheet by state.
	void ShowFrame () {
		SpriteGenerator g = spriteGenerator;
		List<Sprite[]> sheets = tID == 0 ? g.standingSpritesH : g.standingSpritesA;
		int directions = sheets[skin].Length, step = 0;
		Sprite[] shadows = g.standingShadowSprites;
		if (fallen) { sheets = tID == 0 ? g.fallingSpritesH : g.fallingSpritesA; shadows = g.fallingShadowSprites; step = fallFrameID; }
		else if (slideTackle) { sheets = tID == 0 ? g.slideSpritesH : g.slideSpritesA; shadows = g.slideShadowSprites; step = slideFrameID; }
		else if (speed > 0f) { sheets = tID == 0 ? g.runSpritesH : g.runSpritesA; shadows = g.runShadowSprites; step = runFrameID; }
		bool loop = !fallen && !slideTackle;
		spriteRenderer.sprite = Frame(sheets[skin], directions, direction, step, loop);
		if (shadowRenderer != null) shadowRenderer.sprite = Frame(shadows, directions, direction, step, loop);
	}

	/// <summary>
	/// A sheet holds its frames direction by direction (0 degrees first, going round), each direction
	/// the same number of steps; a Standing sheet holds one frame a direction, so its length is the
	/// number of directions. The nearest direction is taken; a looped animation (Run) repeats its
	/// steps, the others (Slide, Falling, Dive) stay on their last. No frames give no sprite.
	/// </summary>
	public static Sprite Frame (Sprite[] sheet, int directions, float direction, int step, bool loop) {
		if (sheet.Length == 0 || directions == 0) return null;
		int steps = sheet.Length / directions > 0 ? sheet.Length / directions : 1;
		int frame = Mathf.RoundToInt(direction / 360f * directions) % directions * steps + (loop ? step % steps : step < steps ? step : steps - 1);
		return sheet[frame < sheet.Length ? frame : sheet.Length - 1];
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
