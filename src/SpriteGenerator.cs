/*
 * Builds team-coloured player, goalkeeper and radar-dot sprites at runtime by recolouring
 * greyscale resource textures with the kit colours in StaticData. Awake loads the sliced frame
 * sprites, whose rects and bounds serve as templates. GenerateTextures, which needs Awake to have
 * run and StaticData to be filled, then paints each animation mode in layers: kit parts first,
 * then the optional shirt mask, then each skin tone on top. Each layer goes into one home and one
 * away pixel array, which are baked into new textures, and the template sprites are overwritten in
 * place with sprites cut from those textures. Radar dots are built last from small templates.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpriteGenerator : MonoBehaviour {

	/// <summary>
	/// Radar dot textures are 8 by 8 pixels; GenerateDot reads exactly this area from its template,
	/// so the template must be at least that size.
	/// </summary>
	private const int DOTTEXTUREWIDTH  = 8;
	private const int DOTTEXTUREHEIGHT = 8;

	public Sprite[] standingShadowSprites;

	public Sprite[] runShadowSprites;

	public Sprite[] slideShadowSprites;

	public Sprite[] fallingShadowSprites;

	public Sprite[] standingGKSpritesH;

	public Sprite[] standingGKSpritesA;

	public Sprite[] runGKSpritesH;

	public Sprite[] runGKSpritesA;

	public Sprite[] diveGKSpritesH;

	public Sprite[] diveGKSpritesA;

	public Sprite[] diveShadowSprites;

	/// <summary>
	/// Indexed [team, dot], with team 0 home and 1 away, dot 0 built from the own-player template
	/// and dot 1 from the other-player template.
	/// </summary>
	public Sprite[,] radarDotSprites;

	/// <summary>
	/// One entry per skin tone, 0 to 5, each a frame array loaded in Awake whose sprites
	/// SetSkinsAndGenerateSprite replaces in place; H lists hold the home kit, A lists the away
	/// kit.
	/// </summary>
	public List<Sprite[]> standingSpritesH = new List<Sprite[]>();

	public List<Sprite[]> standingSpritesA = new List<Sprite[]>();

	public List<Sprite[]> runSpritesH = new List<Sprite[]>();

	public List<Sprite[]> runSpritesA = new List<Sprite[]>();

	public List<Sprite[]> slideSpritesH = new List<Sprite[]>();

	public List<Sprite[]> slideSpritesA = new List<Sprite[]>();

	public List<Sprite[]> fallingSpritesH = new List<Sprite[]>();

	public List<Sprite[]> fallingSpritesA = new List<Sprite[]>();

	/// <summary>
	/// Each name is both a resource folder and a key for GetTextureWidth, GetTextureHeight and
	/// GetBounds.
	/// </summary>
	private string[] animModes = new string[] {
		"Standing",
		"Run",
		"Slide",
		"Falling"
	};

	/// <summary>
	/// Dive exists only for goalkeepers, so GetBounds reads its frames from diveGKSpritesH rather
	/// than a player list.
	/// </summary>
	private string[] gkAnimModes = new string[] {
		"Standing",
		"Run",
		"Dive"
	};

	void Awake() {
		// Six entries per list so that skinID 0 to 5 in SetSkinsAndGenerateSprite can index them;
		// every entry starts as the sliced template frames.
		for(int skinID = 0; skinID < 6; skinID++) {
			standingSpritesH.Add(Resources.LoadAll<Sprite>("Animations/Standing/_pivots"));
			standingSpritesA.Add(Resources.LoadAll<Sprite>("Animations/Standing/_pivots"));
			runSpritesH.Add(Resources.LoadAll<Sprite>("Animations/Run/_pivots"));
			runSpritesA.Add(Resources.LoadAll<Sprite>("Animations/Run/_pivots"));
			slideSpritesH.Add(Resources.LoadAll<Sprite>("Animations/Slide/_pivots"));
			slideSpritesA.Add(Resources.LoadAll<Sprite>("Animations/Slide/_pivots"));
			fallingSpritesH.Add(Resources.LoadAll<Sprite>("Animations/Falling/_pivots"));
			fallingSpritesA.Add(Resources.LoadAll<Sprite>("Animations/Falling/_pivots"));
		}
		standingShadowSprites = Resources.LoadAll<Sprite>("Animations/Standing/shadows");
		runShadowSprites = Resources.LoadAll<Sprite>("Animations/Run/shadows");
		slideShadowSprites = Resources.LoadAll<Sprite>("Animations/Slide/shadows");
		fallingShadowSprites = Resources.LoadAll<Sprite>("Animations/Falling/shadows");
		// Goalkeepers are stored as single arrays because only one skin tone is generated for
		// them.
		standingGKSpritesH = Resources.LoadAll<Sprite>("Animations/Standing/_pivots");
		standingGKSpritesA = Resources.LoadAll<Sprite>("Animations/Standing/_pivots");
		runGKSpritesH = Resources.LoadAll<Sprite>("Animations/Run/_pivots");
		runGKSpritesA = Resources.LoadAll<Sprite>("Animations/Run/_pivots");
		diveGKSpritesH = Resources.LoadAll<Sprite>("Animations/Dive/_pivots");
		diveGKSpritesA = Resources.LoadAll<Sprite>("Animations/Dive/_pivots");
		diveShadowSprites = Resources.LoadAll<Sprite>("Animations/Dive/shadows");

	}

	/// <summary>
	/// Must run after Awake and after StaticData.shirtColors and shirtStyle are set. Each mode gets
	/// fresh home and away pixel arrays sized by GetTextureWidth and GetTextureHeight, so layers
	/// from one mode never carry into the next.
	/// </summary>
	public void GenerateTextures () {

		foreach(string animMode in animModes) {
			Color[] finalColorsH = new Color[GetTextureWidth(animMode) * GetTextureHeight(animMode)];
			Color[] finalColorsA = new Color[GetTextureWidth(animMode) * GetTextureHeight(animMode)];

			//player textures

			//base textures
			SetKitPart(animMode, "shirtBase", ref finalColorsH, ref finalColorsA);
			SetKitPart(animMode, "shorts", ref finalColorsH, ref finalColorsA);
			SetKitPart(animMode, "socks", ref finalColorsH, ref finalColorsA);

			//set masks
			if (StaticData.shirtStyle[0] > 0) {
				// A shirtStyle of 0 means no mask; style N draws the resource maskN.
				SetMask(animMode, 0, StaticData.shirtStyle[0], ref finalColorsH);
			}
			if (StaticData.shirtStyle[1] > 0) {
				SetMask(animMode, 1, StaticData.shirtStyle[1], ref finalColorsA);
			}

			//set skins
			for (int skinID = 0; skinID < 6; skinID++) {
				// The kit layers stay in the arrays across skins, so each skin is painted over the
				// same kit and sliced into that skin's sprite lists.
				SetSkinsAndGenerateSprite(animMode, skinID, ref finalColorsH, ref finalColorsA);
			}
		}
		//goalie textures

		int skin = UnityEngine.Random.Range(0,6);

		// One skin tone, picked from 0 to 5 because the integer Random.Range excludes its upper
		// bound, is shared by every goalkeeper mode.
		foreach(string animMode in gkAnimModes) {
			Color[] finalColorsH = new Color[GetTextureWidth(animMode) * GetTextureHeight(animMode)];
			Color[] finalColorsA = new Color[GetTextureWidth(animMode) * GetTextureHeight(animMode)];

			//gk textures

			//default base textures for goalies
			//shirt, shorts, socks
			SetGKKitPart(animMode, "shirtBase", ref finalColorsH, ref finalColorsA);
			SetGKKitPart(animMode, "shorts", ref finalColorsH, ref finalColorsA);
			SetGKKitPart(animMode, "socks", ref finalColorsH, ref finalColorsA);

			//default gk skin
			SetGKSkinsAndGenerateSprite(animMode, skin, ref finalColorsH, ref finalColorsA);
		}

		//radar dot textures
		Color[] dotColors = new Color[2];
		// Indexed like radarDotSprites: [team, 0 own / 1 other].
		Texture2D[,] dotTextures = new Texture2D[2,2];
		radarDotSprites = new Sprite[2,2];
		for (int dotTexID = 0; dotTexID < 2; dotTexID++) {
			// Each team's dot uses its shirt base colour, slot 0; the sprites get a centred pivot
			// and 100 pixels per unit.
			dotColors[dotTexID] = RGBToColor(StaticData.shirtColors[dotTexID, 0, 0], StaticData.shirtColors[dotTexID, 0, 1], StaticData.shirtColors[dotTexID, 0, 2]);

			//H dot
			dotTextures[dotTexID, 0] = GenerateDot(dotColors[dotTexID], true);
			radarDotSprites[dotTexID, 0] = Sprite.Create(dotTextures[dotTexID, 0], new Rect(0, 0, DOTTEXTUREWIDTH, DOTTEXTUREHEIGHT), new Vector2(0.5f, 0.5f), 100);

			//A dot
			dotTextures[dotTexID, 1] = GenerateDot(dotColors[dotTexID], false);
			radarDotSprites[dotTexID, 1] = Sprite.Create(dotTextures[dotTexID, 1], new Rect(0, 0, DOTTEXTUREWIDTH, DOTTEXTUREHEIGHT), new Vector2(0.5f, 0.5f), 100);
		}
	}

		
	//shirt bases, shorts, socks
	private void SetKitPart(string animMode, string kitPart, ref Color[] finalColorsH, ref Color[] finalColorsA) {
		// The resource must exist and be readable, and its pixel count must not exceed the mode's
		// width times height, or the indexing below fails.
		Texture2D kitPartTexture = Resources.Load("Animations/" + animMode + "/" + kitPart) as Texture2D;
		Color[] pixels = kitPartTexture.GetPixels(0, 0, kitPartTexture.width, kitPartTexture.height);
		// Colour slot in StaticData.shirtColors; slot 1 is reserved for the mask.
		int kitPartInt = KitPartStringToInt (kitPart);
		for(int tID = 0; tID < 2; tID++) {
			// Shades the greyscale template with the team colour: each channel is the kit value
			// minus the template's darkness, so white keeps the kit colour. Example: kit red 0.8
			// with template red 0.9 gives 0.8 - 0.1 = 0.7. Transparent template pixels are skipped
			// and leave earlier layers untouched.
			Color kitColor = RGBToColor(StaticData.shirtColors[tID, kitPartInt, 0], StaticData.shirtColors[tID, kitPartInt, 1], StaticData.shirtColors[tID, kitPartInt, 2]);
			for (int d = 0; d < pixels.Length; d++) {
				if (pixels[d].a == 0) {
					continue;
				}
				if (tID == 0) {
					finalColorsH [d] = new Color(kitColor.r - (1 - pixels [d].r), kitColor.g - (1 - pixels [d].g), kitColor.b - (1 - pixels [d].b), 1);
				}
				else {
					finalColorsA [d] = new Color(kitColor.r - (1 - pixels [d].r), kitColor.g - (1 - pixels [d].g), kitColor.b - (1 - pixels [d].b), 1);
				}
			}
		}
	}

	//default gk setup since lists won't cover the whole backdrop and shorts and socks
	private void SetGKKitPart(string animMode, string kitPart, ref Color[] finalColorsH, ref Color[] finalColorsA) {
		Texture2D kitPartTexture = Resources.Load("Animations/" + animMode + "/" + kitPart) as Texture2D;
		Color[] pixels = kitPartTexture.GetPixels(0, 0, kitPartTexture.width, kitPartTexture.height);
		int kitPartInt = KitPartStringToInt (kitPart);
		for(int tID = 0; tID < 2; tID++) {
			Color kitColor;
			// Only the shirt base layer gets the fixed green, the same for both teams; shorts and
			// socks still take each team's kit colour.
			if(kitPartInt == 0) {
				//hardcoded green for gk backdrop to chroma key it
				kitColor = RGBToColor(8, 142, 8);
			}
			else { //take kit color from shirt, socks, shorts
				kitColor = RGBToColor(StaticData.shirtColors[tID, kitPartInt, 0], StaticData.shirtColors[tID, kitPartInt, 1], StaticData.shirtColors[tID, kitPartInt, 2]);
			}
			for (int d = 0; d < pixels.Length; d++) {
				if (pixels[d].a == 0) {
					continue;
				}
				if (tID == 0) {
					finalColorsH [d] = new Color(kitColor.r - (1 - pixels [d].r), kitColor.g - (1 - pixels [d].g), kitColor.b - (1 - pixels [d].b), 1);
				}
				else {
					finalColorsA [d] = new Color(kitColor.r - (1 - pixels [d].r), kitColor.g - (1 - pixels [d].g), kitColor.b - (1 - pixels [d].b), 1);
				}
			}
		}
	}

	//2nd part of the kit, masks
	//mask's float kitPartID is always 1 so just hardcode it
	private void SetMask(string animMode, int tID, int shirtStyle, ref Color[] finalColors) {
		// Loads maskN for shirt style N from the mode's folder; the same pixel-count rule as
		// SetKitPart applies.
		Texture2D maskTexture = Resources.Load("Animations/" + animMode + "/mask" + shirtStyle) as Texture2D;
		Color[] pixels = maskTexture.GetPixels(0, 0, maskTexture.width, maskTexture.height);
		// Always slot 1 of team tID; the caller passes the home array with tID 0 and the away
		// array with tID 1.
		Color maskColor = RGBToColor(StaticData.shirtColors[tID, 1, 0], StaticData.shirtColors[tID, 1, 1], StaticData.shirtColors[tID, 1, 2]);
		for (int d = 0; d < pixels.Length; d++) {
			if (pixels[d].a == 0) {
				continue;
			}
			// Same shading rule as SetKitPart, drawn over the base layers.
			finalColors [d] = new Color(maskColor.r - (1 - pixels [d].r), maskColor.g - (1 - pixels [d].g), maskColor.b - (1 - pixels [d].b), 1);
		}
	}

	/// <summary>
	/// Writes one skin layer into both pixel arrays, then bakes a home and an away texture and
	/// replaces every frame of that skin's list for the mode with a sprite cut at the template
	/// frame's rect.
	/// </summary>
	private void SetSkinsAndGenerateSprite(string animMode, int skinID, ref Color[] finalColorsH, ref Color[] finalColorsA) {
		float PPU = 150;
		Texture2D skinTexture = Resources.Load("Animations/" + animMode + "/skin" + skinID) as Texture2D;
		Color[] skinTexturePixels = skinTexture.GetPixels(0, 0, skinTexture.width, skinTexture.height);
		Texture2D finalTextureH = new Texture2D(GetTextureWidth(animMode), GetTextureHeight(animMode), TextureFormat.ARGB32, false);
		Texture2D finalTextureA = new Texture2D(GetTextureWidth(animMode), GetTextureHeight(animMode), TextureFormat.ARGB32, false);

		for (int cID = 0; cID < 2; cID++) {
			// Skin pixels are copied unshaded with full alpha, covering kit pixels wherever the
			// skin template is opaque.
			for (int d = 0; d < skinTexturePixels.Length; d++) {
				if (skinTexturePixels[d].a == 0) {
					continue;
				}
				if (cID == 0) {
					finalColorsH [d] = new Color(skinTexturePixels[d].r, skinTexturePixels[d].g, skinTexturePixels[d].b);
				}
				else {
					finalColorsA [d] = new Color(skinTexturePixels[d].r, skinTexturePixels[d].g, skinTexturePixels[d].b);
				}
			}
			// count restarts for each team and runs to the frame array's length; only the branch
			// matching animMode does any work.
			int count = 0;

			//create a home textures
			if (cID == 0) {
				finalTextureH.SetPixels(finalColorsH);
				finalTextureH.Apply();
				if (animMode == "Standing") {
					for (; count != standingSpritesH[skinID].Length; count++) {
						// The template rect is read before its slot is overwritten; the pivot
						// comes from GetBounds, which reads skin 0 of the home list.
						standingSpritesH [skinID] [count] = Sprite.Create(finalTextureH, standingSpritesH[skinID][count].rect, GetBounds(animMode, count), PPU);
					}
				}
				if (animMode == "Run") {
					for (; count != runSpritesH[skinID].Length; count++) {
						runSpritesH [skinID] [count] = Sprite.Create(finalTextureH, runSpritesH[skinID][count].rect, GetBounds(animMode, count), PPU);
					}
				}
				if (animMode == "Slide") {
					for (; count != slideSpritesH[skinID].Length; count++) {
						slideSpritesH [skinID][count] = Sprite.Create(finalTextureH, slideSpritesH[skinID][count].rect, GetBounds(animMode, count), PPU);
					}
				}
				if (animMode == "Falling") {
					for (; count != fallingSpritesH[skinID].Length; count++) {
						fallingSpritesH [skinID][count] = Sprite.Create(finalTextureH, fallingSpritesH[skinID][count].rect, GetBounds(animMode, count), PPU);
					}
				}
			}
			//create a away textures
			else {
				finalTextureA.SetPixels(finalColorsA);
				finalTextureA.Apply();
				if (animMode == "Standing") {
					for (; count != standingSpritesA[skinID].Length; count++) {
						standingSpritesA [skinID][count] = Sprite.Create(finalTextureA, standingSpritesA[skinID][count].rect, GetBounds(animMode, count), PPU);
					}
				}
				if (animMode == "Run") {
					for (; count != runSpritesA[skinID].Length; count++) {
						runSpritesA [skinID][count] = Sprite.Create(finalTextureA, runSpritesA[skinID][count].rect, GetBounds(animMode, count), PPU);
					}
				}
				if (animMode == "Slide") {
					for (; count != slideSpritesA[skinID].Length; count++) {
						slideSpritesA [skinID][count] = Sprite.Create(finalTextureA, slideSpritesA[skinID][count].rect, GetBounds(animMode, count), PPU);
					}
				}
				if (animMode == "Falling") {
					for (; count != fallingSpritesA[skinID].Length; count++) {
						fallingSpritesA [skinID][count] = Sprite.Create(finalTextureA, fallingSpritesA[skinID][count].rect, GetBounds(animMode, count), PPU);
					}
				}
			}
		}
		finalTextureH = null;
		finalTextureA = null;
	}

	/// <summary>
	/// Mirrors SetSkinsAndGenerateSprite for the single goalkeeper arrays and the Standing, Run and
	/// Dive modes, with one skinID for home and away.
	/// </summary>
	private void SetGKSkinsAndGenerateSprite(string animMode, int skinID, ref Color[] finalColorsH, ref Color[] finalColorsA) {
		float PPU = 150;
		Texture2D skinTexture = Resources.Load("Animations/" + animMode + "/skin" + skinID) as Texture2D;
		Color[] skinTexturePixels = skinTexture.GetPixels(0, 0, skinTexture.width, skinTexture.height);
		Texture2D finalTextureH = new Texture2D(GetTextureWidth(animMode), GetTextureHeight(animMode), TextureFormat.ARGB32, false);
		Texture2D finalTextureA = new Texture2D(GetTextureWidth(animMode), GetTextureHeight(animMode), TextureFormat.ARGB32, false);

		for (int cID = 0; cID < 2; cID++) {
			for (int d = 0; d < skinTexturePixels.Length; d++) {
				if (skinTexturePixels[d].a == 0) {
					continue;
				}
				if (cID == 0) {
					finalColorsH [d] = new Color(skinTexturePixels[d].r, skinTexturePixels[d].g, skinTexturePixels[d].b);
				}
				else {
					finalColorsA [d] = new Color(skinTexturePixels[d].r, skinTexturePixels[d].g, skinTexturePixels[d].b);
				}
			}
			int count = 0;

			//create a home textures
			if (cID == 0) {
				finalTextureH.SetPixels(finalColorsH);
				finalTextureH.Apply();
				if (animMode == "Standing") {
					// For Standing and Run the pivot comes from the player lists; for Dive it
					// comes from diveGKSpritesH.
					for (; count != standingGKSpritesH.Length; count++) {
						standingGKSpritesH [count] = Sprite.Create(finalTextureH, standingGKSpritesH[count].rect, GetBounds(animMode, count), PPU);
					}
				}
				if (animMode == "Run") {
					for (; count != runGKSpritesH.Length; count++) {
						runGKSpritesH [count] = Sprite.Create(finalTextureH, runGKSpritesH[count].rect, GetBounds(animMode, count), PPU);
					}
				}
				if (animMode == "Dive") {
					for (; count != diveGKSpritesH.Length; count++) {
						diveGKSpritesH [count] = Sprite.Create(finalTextureH, diveGKSpritesH[count].rect, GetBounds(animMode, count), PPU);
					}
				}
			}
			//create a away textures
			else {
				finalTextureA.SetPixels(finalColorsA);
				finalTextureA.Apply();
				if (animMode == "Standing") {
					for (; count != standingGKSpritesA.Length; count++) {
						standingGKSpritesA [count] = Sprite.Create(finalTextureA, standingGKSpritesA[count].rect, GetBounds(animMode, count), PPU);
					}
				}
				if (animMode == "Run") {
					for (; count != runGKSpritesA.Length; count++) {
						runGKSpritesA [count] = Sprite.Create(finalTextureA, runGKSpritesA[count].rect, GetBounds(animMode, count), PPU);
					}
				}
				if (animMode == "Dive") {
					for (; count != diveGKSpritesA.Length; count++) {
						diveGKSpritesA [count] = Sprite.Create(finalTextureA, diveGKSpritesA[count].rect, GetBounds(animMode, count), PPU);
					}
				}
			}
		}
		finalTextureH = null;
		finalTextureA = null;
	}



	/// <summary>
	/// Converts 0 to 255 channel bytes to Unity's 0 to 1 floats with full alpha; for example 142
	/// becomes about 0.557.
	/// </summary>
	private Color RGBToColor(byte r, byte g, byte b) {
		return new Color(r/255f, g/255f, b/255f ,1);
	}

	/// <summary>
	/// Pixel size of the generated texture for each mode; an unknown mode gives 0 and so an empty
	/// pixel array.
	/// </summary>
	private int GetTextureWidth(string animMode) {
		if (animMode == "Standing") 		return 18;
		else if(animMode == "Run")	 		return 256;
		else if(animMode == "Slide") 		return 522;
		else if(animMode == "Falling") 		return 608;
		else if(animMode == "Dive")  		return 735;
		else 						 		return 0;
	}

	private int GetTextureHeight(string animMode) {
		if (animMode == "Standing") 		return 302;
		else if(animMode == "Run") 			return 303;
		else if(animMode == "Slide") 		return 305;
		else if(animMode == "Falling") 		return 343;
		else if(animMode == "Dive")	 		return 313;
		else 						 		return 0;
	}

	//by order of when they appear
	private int KitPartStringToInt(string kitPart) {
		// shirtBase maps to 0, shorts to 2, socks to 3; slot 1 belongs to the mask, and any other
		// name falls back to 0.
		if(kitPart == "shirtBase") 		return 0;
		else if (kitPart == "shorts") 	return 2;
		else if (kitPart == "socks") 	return 3;
		else 							return 0;
	}

	/// <summary>
	/// Turns a template frame's bounds into a normalised pivot. extents is half the size, so
	/// dividing the centre offset by extents and then by 2 gives it as a fraction of the frame.
	/// Example: centre x 0.1 with extents x 0.5 gives -0.1 / 0.5 / 2 + 0.5 = 0.4.
	/// </summary>
	private Vector2 GetBounds(string animMode, int frameID) {
		Bounds bounds = new Bounds();
		switch(animMode) {
		case "Standing":
			// Skin 0 of the home list is rebuilt first, so calls made after it read the bounds of
			// generated sprites rather than the loaded ones.
			bounds = standingSpritesH[0][frameID].bounds;
			break;
		case "Run":
			bounds = runSpritesH[0][frameID].bounds;
			break;
		case "Slide":
			bounds = slideSpritesH[0][frameID].bounds;
			break;
		case "Falling":
			bounds = fallingSpritesH[0][frameID].bounds;
			break;
		case "Dive":
			bounds = diveGKSpritesH[frameID].bounds;
			break;
		}
		float relativePosX = -bounds.center.x/bounds.extents.x/2 + 0.5f;
		float relativePosY = -bounds.center.y/bounds.extents.y/2 + 0.5f;
		return new Vector2(relativePosX, relativePosY);
	}

	/// <summary>
	/// Pure white template pixels take the team colour, other opaque pixels are copied, and
	/// transparent ones keep the array default of fully clear black.
	/// </summary>
	private Texture2D GenerateDot(Color color, bool isOwnDot) {
		Texture2D dot = new Texture2D(DOTTEXTUREWIDTH, DOTTEXTUREHEIGHT, TextureFormat.ARGB32, false);
		Color[] pixels;
		Color[] finalPixels = new Color[DOTTEXTUREWIDTH * DOTTEXTUREHEIGHT];
		Texture2D dotTemplate;
		if (isOwnDot) dotTemplate = Resources.Load("Textures/radarOwnPlayer") as Texture2D;
		else dotTemplate = Resources.Load("Textures/radarOtherPlayer") as Texture2D;

		pixels = dotTemplate.GetPixels(0, 0, DOTTEXTUREWIDTH, DOTTEXTUREHEIGHT);
		for (int d = 0; d < pixels.Length; d++) {
			if (pixels[d].a == 0) {
				continue;
			}
			// Exact comparison with 1, so only fully white pixels are recoloured; a Color made
			// from three values gets alpha 1.
			if (pixels[d].r == 1f && pixels[d].g == 1f && pixels[d].b == 1f) {
				finalPixels [d] = new Color(color.r, color.g, color.b);
			}
			else {
				finalPixels [d] = new Color(pixels[d].r , pixels[d].g, pixels[d].b);
			}
		}
			

		dot.SetPixels(finalPixels);
		dot.Apply();
		return dot;
	}
}
