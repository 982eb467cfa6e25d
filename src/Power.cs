/*
 * Holds static power values shared with Region.tick, which reads increment and conversion.
 */
using UnityEngine;

public class Power : MonoBehaviour {

	public static float Total;
	public static float conversion;
	public static float increment;

	public static float Max = 10000;

	public static Power instance; 

	public void Awake () {
		instance = this;
	}

	public void Reset () {
		Total = 0;

		conversion = 0;
		increment = 0;
	}

	/// <summary>
	/// Averages localPower over all regions; with an empty region array Total becomes 0.
	/// </summary>
	public static void Calculate () {
		float regionalPower = 0;
		foreach (Region region in Game.regions) {
			regionalPower += region.localPower/Game.regions.Length;
		}
		Total = regionalPower;
	}
}
