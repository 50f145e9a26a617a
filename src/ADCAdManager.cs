/*
 * Creates or finds a single AdColony setup component and, on Awake, passes its version, app id and
 * one zone id to AdColony.Configure.
 */
using UnityEngine;

public class ADCAdManager : MonoBehaviour {
	
	static ADCAdManager _instance;
	
	public string version = "1.1"; // update this if you make changes
	private string appId = string.Empty;
	
	/// <summary>
	/// Reuses an instance already in the scene; only if none exists does it build a new GameObject,
	/// and adding the component runs Awake and so configures AdColony.
	/// </summary>
	public static ADCAdManager Instance {
		get {
			if (_instance == null) {
				_instance = (ADCAdManager)FindObjectOfType (typeof(ADCAdManager));
				
				if (_instance == null) {
					_instance = new GameObject ("ADCAdManager").AddComponent<ADCAdManager> ();
				}
			}
			return _instance;
		}
	}

	void Awake () {
		appId = "YOUR_ADCOLONY_APP_ID";
		AdColony.Configure(version, appId, new string[] { "YOUR_ADCOLONY_ZONE_ID" });
	}
}
