// Stand-in for the GameAnalytics plug-in: GA.API.Design.NewEvent and GA.API.Business.NewEvent
// print the event with Debug.Log instead of sending it.
using UnityEngine;

public static class GA
{
	public static readonly GA_API API = new GA_API();
}

public class GA_API
{
	public readonly GA_Design Design = new GA_Design();
	public readonly GA_Business Business = new GA_Business();
}

public class GA_Design
{
	public void NewEvent(string eventName)
	{
		Debug.Log("GA Design event: " + eventName);
	}

	public void NewEvent(string eventName, float eventValue)
	{
		Debug.Log("GA Design event: " + eventName + " value " + eventValue);
	}
}

public class GA_Business
{
	public void NewEvent(string eventName, string currency, int amount)
	{
		Debug.Log("GA Business event: " + eventName + " " + amount + " " + currency);
	}
}
