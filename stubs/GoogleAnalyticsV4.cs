// Stand-in for the Google Analytics v4 plugin: prints each hit it would send.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour {
	public void StartSession() { Debug.Log("analytics session started"); }
	public void StopSession() { Debug.Log("analytics session stopped"); }
	public void LogScreen(string title) { Debug.Log("analytics screen: " + title); }

	public void LogEvent(string category, string action, string label, long value) {
		Debug.Log("analytics event: " + category + "/" + action + "/" + label + "/" + value);
	}
}
