/*
 * Corrects for lens distortion on a camera's image. A distortion curve, either from a preset HMD
 * type or a custom one, is sampled into a lookup texture, and a shader material reads that texture
 * while processing the rendered frame. Start picks the 1D or 2D shader and builds the material and
 * the texture. Later changes to the curve or preset only mark the texture dirty, and Update then
 * refills it. Each texel packs the curve value as a mantissa, an offset exponent and a sign in its
 * colour channels.
 */
using UnityEngine;

// Note:
// Attach this script to the CenterEye Camera of an LCVR Head.

public class LCVRLens : MonoBehaviour {

	/// <summary>
	/// Texel count of the 1D map, which samples radii from 0 up to the corner distance, the square
	/// root of 2.
	/// </summary>
	private const int DISTORTION_TEX_LENGTH = 2048;

	/// <summary>
	/// Set when the curve changes; Update clears it after refilling the texture.
	/// </summary>
	bool dirty;


	[SerializeField]
	AnimationCurve distortionCurve;

	[SerializeField]
	bool use1DDistortionMap = false;
	
	Texture2D distortionTexture;
	Material material;
	/// <summary>
	/// A curve assigned here lasts only until HMDType is set or the inspector validates, unless the
	/// type is CUSTOM.
	/// </summary>
	public AnimationCurve DistortionCurve{
		get{
			return distortionCurve;
		}
		set{
			distortionCurve = value;
			SetDirty ();
		}
	}

	public void SetDirty(){
		dirty = true;
	}

	public enum HMD_TYPE{
		HACOSCO,
		HACOSCO_DX,
		GOOGLE_CARDBOARD,
		SOYAN,
		CUSTOM
	}
	[SerializeField]
	HMD_TYPE hmdType = HMD_TYPE.HACOSCO_DX;

	float deg2Tan(float x){
		return Mathf.Tan (Mathf.Deg2Rad * x);
	}

	void updateHMD(){
		// Each preset replaces the curve with two keys: zero at the centre with a flat slope, and
		// a preset end point whose incoming slope comes from an angle in degrees. CUSTOM keeps the
		// existing curve.
		if (hmdType != HMD_TYPE.CUSTOM) {
			Keyframe[] keyframes = new Keyframe[2];
			keyframes[0] = new Keyframe(0,0);
			keyframes[0].outTangent = 0;
			if(hmdType == HMD_TYPE.HACOSCO){
				keyframes[1] = new Keyframe(2.291022f,-0.08705914f);
				keyframes[1].inTangent = deg2Tan(-2.582123f);
			}else if(hmdType == HMD_TYPE.HACOSCO_DX){
				keyframes[1] = new Keyframe(2.107753f,-0.09912411f);
				keyframes[1].inTangent = deg2Tan(-3.774765f);

			}else if(hmdType == HMD_TYPE.GOOGLE_CARDBOARD){
				keyframes[1] = new Keyframe(1.564115f,-0.135813f);
				keyframes[1].inTangent = deg2Tan(-6.025354f);
				
			}else if(hmdType == HMD_TYPE.SOYAN){
				keyframes[1] = new Keyframe(2.896474f,-0.09693874f);
				keyframes[1].inTangent = deg2Tan(-2.5f);
			}else{
				Debug.LogWarning("Wrong HMD Type! ["+hmdType+"]");
			}
			distortionCurve = new AnimationCurve(keyframes);
		}
		// Marks the texture dirty for CUSTOM as well, so inspector edits to a custom curve also
		// cause a refill.
		SetDirty ();
	}

	public HMD_TYPE HMDType{
		get{
			return hmdType;
		}
		set{
			hmdType = value;
			updateHMD ();
		}
	}


	float evaluate(float x){
		return distortionCurve.Evaluate (x);
	}

	void updateDistortionTexture_1D(Texture2D texture){
		
		// The square root of 2, the distance from the centre to a corner in the normalised range
		// of -1 to 1.
		float magnitude = Vector2.one.magnitude;
		
		for (int i = 0; i < DISTORTION_TEX_LENGTH; i++) {
			
			// For example, texel 1024 samples the curve at a radius of about 1024 × 1.414 / 2048 ≈
			// 0.707.
			float x = evaluate (i * magnitude / DISTORTION_TEX_LENGTH);
			
			
			float hiBit = 0;
			float loBit = 0;
			
			
			float sign = 1;
			if (x < 0) {
				x = -x;
				sign = -1;
			}
			
			// Maps a sign of -1 or 1 to 0 or 1 so that it fits a colour channel.
			sign = sign * 0.5f + 0.5f;
			
			float log = Mathf.Log (x, 2);
			// Splits the magnitude into a mantissa and a power of 2. For 0.1, log2 is about -3.32;
			// the cast truncates toward zero, so n = -3. That gives a hiBit of about 0.80, and a
			// loBit of 125/255, which stores the exponent offset by 128.
			int n = (int)log;
			
			
			hiBit = Mathf.Pow (2, log - n);
			loBit = (n + 128) / 255.0f;
			
			Color dstColor = new Color (hiBit, loBit, sign, 1);
			
			
			texture.SetPixel (i, 0, dstColor);
		}
		
		texture.Apply ();
	}

