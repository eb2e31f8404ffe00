// Stand-in for the Tapjoy plug-in: TapjoyPlugin.RequestTapjoyConnect prints the request (app id and
// connect flags) and answers with connectCallSucceeded, as a connect that went through.
// Engine.OnReset drops the event handlers.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TapjoyPlugin
{
	public static event Action connectCallSucceeded;
	public static event Action connectCallFailed;

	static TapjoyPlugin()
	{
		Engine.OnReset += () => { connectCallSucceeded = null; connectCallFailed = null; };
	}

	public static void RequestTapjoyConnect(string appID, string secretKey, Dictionary<string, object> flags)
	{
		string text = "";
		if (flags != null)
			foreach (KeyValuePair<string, object> flag in flags)
				text += " " + flag.Key + "=" + flag.Value;
		Debug.Log("Tapjoy: connect " + appID + text);
		if (connectCallSucceeded != null)
			connectCallSucceeded();
	}
}
