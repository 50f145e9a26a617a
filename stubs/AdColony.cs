// Stand-in for the AdColony ad plugin (ad service not on this machine): keeps and logs the setup, shows no ads.
using UnityEngine;

/// The AdColony ad service; Configure keeps the setup.
public static class AdColony
{
	/// The app version given to Configure.
	public static string Version { get; private set; }
	/// The app id given to Configure.
	public static string AppId { get; private set; }
	/// The zone ids given to Configure.
	public static string[] ZoneIds { get; private set; }

	/// Sets the service up for the app and its ad zones; keeps and logs them.
	public static void Configure(string version, string appId, params string[] zoneIds)
	{
		Version = version;
		AppId = appId;
		ZoneIds = zoneIds != null ? (string[])zoneIds.Clone() : new string[0];
		Debug.Log("AdColony: configured version " + version + ", app " + appId + ", zones " + string.Join(", ", ZoneIds));
	}
}
