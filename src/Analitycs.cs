using UnityEngine;

//This script is responsible for sending analytics events using Google Analytics

public class Analitycs : MonoBehaviour {

	public static Analitycs analitycs;

	/// <summary>
	/// When false, googleAnalytics stays null and every log call does nothing.
	/// </summary>
	[SerializeField]
	bool isGoogleAnalytics;

	GoogleAnalyticsV4 googleAnalytics;


	void Awake()
	{
		if (analitycs != null)
		{
			DestroyImmediate (gameObject);
			return;
		}
		analitycs  = this;
		if (isGoogleAnalytics)
		{
			googleAnalytics = GetComponent<GoogleAnalyticsV4> ();
		}
		DontDestroyOnLoad(gameObject);
	}
	// Use this for initialization
	void Start ()
	{
		if (googleAnalytics != null)
		{
			// Session spans the app lifetime because this object survives scene loads.
			googleAnalytics.StartSession ();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	void OnApplicationPause(bool pauseStatus)
	{
	}

	void OnDestroy()
	{
		if (googleAnalytics != null)
		{
			googleAnalytics.StopSession ();
		}
	}

	public void LogScreen(string name)
	{
		if (googleAnalytics != null)
		{
			googleAnalytics.LogScreen (name);
		}
	}

	public void LogEvent(string category, string action, string label)
	{
		if (googleAnalytics != null)
		{
		// Every event is sent with a value of 1.
		googleAnalytics.LogEvent (category, action, label, 1);
		}
	}

}
