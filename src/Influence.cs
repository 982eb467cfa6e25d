/*
 * Tracks an influence amount capped at 100, shown as a number and a fill bar. Reservoir adds
 * Growth to Reserve on each call. Once Limit calls have passed and Reserve holds at least 1,
 * DropPin spawns a pin carrying the whole part of Reserve. Start copies the display references
 * into static fields, so it must run before the static Increase.
 */
using UnityEngine;
using UnityEngine.UI;

/*
 * This power is the one to used to make peolple join your cause and participate in
 * your oppositional group.
*/
public class Influence : MonoBehaviour {
	public Text Display;
	public Text DisplayGrowth;
	public Image Fill;
	static Text updateGrowth;
	static Image updateFill;
	int count;
	
	public static float Amount;
	public static float Growth; //influence up per turn
	public static float Reserve; 
	public static float Limit; // how long it takes to get influence
	public static float startAmount;
	public static float Total;
	public GameObject prefabButton;
	public GameObject chartPanel;
	public static Influence instance;
	
	void Awake(){
		instance = this;
	}//Awake
	
	public void Start(){
		updateGrowth = DisplayGrowth;
		updateFill = Fill;
		updateGrowth.text = Mathf.Floor(Influence.Amount).ToString("0");
		updateFill.fillAmount = Influence.Amount/100;
	}//Start
	
	public void Reset(){
		switch(Difficulty.setting){
			case 0:
				// Difficulty.setting 0 gives 0.36, 1 gives 0.33, and any other value gives 0.3.
				// Growth starts at this value.
				startAmount = 0.36f;
			break;
			case 1:
				startAmount = 0.33f;
			break;
			default:
				startAmount = 0.3f;
			break;
		}//switch
		Growth = startAmount;
		Reserve = 0.0f;
		Limit = 2.0f;
		count = 0;
	}//Reset
	
	public static void Increase(float f){
		Amount += f;
		if(Amount >= 100){
			Amount = 100.0f;
		}
		updateGrowth.text = Mathf.Floor(Amount).ToString("0");
		updateFill.fillAmount = Amount/100;
	}//Increase

	public void Reservoir(){
		Reserve += Growth;
		count++;
		// Worked example with Growth 0.36 and Limit 2. After two calls Reserve is 0.72. The third
		// call gives 1.08 with count 3, so a pin is dropped with Amount 1 and Reserve 0.08
		// remains.
		if(count >= Limit && Reserve >= 1){
			DropPin(true);
		}
	}//Reservoir

	public void DropPin(bool kill){
		GameObject myButton = Instantiate(prefabButton);
		myButton.transform.SetParent(chartPanel.transform, false);
		// The integer Random.Range excludes its maximum. x falls in -200..199 and y in -100..199.
		myButton.transform.localPosition = new Vector2(Random.Range(-200, 200), Random.Range(-100, 200));
		OrderPins.instance.Order();
		myButton.SetActive(true);
		Pin pin = myButton.GetComponent<Pin>();
		pin.destroyMe = kill;
		pin.Amount = Mathf.Floor(Reserve);
		Reserve -= Mathf.Floor(Reserve);
		// The next threshold is 3, 4 or 5 calls.
		Limit = Random.Range(3, 6);
		count = 0;
	}//DropPin
	
	public static void DestroyPins(){
		Protests.instance.DestroyPins();
		GameObject[] pins = GameObject.FindGameObjectsWithTag("Pin");
		for (int i = 0; i < pins.Length; i ++){
			// Only pins already marked dying are destroyed.
			if(pins[i].GetComponent<Pin>().dying){
				Destroy(pins[i]);
			}
		}
	}//DestroyPins
}//class
