/*
 * On Android, attaches the current thread to the Java VM and requests a Tapjoy connect with
 * logging switched on; on other platforms nothing is requested. The result of the connect arrives
 * through two static plugin events. The component is subscribed to them only while it is enabled,
 * and it answers both by logging.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomTapJoyScript : MonoBehaviour
{


	static string ENABLE_LOGGING_ANDROID = "enable_logging";

	void Start()
	{
		
		if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJNI.AttachCurrentThread();
			
		}
		
		Dictionary<string, object> connectFlags = new Dictionary<string, object> ();
		
		if (Application.platform == RuntimePlatform.Android)
		{
			connectFlags.Add (ENABLE_LOGGING_ANDROID, true);
			
			TapjoyPlugin.RequestTapjoyConnect ("YOUR_TAPJOY_APP_ID", "YOUR_TAPJOY_SECRET_KEY", connectFlags);
		}

	}
	
	void OnEnable()
	{
		// Unity calls OnEnable before Start, so both handlers are attached before the connect
		// request is sent.
		TapjoyPlugin.connectCallSucceeded += HandleTapjoyConnectSuccess;
		TapjoyPlugin.connectCallFailed += HandleTapjoyConnectFailed;
	}
	
	void OnDisable()
	{
		TapjoyPlugin.connectCallSucceeded -= HandleTapjoyConnectSuccess;
		TapjoyPlugin.connectCallFailed -= HandleTapjoyConnectFailed;
	}
	
	public void HandleTapjoyConnectSuccess()
	{

		Debug.Log("C#: HandleTapjoyConnectSuccess");
	}

	public void HandleTapjoyConnectFailed()
	{
		Debug.Log("C#: HandleTapjoyConnectFailed");
	}

}
