using UnityEngine;

/// <summary>
/// The energy a level costs, kept in PlayerPrefs; full on a fresh install.
/// </summary>
public class EnergyHandler : SingeltonBase<EnergyHandler> {

	public const int MAX_ENERGY = 100;
	public const int ENERGY_PER_LEVEL = 20;
	private const string KEY = "Energy";

	public static EnergyHandler GetInstance()
	{
		return Instance;
	}

	private int getEnergy()
	{
		return PlayerPrefs.GetInt(KEY, MAX_ENERGY);
	}

	public bool isEnergyAvailable()
	{
		return getEnergy() >= ENERGY_PER_LEVEL;
	}

	// Retry consumes without a check, so the energy stops at zero.
	public void consumeEnergyForLevel()
	{
		PlayerPrefs.SetInt(KEY, Mathf.Max(0, getEnergy() - ENERGY_PER_LEVEL));
		Debug.Log("Energy left : " + getEnergy());
	}

	public void fillFullEnergy()
	{
		PlayerPrefs.SetInt(KEY, MAX_ENERGY);
	}

	/// <summary>
	/// 0 to 1: the top bar scales the energy bar's x to it.
	/// </summary>
	public float getEnergyInPercent()
	{
		return (float)getEnergy() / MAX_ENERGY;
	}
}
