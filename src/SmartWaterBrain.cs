/*
 * Drives a water material from inspector settings, in edit mode as well as in play. Start copies
 * the camera and light references, records the local height, tags the object and calls
 * InitShaders. InitShaders loads a table of surface materials and a table of underwater materials
 * from Resources, then picks one entry by watertype and the shared underwater flag. Each
 * LateUpdate makes that pick again, advances scroll offsets and flipbook frames from Time.time,
 * and pushes textures, colors and scaled settings into the chosen material. A switch on watertype
 * then applies per-type overrides before the material is assigned to the renderer. Static fields
 * publish the camera, main color and heights for other code.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]

public class SmartWaterBrain : MonoBehaviour {

	/// <summary>
	/// Selects the material slot in both loaded tables and the switch case in LateUpdate. Only
	/// indices 0 to 16 hold loaded materials, and Start forces 0 on Android when autosetup is set.
	/// </summary>
	public int watertype = 1;
	/// <summary>
	/// Shared by every instance. When true, InitShaders and LateUpdate take the underwater table
	/// instead of the surface table.
	/// </summary>
	static public bool statusunderwater;
	public GameObject mainTerrain;
	public Texture2D currentdepthmap;
	public int colorspace;
	public int antialias;
	public Shader currentshader;
	public Shader currentshadernonstatic;
	public Material currentmaterial;
	public Material[] storedmaterialwater;
	public Material[] storedmaterialunder;
	/// <summary>
	/// Captures currentmaterial on the first LateUpdate only, guarded by calledfirsttime, and is
	/// serialized even though it is private.
	/// </summary>
	[SerializeField]Material excurrentmaterial;
	public bool autosetup;
	public int depthmapmaxy;
	public float shininess;
	public float depthadjust;
	public float flow;
	public float distance;
	public float mix1;
	public float mix2;
	public float mix3;
	public float mix4;
	public bool fixedypos;
	public int foamonoff;
	public int wavesonoff;
	public float wavesamplitude;
	public float wavesintensity;
	public float wavesfrequency;
	public float wavesstepness;
	public float wavesspeed;
	public int debugonoff;
	/// <summary>
	/// When true, the hand-assigned currentmaterial is kept, and above water only its shader is
	/// read, instead of a table entry being swapped in.
	/// </summary>
	public bool materialindependant;
	public int depthmapreso = 1024;
	public float adjustborders = 1f;
	public int delayx = 10;
	public int delayxtemp;

	public float gamma = 2.2f;

	public Texture2D SmartWaterImage;
	public Texture2D DepthMap;
	public Texture[] caustics;
	public Texture[] mainwater;

	/// <summary>
	/// Time scale shared by the caustics flipbook, the twenty-times slower main-texture crossfade
	/// and the bend values.
	/// </summary>
	public int framesPerSecond = 10;
	public Camera mycam;
	static public Camera mycamstatic;
	public Light mysun;
	public Camera cam;
	public Light sun;
	/// <summary>
	/// Local y of this object as read in Start, published for all instances.
	/// </summary>
	static public float myposy;


	public float groundpower;
	public float waterthickness = 1f;
	/// <summary>
	/// Scroll rates. LateUpdate divides them by 10000 and accumulates the results in movexi and
	/// moveyi, which reach the shader as _MovX and _MovY.
	/// </summary>
	public float movex;
	public float movey;
	public float depthfactor;
	float movexi;
	float moveyi;

	public Texture2D fresnelTexture;
	public Texture2D foamTexture;
	public Texture2D reflectionTexture;
	static public RenderTexture reflectionTexturePRO;
	public Texture2D bumpTexture;
	public Texture2D maintexTexture;
	public Texture2D maintexTexture1;
	static public Texture2D causticsTexture;
	public Color causticsColor;
	public Color specularColor;
	public Color mainColor;
	static public Color staticmainColor;
	public Color underColor;
	public float transparency;
	public Color sunColor;
	public float refractionpower;
	public float specular;
	public float sunpower;
	public float sunhalo;
	public float sunspread;
	public float causticpower;
	public float reflectionpower = 0.5f;
	public float causticsize = 0.5f;
	public float foamsize = 0.5f;
	public float reflectionsize = 0.5f;
	/// <summary>
	/// A value of 0 is replaced with 1000 at the start of each LateUpdate.
	/// </summary>
	public float texturesize = 1f;
	public float disturbance = 1f;
	public float strenght;
	public float foamstrenght;
	public float turbulance;
	public float coastalfade;
	public object depthtransparency;
	public float distancefogadjust = 0.1f;
	static public float stepjump = 10f;
	private Shader shader;
	private Color savefogcolor;
    private float savefogdensity;
    private float savefogstart;
    private float savefogend;
    private Material saveskybox;
    private bool status = true;
    private float gali = 1;
    private Vector3 savescale;
    public int index;
    public int index1;
    public float indexf1;
    /// <summary>
    /// Accumulates a slow sine each frame while fixedypos is set, and nothing here resets it.
    /// </summary>
    static public float posy;
    public int bounce;
    public int sw;
    /// <summary>
    /// Stays 0 until the first LateUpdate, which records excurrentmaterial and sets it to 1.
    /// </summary>
    public int calledfirsttime;



	public virtual void Start(){

		// The copied camera and light are not read here; LateUpdate reads mycam and mysun
		// directly, so those two must be assigned.
		cam = mycam;
		sun = mysun;
		myposy = transform.localPosition.y;
		// Assigning a tag that is not defined in the project's tag list throws, so the
		// "SmartWater" tag must exist.
		gameObject.tag = "SmartWater";
		if(autosetup){
			
			if(Application.platform == RuntimePlatform.Android){
				watertype = 0;
			}

		}
		InitShaders();

	}

	/// <summary>
	/// Underwater material paths, one per watertype. Every entry names the same asset, so all types
	/// share one underwater material.
	/// </summary>
	string[] pathsu = {"Materials Private/Under/SmartwaterUnderGL2", "Materials Private/Under/SmartwaterUnderGL2","Materials Private/Under/SmartwaterUnderGL2","Materials Private/Under/SmartwaterUnderGL2","Materials Private/Under/SmartwaterUnderGL2","Materials Private/Under/SmartwaterUnderGL2","Materials Private/Under/SmartwaterUnderGL2","Materials Private/Under/SmartwaterUnderGL2","Materials Private/Under/SmartwaterUnderGL2","Materials Private/Under/SmartwaterUnderGL2","Materials Private/Under/SmartwaterUnderGL2","Materials Private/Under/SmartwaterUnderGL2","Materials Private/Under/SmartwaterUnderGL2","Materials Private/Under/SmartwaterUnderGL2","Materials Private/Under/SmartwaterUnderGL2","Materials Private/Under/SmartwaterUnderGL2","Materials Private/Under/SmartwaterUnderGL2"};



	/// <summary>
	/// Surface material paths indexed by watertype. Entries 13 to 16 all name the same asset.
	/// </summary>
	string[] pathmaterial = {"Materials Private/Mobile/SmartWaterPlaneBasic1g","Materials Private/Mobile/SmartWaterPlaneBasic2g","Materials Private/Basic/SmartWaterPlaneBasic3g","Materials Private/Basic/SmartWaterPlaneBasic4g","Materials Private/Mobile/SmartWaterGL11-1Pass","Materials Private/Mobile/SmartWaterGL11-2Pass","Materials Private/Cartoon/SmartWaterCartoon1","Materials Private/Pro/SmartWaterPlanePro1","Materials Private/Pro/SmartWaterPlanePro2","Materials Private/Pro/SmartWaterPlanePro3","Materials Private/Pro/SmartWaterPlanePro4","Materials Private/Pro/SmartWaterPlanePro5","Materials Private/Pro/SmartWaterPlanePro6","Materials Private/Pro/SmartWaterPlanePro7","Materials Private/Pro/SmartWaterPlanePro7","Materials Private/Pro/SmartWaterPlanePro7","Materials Private/Pro/SmartWaterPlanePro7"};

	public virtual void InitShaders(){



		// The arrays are one longer than the path list. The loops below load every path, so only
		// the last slot stays null.
		storedmaterialwater = new Material[pathmaterial.Length+1];
		storedmaterialunder = new Material[pathmaterial.Length+1];	
		
		for(int i=0;i < pathmaterial.Length;i++){

			// Resources.Load returns null for a path it cannot find. That leaves the slot empty,
			// and LateUpdate then calls InitShaders again.
			storedmaterialwater[i] = (Material)Resources.Load(pathmaterial[i], typeof(Material));


		}

		for(int i=0;i < pathsu.Length;i++){
			
			storedmaterialunder[i] = (Material)Resources.Load(pathsu[i], typeof(Material));
			
			
		}




		// Underwater selection leaves the shader field untouched. Above water, currentshader is
		// always taken from whichever material ends up current.
		if(SmartWaterBrain.statusunderwater){
			if(materialindependant==false){
				currentmaterial = storedmaterialunder[watertype];
			}
			Debug.Log("Material Independant");
			
		}else{
			if(materialindependant==true){
				// Needs a material already assigned in the inspector, because with
				// materialindependant set nothing in this branch supplies one.
				currentshader = currentmaterial.shader;
				
			}else{
				currentmaterial = storedmaterialwater[watertype];
				currentshader = currentmaterial.shader;
			}
			
		}
		
		

	}


	/// <summary>
	/// Runs after every Update in the frame. It publishes static values, advances animation state,
	/// chooses the material, writes shared properties, then writes per-type overrides, so later
	/// writes win over earlier ones.
	/// </summary>
	public virtual void LateUpdate(){

		SmartWaterBrain.mycamstatic = mycam;
		if(texturesize == 0)
			texturesize = 1000;


		SmartWaterBrain.staticmainColor = mainColor;




		if(calledfirsttime == 0){
			excurrentmaterial = currentmaterial;
			calledfirsttime = 1;
		}
		
		currentshadernonstatic = currentshader;
		
		
		// This block and the identical one below both run. Offsets therefore grow by movex/5000
		// per frame, so movex 1 at 60 frames gives 0.012 after one second, and the frame lookups
		// are simply computed twice.
		movexi += movex/10000;
		moveyi += movey/10000;
		
		
		// The caustics flipbook advances framesPerSecond frames per second and wraps. At 10 fps,
		// Time.time 7.3 gives 73, and with 8 textures 73 % 8 = 1, so frame 1.
		index = (int)((Time.time*framesPerSecond)%caustics.Length);
		
		causticsTexture = caustics[index] as Texture2D;
		
		
		
		
		// The modulo uses Length-1 so that index1+1 below stays in range, and mainwater therefore
		// needs at least two entries.
		index1 = (int)(((Time.time*framesPerSecond)/20)%(mainwater.Length-1));
		
		maintexTexture = mainwater[index1] as Texture2D;
		


		movexi += movex/10000;
		moveyi += movey/10000;
		
		
		index = (int)((Time.time*framesPerSecond)%caustics.Length);
		
		causticsTexture = caustics[index] as Texture2D;
		
		
		
		
		index1 = (int)(((Time.time*framesPerSecond)/20)%(mainwater.Length-1));
		
		maintexTexture = mainwater[index1] as Texture2D;
		
		// Fraction between index1 and index1+1, sent as _Mix. At 10 fps and Time.time 7.3: 73/20 =
		// 3.65, and with five textures 3.65 % 4 gives index1 3, indexf1 0.65 and maintexTexture1
		// mainwater[4].
		indexf1 = ((Time.time*framesPerSecond)/20)%1;
		
		maintexTexture1 = mainwater[index1+1] as Texture2D;
		
		
		// Adds a small wobble by writing sine and cosine values of at most 0.0005 straight into
		// the z and then the x component of the rotation, reading the rotation back in between.
		if(fixedypos){
			
			SmartWaterBrain.posy +=  Mathf.Sin(Time.time/4);
			Quaternion rotation = transform.rotation;
			rotation.z = Mathf.Sin(Time.time)*0.0005f;
			transform.rotation = rotation;
			
			rotation = transform.rotation;
			rotation.x = Mathf.Cos(Time.time)*0.0005f;
			transform.rotation = rotation;
			
			
			
		}
		
		
		
		
		
		
		
		
		
		// Reloads both tables when the slot for the current type is empty, for example when no
		// load has filled it yet.
		if(storedmaterialwater[watertype] == null)
			InitShaders();
		
		
		
		// Repeats the InitShaders selection every frame, so changing watertype or the underwater
		// flag takes effect on the next LateUpdate.
		if(SmartWaterBrain.statusunderwater){
			if(materialindependant==false){
				currentmaterial = storedmaterialunder[watertype];
			}
			
		}else{
			if(materialindependant==true){
				currentshader = currentmaterial.shader;
				
			}else{
				currentmaterial = storedmaterialwater[watertype];
				currentshader = storedmaterialwater[watertype].shader;
			}
			
		}
		
		// The depth map is written for every type, ahead of the type checks below.
		currentmaterial.SetTexture("_DepthMap",currentdepthmap);
		
		
		
		// True for types 0 to 4 and 7 upward, so types 5 and 6 skip this block. The inner checks
		// then leave out type 7 for the main textures, and every type from 9 up for the reflection
		// texture.
		if(watertype < 5 || watertype > 6)
		{
			if(watertype != 7)
			{
			currentmaterial.SetFloat("_Mix",indexf1);
			currentmaterial.SetTexture("_MainTex",maintexTexture);
			currentmaterial.SetTexture("_MainTex1",maintexTexture1);	
			
				if(watertype < 9){
				currentmaterial.SetTexture("_ReflectionTex",reflectionTexture);
					
				}
				
			}
		

		
		// Still inside the outer watertype check, so types 5 and 6 never receive any of these
		// shared properties, only their switch cases.
		currentmaterial.SetTexture("_Caustics",causticsTexture);
		currentmaterial.SetTexture("_Bump",bumpTexture);
		currentmaterial.SetTexture("_Fresnel",fresnelTexture);
		currentmaterial.SetColor("_WaterColor",mainColor);		
		// Colors are multiplied by the light's color so tints follow the sun; mysun must be
		// assigned.
		currentmaterial.SetColor("_CausticsColor", causticsColor*mysun.color);
		currentmaterial.SetColor("_SpecularColor", specularColor*mysun.color*0.5f);
		currentmaterial.SetColor("_SunColor", mysun.color*5);
		
		// Sent inverted here. Types 0, 1 and 6 resend the raw sunspread in the switch, which
		// overwrites this value.
		currentmaterial.SetFloat("_SunSpread", 1-sunspread);	
		currentmaterial.SetFloat("_Transparency", transparency);
		
		currentmaterial.SetFloat("_Specular", specular);
		currentmaterial.SetFloat("_MovX", movexi);
		
		
		
		currentmaterial.SetFloat("_MovY", moveyi);
		currentmaterial.SetFloat("_SunHalo", 2-sunhalo);
		currentmaterial.SetFloat("_CausticSize", causticsize);
		currentmaterial.SetFloat("_FoamSize", foamsize);
		// Example: reflectionsize 0.5 reaches the shader as 50.
		currentmaterial.SetFloat("_ReflectionSize", reflectionsize*100);
		currentmaterial.SetFloat("_TextureSize", texturesize);
		currentmaterial.SetFloat("_RefractionPower", refractionpower);
		currentmaterial.SetFloat("_ReflectionPower", reflectionpower);
		currentmaterial.SetVector("_SunPosition", mysun.transform.position);
		currentmaterial.SetFloat("_SunPower", sunpower);
		currentmaterial.SetFloat("_Shininess", shininess);
		currentmaterial.SetFloat("_CausticPower", causticpower*2);
		// The bend pair rotates slowly on a circle offset by the scroll values. At 10 fps and
		// Time.time 100, the angle is 100*10/1000*0.5 = 0.5, so _BendA is cos 0.5 - 0.5, about
		// 0.378 plus movexi.
		currentmaterial.SetFloat("_BendA", Mathf.Cos((((Time.time) * framesPerSecond)/1000)*0.5f)-0.5f+movexi);
		currentmaterial.SetFloat("_BendB", Mathf.Sin((((Time.time) * framesPerSecond)/1000)*0.5f)+0.5f+moveyi);
		currentmaterial.SetTexture("_Foam",foamTexture);
		currentmaterial.SetFloat("_FoamStrenght", foamstrenght);
		// Inverted against 10, so depthfactor 3 becomes 7.
		currentmaterial.SetFloat("_DepthFactor",10-depthfactor);
		currentmaterial.SetFloat("_DistanceFogAdjust",distancefogadjust);
		currentmaterial.SetColor("_UnderColor",(underColor*4));
		currentmaterial.SetFloat("_Disturbance", disturbance/10000231);
		currentmaterial.SetFloat("_Turbulance", turbulance);
		// Camera position is taken from mycam, which must be assigned.
		currentmaterial.SetVector("_CameraPosition",mycam.transform.position);
		currentmaterial.SetFloat("_CoastalFade",coastalfade/5);
		currentmaterial.SetFloat("_SunLight",mysun.intensity);	
		currentmaterial.SetFloat("_FoamOnOff",foamonoff);
		currentmaterial.SetFloat("_Flow",flow);
		
		
		
		
		
	}
	

		// Runs for every type after the shared block, so these writes replace earlier ones. Types
		// 0 and 1, for example, resend sunspread uninverted and foam strength multiplied by 5.
		switch(watertype){
			
		case 0:{
			
			currentmaterial.SetFloat("_FoamStrenght", foamstrenght*5);
			currentmaterial.SetFloat("_SunSpread", sunspread);	
			
			break;
		}
			
		case 1:{
			
			currentmaterial.SetFloat("_FoamStrenght", foamstrenght*5);
			currentmaterial.SetFloat("_SunSpread", sunspread);	
			
			break;
		}
			
		case 2:{
			
			currentmaterial.SetFloat("_SunPower", sunpower);
			currentmaterial.SetFloat("_FoamStrenght", foamstrenght);
			currentmaterial.SetFloat("_SunSpread", 1-sunspread);	
			currentmaterial.SetFloat("_Gamma", gamma);
			// Float division, so distance 0 yields positive infinity rather than an exception.
			// Distance 4 gives 0.25.
			currentmaterial.SetFloat("_Distance", 1/distance);
			currentmaterial.SetFloat("_Mix1", mix1*0.2f);
			currentmaterial.SetFloat("_Mix3", mix3*0.3f);
			currentmaterial.SetFloat("_Mix4", mix4*0.2f);
			
			break;
		}
			
		case 3:{
			
			currentmaterial.SetFloat("_SunPower", sunpower);
			currentmaterial.SetFloat("_FoamStrenght", foamstrenght);
			currentmaterial.SetFloat("_SunSpread", 1-sunspread);	
			currentmaterial.SetFloat("_Gamma", gamma);
			currentmaterial.SetFloat("_Distance", 1/distance);
			currentmaterial.SetFloat("_Mix1", mix1*0.2f);
			currentmaterial.SetFloat("_Mix3", mix3*0.3f);
			currentmaterial.SetFloat("_Mix4", mix4*0.2f);
			currentmaterial.SetFloat("_WavesOnOff", wavesonoff);
			
			// Wave inputs are rescaled before upload. Amplitude 1 becomes 10, frequency 1 becomes
			// 0.05 and speed 1 becomes 0.2.
			currentmaterial.SetFloat("_WavesAmplitude", wavesamplitude*10);
			
			currentmaterial.SetFloat("_WavesFrequency", wavesfrequency*0.05f);
			currentmaterial.SetFloat("_WavesStepness", wavesstepness);
			currentmaterial.SetFloat("_WavesSpeed", wavesspeed*0.2f);
			currentmaterial.SetFloat("_GerstnerIntensity", wavesintensity);
			
			
			break;
		}
			
			
			
		case 4:{
			
			// Type 4 reuses the caustics flipbook as _MainTex and binds a separate set of color
			// names, all tinted by the sun color.
			currentmaterial.SetFloat("_Transparency", transparency*1.5f);
			
			currentmaterial.SetTexture("_MainTex",causticsTexture);
			currentmaterial.SetTexture("_BumpTex",bumpTexture);
			
			currentmaterial.SetColor("_Color",underColor*mysun.color);
			currentmaterial.SetColor("_Emission",causticsColor*mysun.color);
			currentmaterial.SetColor("_SpecColor",mainColor*mysun.color);
			
			// Tiling shrinks as causticsize grows. Causticsize 0.5 gives 500 - 25 = 475 repeats on
			// each axis.
			currentmaterial.SetTextureScale("_MainTex",new Vector2(500-(causticsize*50),500-(causticsize*50)));
			currentmaterial.SetTextureScale("_BumpTex",new Vector2(500-(causticsize*50),500-(causticsize*50)));
			
			
			
			break;
		}
			
		// Type 5 skipped the shared block, so apart from the depth map this case is everything its
		// material receives.
		case 5:{
			
			currentmaterial.SetFloat("_Transparency", transparency);
			
			currentmaterial.SetTexture("_MainTex",maintexTexture);
			currentmaterial.SetTexture("_BumpTex",causticsTexture);
			
			currentmaterial.SetFloat("_Transparency", transparency);
			currentmaterial.SetFloat("_Blend", 1-causticpower);
			
			currentmaterial.SetColor("_Color",mainColor*mysun.color);
			currentmaterial.SetColor("_Emission",causticsColor*mysun.color);
			currentmaterial.SetColor("_SpecColor",specularColor);
			
			currentmaterial.SetTextureScale("_MainTex",new Vector2(500-(causticsize*50),500-(causticsize*50)));
			currentmaterial.SetTextureScale("_BumpTex",new Vector2(500-(causticsize*50),500-(causticsize*50)));
			
			break;
		}
			
		// Type 6 also skipped the shared block, so its material gets only the depth map and these
		// four values.
		case 6:{
			
			currentmaterial.SetFloat("_SunPower", sunpower);
			currentmaterial.SetFloat("_FoamStrenght", foamstrenght*5);
			currentmaterial.SetFloat("_SunSpread", sunspread);	
			currentmaterial.SetFloat("_Gamma", gamma);
			
			break;
		}
			
			
		case 7:{
			
			currentmaterial.SetFloat("_SunPower", sunpower);
			currentmaterial.SetFloat("_FoamStrenght", foamstrenght*5);
			currentmaterial.SetFloat("_SunSpread", 1-sunspread);	
			currentmaterial.SetFloat("_Gamma", gamma);
			currentmaterial.SetFloat("_GroundPower",groundpower);
			currentmaterial.SetFloat("_Strenght",strenght);
			currentmaterial.SetFloat("_Distance", 1/distance);
			currentmaterial.SetFloat("_Mix1", mix1*0.2f);
			currentmaterial.SetFloat("_Mix2", mix2*0.2f);
			currentmaterial.SetFloat("_Mix3", mix3*0.3f);
			currentmaterial.SetFloat("_Mix4", mix4*0.2f);
			
			
			break;
		}
			
		case 8:{
			Debug.Log("version 8");
			currentmaterial.SetFloat("_SunPower", sunpower);
			currentmaterial.SetFloat("_FoamStrenght", foamstrenght*5);
			currentmaterial.SetFloat("_SunSpread", 1-sunspread);	
			currentmaterial.SetFloat("_Gamma", gamma);
			currentmaterial.SetFloat("_GroundPower",groundpower);
			currentmaterial.SetFloat("_Strenght",strenght);
			currentmaterial.SetFloat("_Distance", 1/distance);
			currentmaterial.SetFloat("_Mix1", mix1*0.2f);
			currentmaterial.SetFloat("_Mix2", mix2*0.2f);
			currentmaterial.SetFloat("_Mix3", mix3*0.3f);
			currentmaterial.SetFloat("_Mix4", mix4*0.2f);
			
			
			break;
		}
			
		case 9:{
			currentmaterial.SetFloat("_SunPower", sunpower);
			currentmaterial.SetFloat("_FoamStrenght", foamstrenght*5);
			currentmaterial.SetFloat("_SunSpread", 1-sunspread);	
			currentmaterial.SetFloat("_Gamma", gamma);
			currentmaterial.SetFloat("_GroundPower",groundpower);
			currentmaterial.SetFloat("_Strenght",strenght);
			currentmaterial.SetFloat("_Distance", 1/distance);
			currentmaterial.SetFloat("_Mix1", mix1*0.2f);
			currentmaterial.SetFloat("_Mix2", mix2*0.2f);
			currentmaterial.SetFloat("_Mix3", mix3*0.3f);
			currentmaterial.SetFloat("_Mix4", mix4*0.2f);
			
			break;
		}
			
		case 10:{
			currentmaterial.SetFloat("_SunPower", sunpower);
			currentmaterial.SetFloat("_FoamStrenght", foamstrenght*5);
			currentmaterial.SetFloat("_SunSpread", 1-sunspread);	
			currentmaterial.SetFloat("_Gamma", gamma);
			currentmaterial.SetFloat("_GroundPower",groundpower);
			currentmaterial.SetFloat("_Strenght",strenght);
			currentmaterial.SetFloat("_Distance", 1/distance);
			currentmaterial.SetFloat("_Mix1", mix1*0.2f);
			currentmaterial.SetFloat("_Mix2", mix2*0.2f);
			currentmaterial.SetFloat("_Mix3", mix3*0.3f);
			currentmaterial.SetFloat("_Mix4", mix4*0.2f);
			
			break;
		}
			
		case 11:{
			currentmaterial.SetFloat("_SunPower", sunpower);
			currentmaterial.SetFloat("_FoamStrenght", foamstrenght*5);
			currentmaterial.SetFloat("_SunSpread", 1-sunspread);	
			currentmaterial.SetFloat("_Gamma", gamma);
			currentmaterial.SetFloat("_GroundPower",groundpower);
			currentmaterial.SetFloat("_Strenght",strenght);
			currentmaterial.SetFloat("_Distance", 1/distance);
			currentmaterial.SetFloat("_Mix1", mix1*0.2f);
			currentmaterial.SetFloat("_Mix2", mix2*0.2f);
			currentmaterial.SetFloat("_Mix3", mix3*0.3f);
			currentmaterial.SetFloat("_Mix4", mix4*0.2f);
			
			break;
		}
			
		case 12:{
			
			currentmaterial.SetFloat("_SunPower", sunpower);
			currentmaterial.SetFloat("_FoamStrenght", foamstrenght);
			currentmaterial.SetFloat("_SunSpread", 1-sunspread);	
			currentmaterial.SetFloat("_Gamma", gamma);
			currentmaterial.SetFloat("_GroundPower",groundpower);
			currentmaterial.SetFloat("_Strenght",strenght);
			currentmaterial.SetFloat("_Flow",flow);
			currentmaterial.SetFloat("_Distance", 1/distance);
			currentmaterial.SetFloat("_Mix1", mix1*0.2f);
			currentmaterial.SetFloat("_Mix2", mix2*0.2f);
			currentmaterial.SetFloat("_Mix3", mix3*0.3f);
			currentmaterial.SetFloat("_Mix4", mix4*0.2f);
			// Types 12 to 14 replace the shared scroll values with one fifth of the accumulated
			// offsets.
			currentmaterial.SetFloat("_MovX", movexi*0.2f);
			currentmaterial.SetFloat("_MovY", moveyi*0.2f);
			currentmaterial.SetFloat("_WavesOnOff", wavesonoff);
			currentmaterial.SetFloat("_WavesAmplitude", wavesamplitude*10);
			currentmaterial.SetFloat("_WavesFrequency", wavesfrequency*0.05f);
			currentmaterial.SetFloat("_WavesStepness", wavesstepness);
			currentmaterial.SetFloat("_WavesSpeed", wavesspeed*0.2f);
			currentmaterial.SetFloat("_GerstnerIntensity", wavesintensity);
			
			
			
			
			break;
		}
			
			
		case 13:{
			
			currentmaterial.SetFloat("_SunPower", sunpower);
			currentmaterial.SetFloat("_FoamStrenght", foamstrenght);
			currentmaterial.SetFloat("_SunSpread", 1-sunspread);	
			currentmaterial.SetFloat("_Gamma", gamma);
			currentmaterial.SetFloat("_GroundPower",groundpower);
			currentmaterial.SetFloat("_Strenght",strenght);
			currentmaterial.SetFloat("_Flow",flow);
			currentmaterial.SetFloat("_Distance", 1/distance);
			currentmaterial.SetFloat("_Mix1", mix1*0.2f);
			currentmaterial.SetFloat("_Mix2", mix2*0.2f);
			currentmaterial.SetFloat("_Mix3", mix3*0.3f);
			currentmaterial.SetFloat("_Mix4", mix4*0.2f);
			currentmaterial.SetFloat("_MovX", movexi*0.2f);
			currentmaterial.SetFloat("_MovY", moveyi*0.2f);
			currentmaterial.SetFloat("_WavesOnOff", wavesonoff);
			currentmaterial.SetFloat("_WavesAmplitude", wavesamplitude*10);
			currentmaterial.SetFloat("_WavesFrequency", wavesfrequency*0.05f);
			currentmaterial.SetFloat("_WavesStepness", wavesstepness);
			currentmaterial.SetFloat("_WavesSpeed", wavesspeed*0.2f);
			currentmaterial.SetFloat("_GerstnerIntensity", wavesintensity);
			
			break;
		}
			
		case 14:{
			
			currentmaterial.SetFloat("_SunPower", sunpower);
			currentmaterial.SetFloat("_FoamStrenght", foamstrenght);
			currentmaterial.SetFloat("_SunSpread", 1-sunspread);	
			currentmaterial.SetFloat("_Gamma", gamma);
			currentmaterial.SetFloat("_GroundPower",groundpower);
			currentmaterial.SetFloat("_Strenght",strenght);
			currentmaterial.SetFloat("_Flow",flow);
			currentmaterial.SetFloat("_Distance", 1/distance);
			currentmaterial.SetFloat("_Mix1", mix1*0.2f);
			currentmaterial.SetFloat("_Mix2", mix2*0.2f);
			currentmaterial.SetFloat("_Mix3", mix3*0.3f);
			currentmaterial.SetFloat("_Mix4", mix4*0.2f);
			currentmaterial.SetFloat("_MovX", movexi*0.2f);
			currentmaterial.SetFloat("_MovY", moveyi*0.2f);
			currentmaterial.SetFloat("_WavesOnOff", wavesonoff);
			currentmaterial.SetFloat("_WavesAmplitude", wavesamplitude*10);
			currentmaterial.SetFloat("_WavesFrequency", wavesfrequency*0.05f);
			currentmaterial.SetFloat("_WavesStepness", wavesstepness);
			currentmaterial.SetFloat("_WavesSpeed", wavesspeed*0.2f);
			currentmaterial.SetFloat("_GerstnerIntensity", wavesintensity);
			
			break;
		}
			
		}
		
		// The property writes above act on the material loaded from Resources itself, so every
		// renderer using that material sees them.
		if (Application.isPlaying)
			//Apply material if app is running
			renderer.material = currentmaterial;
		
		else
			// Set the material if running in design mode
			renderer.sharedMaterial = currentmaterial;
		
	}
	
	
	public virtual void OnDestroy(){
		

	}
	
	/// <summary>
	/// Returns the assigned DepthMap texture as it is, without reading the path, layer, size or
	/// offset arguments.
	/// </summary>
	public virtual Texture2D GenerateDepthMap(string path, string layer, int sizemap, float move){
		
		return(DepthMap);
		
		
	}
	
	
	public virtual void OnGUI(){
		
		
		
		
		
	}

	public virtual void Main() {}
}
