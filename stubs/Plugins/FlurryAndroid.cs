// Stand-in for the Flurry Android analytics plug-in: records the session and each event.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryAndroid
{
	/// <summary>One logged event: its name and a copy of its parameters (null when it had none).</summary>
	public class LoggedEvent
	{
		public string name;
		public Dictionary<string, string> parameters;
	}

	/// <summary>The API key of the last onStartSession, null before one.</summary>
	public static string sessionApiKey;
	public static int sessionStarts;
	static List<LoggedEvent> mEvents;
	public static List<LoggedEvent> events
	{
		get { return mEvents ?? (mEvents = new List<LoggedEvent>()); }
	}

	public static void onStartSession(string apiKey, bool initializeInAppPurchases, bool useCrashReporting)
	{
		sessionApiKey = apiKey;
		sessionStarts++;
		Debug.Log("Flurry: session started");
	}

	public static void logEvent(string eventName)
	{
		logEvent(eventName, null);
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		LoggedEvent e = new LoggedEvent();
		e.name = eventName;
		e.parameters = parameters != null ? new Dictionary<string, string>(parameters) : null;
		events.Add(e);

		string text = "Flurry event: " + eventName;
		if (parameters != null)
			foreach (KeyValuePair<string, string> p in parameters) text += " " + p.Key + "=" + p.Value;
		Debug.Log(text);
	}
}