	void updateDistortionTexture_2D(Texture2D texture){
		int width = texture.width;
		int height = texture.height;
		
		float hw = width / 2f;
		float hh = height / 2f;
		
		for (int y = 0; y < height; y++) {
			for (int x = 0; x < width; x++) {


				// Maps the pixel to the range -1 to 1 around the screen centre, so the radius is 0
				// at the centre and the square root of 2 at the corners.
				Vector2 position = new Vector2((x-hw)/hw,(y-hh)/hh);

				float distance = evaluate (position.magnitude);
		        
				// Dividing by one plus the curve value scales the point along its radius. At
				// radius 1, a curve value of -0.05 moves the point to about 1.053.
				float screenX = position.x / (1 + distance);
				float screenY = position.y / (1 + distance);
				
				
				float screenDiffX = screenX-position.x;
				float screenDiffY = screenY-position.y;

				

				float alpha = 1;

				// Adds the displacement to the pixel's texture coordinate in the range 0 to 1; if
				// the result falls outside that range, alpha 0 marks the pixel.
				float screenTexposX=(float)x / width + screenDiffX;
				float screenTexposY=(float)y / height + screenDiffY;				
				if ((screenTexposX < 0) || (1 < screenTexposX)||(screenTexposY < 0)||(1 < screenTexposY)) {
					alpha = 0;
				}			
				
				
				float hiBit = 0;
				float loBit = 0;				
				
				float sign = 1;
				
				if (distance < 0) {
					distance = -distance;
					sign = -1;
				}
				

				float log = Mathf.Log (distance, 2);
				int n = (int)log;
				
				
				hiBit = Mathf.Pow (2, log - n);
				loBit = (n + 128) / 255.0f;
				
				Color dstColor = new Color (hiBit, loBit, sign, alpha);

				texture.SetPixel(x, y,dstColor);
			}
		}

		texture.Apply ();
	}

	void updateDistortionTexture(Texture2D texture){
		
		if (use1DDistortionMap) {
			updateDistortionTexture_1D (texture);
		}else{
			updateDistortionTexture_2D (texture);
		}
	}

	/// <summary>
	/// Called from Start. The 1D map ignores the camera size and is always 2048 by 1, while the 2D
	/// map matches the camera's pixel size. Clamp wrapping and point filtering make each lookup
	/// read one stored value rather than a blend of packed neighbours.
	/// </summary>
	Texture2D generateDistortionTexture(int width,int height){ 
		
		Texture2D texture = null;
		if (SystemInfo.SupportsTextureFormat (TextureFormat.RGB24)) {
			if (use1DDistortionMap) {
				texture = new Texture2D (DISTORTION_TEX_LENGTH, 1, TextureFormat.RGB24, false, true);
			} else {
				texture = new Texture2D (width, height, TextureFormat.RGBA32, false, true);
			}

			if(texture != null){
				texture.wrapMode = TextureWrapMode.Clamp;
				texture.filterMode = FilterMode.Point;
				updateDistortionTexture (texture);
			}else{
				Debug.LogWarning("Distortion Texture could not generated!");
			}
		}else{
			Debug.LogWarning("Texture format 'RGB24' is not supported!");
		}
		return texture;
	}

	// Update is called once per frame
	void Update () {
		if (dirty && distortionTexture != null) {
			// Refills the existing texture rather than creating a new one, so the material's
			// _DistMap binding stays valid; before Start, or without the shader, the texture is null.
			updateDistortionTexture(distortionTexture);
			dirty = false;
		}
	}

	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		// Without the shader no material is made, so the image passes through as it is.
		if (material == null) {
			Graphics.Blit(source,destination);
			return;
		}
		// The frame rendered by the camera goes in as _MainTex, and the material remaps it using
		// the _DistMap bound in Start.
		material.SetTexture("_MainTex",source);
		Graphics.Blit(source,destination,material);
	}

	// Use this for initialization
	void Start () {
		// Turning the 1D variant off here, before the shader name is chosen, makes Android always
		// use the 2D shader and map.
		if (use1DDistortionMap&&Application.platform == RuntimePlatform.Android) {
			Debug.LogWarning ("use1DDistortionMap is not supported on Android.");
			use1DDistortionMap = false;
		}
		
		string shaderName = "LCVRKit/LCVRLens";
		if (use1DDistortionMap) {
			shaderName = "LCVRKit/LCVRLens1D";
		}
		Shader shader = Shader.Find (shaderName);
		if (shader != null) {
			
			Camera centerCamera = GetComponent<Camera>();
			if(centerCamera != null){
				material = new Material (shader);
				// The generated texture is also kept in distortionTexture so that Update can
				// refill it in place.
				material.SetTexture ("_DistMap", distortionTexture = generateDistortionTexture (centerCamera.pixelWidth, centerCamera.pixelHeight));	
			}
		}else{
			Debug.LogWarning("LCVRLens shader not found!");
		}
	}

	void Awake(){

	}

	void OnValidate(){
		// Inspector edits re-apply the selected preset, so hand edits to the curve are overwritten
		// unless the type is CUSTOM.
		updateHMD ();
	}
	
}
