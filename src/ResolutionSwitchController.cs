/*
 * Picks an SD, HD or SHD asset tier from the screen height and points NGUI's reference atlas and
 * font at the loaded tier. It also assigns tier textures to child UITextures tagged InstructionsBG
 * or HandAndPhone. Assets load from Resources under GUI/iOS/<tier>/ using the configured names,
 * and then unused assets are released. In the editor it does nothing while disableInEditor is set.
 * OnDisable clears those texture slots again.
 */
using UnityEngine;

public class ResolutionSwitchController : MonoBehaviour {

	// Secondary script for making large resolution iOS changes.
	// This script loads in the appropriate atlas based on the
	// current device's screen resolution.


	public UIAtlas ReferenceAtlas;
	public string SDAtlasName;
	public string HDAtlasName;
	public string SHDAtlasName;
	public UIFont ReferenceFont;
	public string SDFontName;
	public string HDFontName;
	public string SHDFontName;
	public UIAtlas ReplacementAtlas;
	public UIFont ReplacementFont;
	public Texture2D ReplacementInstructionsTexture;
	public string InstructionsTextureName;
	public Texture2D ReplacementHandPhoneTexture;
	public string HandPhoneTextureName;
	public UILabel screenWidthLabel;
	public UILabel screenHeightLabel;
	private UIRoot mRoot;
	/// <summary>
	/// Starts empty so that OnDisable's loop runs zero times when Awake returned early in the
	/// editor.
	/// </summary>
	private UITexture[] mTextures = new UITexture[0];
	public bool disableInEditor = true;
	public int HDResolutionCutOff = 960; //minimum resolution for switching to HD atlas & fonts
	public int SHDResolutionCutOff = 2048; //minimum resolution for switching to SHD atlas & fonts

	void Awake () {
		if (disableInEditor && Application.isEditor)
			return;
		// Only the height decides the tier; the width is read just for the optional debug label.
		int screenHeight = Screen.height;
		int screenWidth = Screen.width;
		if(screenHeightLabel){
			screenHeightLabel.text = "Height: " + screenHeight;
		}
		if(screenWidthLabel){
			screenWidthLabel.text = "Width: " + screenWidth;
		}
		mRoot = gameObject.GetComponent<UIRoot>();
		mTextures = gameObject.GetComponentsInChildren<UITexture> ();
		// Examples: a height of 2048 selects SHD, 1536 selects HD, and 640 selects SD, since only
		// heights below 960 fall through to SD.
		if (screenHeight >= SHDResolutionCutOff) {
			ReplacementAtlas = Resources.Load("GUI/iOS/SHD/" + SHDAtlasName, typeof(UIAtlas)) as UIAtlas;
			ReplacementFont = Resources.Load("GUI/iOS/SHD/" + SHDFontName, typeof(UIFont)) as UIFont;
			ReplacementInstructionsTexture = Resources.Load("GUI/iOS/SHD/" + InstructionsTextureName, typeof(Texture2D)) as Texture2D;
			ReplacementHandPhoneTexture = Resources.Load("GUI/iOS/SHD/" + HandPhoneTextureName, typeof(Texture2D)) as Texture2D;
			// Integer arithmetic: the multiply happens before the divide, so 720 × 16 / 15 = 768
			// exactly. RoundToInt only rounds a value already truncated.
			mRoot.manualHeight = Mathf.RoundToInt(mRoot.manualHeight * 16/15);
			Debug.Log("Setting atlas texture to SHD");
			
		} else if (screenHeight >= HDResolutionCutOff) {
			ReplacementAtlas = Resources.Load("GUI/iOS/HD/" + HDAtlasName, typeof(UIAtlas)) as UIAtlas;
			ReplacementFont = Resources.Load("GUI/iOS/HD/" + HDFontName, typeof(UIFont)) as UIFont;
			ReplacementInstructionsTexture = Resources.Load("GUI/iOS/HD/" + InstructionsTextureName, typeof(Texture2D)) as Texture2D;
			ReplacementHandPhoneTexture = Resources.Load("GUI/iOS/HD/" + HandPhoneTextureName, typeof(Texture2D)) as Texture2D;
			// Within the HD band, only heights from 1024 to 2047 get the 16/15 scale, while
			// heights from 960 to 1023 keep manualHeight unchanged.
			if(Screen.height >= 1024){
				mRoot.manualHeight = Mathf.RoundToInt(mRoot.manualHeight * 16/15);
			}
			Debug.Log("Setting atlas texture to HD");
		} else {
			ReplacementAtlas = Resources.Load("GUI/iOS/SD/" + SDAtlasName, typeof(UIAtlas)) as UIAtlas;
			ReplacementFont = Resources.Load("GUI/iOS/SD/" + SDFontName, typeof(UIFont)) as UIFont;
			ReplacementInstructionsTexture = Resources.Load("GUI/iOS/SD/" + InstructionsTextureName, typeof(Texture2D)) as Texture2D;
			ReplacementHandPhoneTexture = Resources.Load("GUI/iOS/SD/" + HandPhoneTextureName, typeof(Texture2D)) as Texture2D;
			Debug.Log ("Setting atlas texture to SD");
		}
		Debug.Log("Setting reference atlas and font to the replacement atlas/font references");
		// Setting replacement makes every widget that uses the reference atlas or font draw from
		// the chosen tier. If the tier's asset failed to load, the loaded value is null and this
		// line throws.
		ReferenceAtlas.replacement = ReplacementAtlas.GetComponent<UIAtlas>();
		ReferenceFont.replacement = ReplacementFont.GetComponent<UIFont>();
		SetTextureReferences();
		// Unloading after the switch frees tier assets that nothing references any more.
		Resources.UnloadUnusedAssets ();
	}

	void OnDisable () {
		Debug.Log("Setting UITexture references to null");
		foreach(UITexture texture in mTextures){
			// _MainTex is cleared on each UITexture's material, which removes the tier texture set
			// in SetTextureReferences.
			texture.material.SetTexture("_MainTex", null);
		}
	}

	void SetTextureReferences () {
		Debug.Log ("Preparing to loop through UITextures");
		foreach (UITexture texture in mTextures) {
			Debug.Log ("Looping through UITextures");
			// UITextures with any other tag keep their current texture.
			if (texture.tag == "InstructionsBG") {
				Debug.Log("Setting Instructions BG reference");
				texture.material.SetTexture("_MainTex", ReplacementInstructionsTexture);
			} else if(texture.tag == "HandAndPhone"){
				Debug.Log ("Setting Hand and Phone graphic reference");
				texture.material.SetTexture("_MainTex", ReplacementHandPhoneTexture);
			}
		}
	}

	
}
