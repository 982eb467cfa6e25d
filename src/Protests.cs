/*
 * Randomly spawns protest pins as revolution momentum builds and strengthens every existing one on
 * each Increase call.
 */
using UnityEngine;

public class Protests : MonoBehaviour {

	public static Protests instance;
	
	private float protestChance;
	public GameObject protestPin;
	public GameObject regionPanel;

	public float momentumPower;
	public float frequencyModifier;

	void Awake () {
		instance = this;
	}

	void Start () {
		momentumPower = 3;
		frequencyModifier = 5;
	}

	public void Increase () {
		protestChance = UnityEngine.Random.Range(0f, 1f);
		// The chance rises steeply with momentum: Effect 0.5 gives 0.5^3/5 = 0.025.
		float dropChance = Mathf.Pow(Revolution.instance.Effect, momentumPower)/frequencyModifier;
		if (protestChance <= dropChance && Game.Day > 20) {
			// After day 20, difficulty 0 only allows drops from day 275 on.
			if (Difficulty.setting != 0 || Game.Day >= 275) {
				DropPin();
			}
		}

		GameObject[] protestPins = GameObject.FindGameObjectsWithTag("ProtestPin");
		for (int i = 0; i < protestPins.Length; i++) {
			protestPins[i].GetComponent<ProtestPin>().Increase();
		}
	}

	public void DropPin () {
		GameObject pin = Instantiate(protestPin);
		pin.transform.SetParent(regionPanel.transform, false);
		// The integer Range excludes its maximum, so x falls in -200..199 and y in -100..199.
		Vector2 dropPosition = new Vector2(Random.Range(-200, 200), Random.Range(-100, 200));
		pin.transform.localPosition = dropPosition;

		// Re-sorts pin layering after the new pin is placed.
		OrderPins.instance.Order();
		
		//So you can see it
		pin.SetActive(true);	
	}
	
	/// <summary>
	/// Removes pins already marked dying at once, without waiting for their delayed destroy.
	/// </summary>
	public void DestroyPins () {
		GameObject[] pins = GameObject.FindGameObjectsWithTag("ProtestPin");
		
		//Kill every pin marked dying
		for (int i = 0; i < pins.Length; i++) {
			if (pins[i].GetComponent<ProtestPin>().dying) {
				Destroy(pins[i]);
			}
		}
	}
}
