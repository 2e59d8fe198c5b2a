// Stand-in for the Google Analytics plugin's GoogleAnalyticsV3 component (no analytics service here): the session and every hit are recorded in memory.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public bool SessionStarted;

	// Each hit as text, in order: "screen <name>", "transaction <id> ...", "event <category> ...".
	public readonly List<string> Hits = new List<string>();

	public void StartSession()
	{
		SessionStarted = true;
	}

	public void StopSession()
	{
		SessionStarted = false;
	}

	public void LogScreen(string title)
	{
		Hits.Add("screen " + title);
	}

	public void LogTransaction(string transID, string affiliation, double revenue, double tax, double shipping)
	{
		Hits.Add("transaction " + transID + " " + affiliation + " " + revenue + " " + tax + " " + shipping);
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Hits.Add("event " + eventCategory + " " + eventAction + " " + eventLabel + " " + value);
	}
}
