/*
 * A protest pin that grows each time Protests.Increase runs and, when clicked or eight days after
 * it appears, takes support from every region, then destroys itself one second later.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProtestPin : MonoBehaviour {

	public float Amount;
	private float startAmount;
	public float denom;
	public Image button;
	public bool dying;
	private ParticleSystem pulse;
	private int startTime;
	private Animator Anim;
	private float AnimSpeed;
	private float y_scale;
	private float myHeight;
	private RectTransform rt;
	private Vector2 startPinPosition;
	private Vector2 newPinPosition;
	public GameObject myPin;
		
	void Start() {
		AnimSpeed = 0;
		dying = false;
		
		//Get when the thing started
		startTime = Game.Day;
		
		//Get particle object
		pulse = GetComponentInChildren<ParticleSystem>();
		
		//Get Animation object
		Anim = GetComponent<Animator>();

		myPin = this.gameObject;
		startPinPosition = new Vector2(myPin.transform.localPosition.x, myPin.transform.localPosition.y);
		newPinPosition = startPinPosition;

		rt = myPin.GetComponent<RectTransform>();
		myHeight = rt.sizeDelta.y - 30;

		// Base strength comes from current momentum; Effect 0.5 and frequencyModifier 5 give
		// 100*0.5/5 = 10.
		startAmount = 100 * Revolution.instance.Effect/Protests.instance.frequencyModifier;
		Amount = startAmount;

		denom = 10000f;
	}
	
	void Update() {		
		if (!Tutorial.InProgress) {
			y_scale = rt.localScale.y;
			// Shifts the pin by how far its vertical scale exceeds 1, times its height less 30, so
			// the pin moves with its scale.
			float delta = (y_scale - 1) * myHeight;
			newPinPosition = startPinPosition;
			newPinPosition.y += delta;
			myPin.transform.localPosition = newPinPosition;
			
			if (startTime + 4 == Game.Day && !dying) {
				Anim.SetBool("Jump", true);
				if (!Tick.pause) {
					AnimSpeed += Time.deltaTime;
				}
				Anim.speed = AnimSpeed/2;
			}
			
			//Kill off Pin after a while
			if (startTime + 8 <= Game.Day && !dying) {
				// Clicks by itself eight or more days after spawning; Click sets dying first, so
				// this runs once.
				Click ();
				dying = true;
			}
		}
	}

	public void Increase () {
		// Each call adds a quarter of the starting strength, so after four calls Amount is double
		// startAmount.
		Amount += startAmount * 0.25f;
	}
	
	public void Click () {
		dying = true;

		Anim.SetBool("Jump", false);

		foreach (Region region in Game.regions) {
			// With no neutral share left, the loss is scaled by noNeutralGrowthFactor; otherwise
			// Amount 10 takes 5*10/10000 = 0.005 support.
			if (region.localOpposition + region.localSupport >= 1) {
				region.localSupport -= region.noNeutralGrowthFactor*Protests.instance.frequencyModifier*Amount/denom;
			} else {
				region.localSupport -= Protests.instance.frequencyModifier*Amount/denom;
			}
		}

		Tips.instance.updateValues();
		
		//Hide clicker
		button.enabled = false;
		
		//Add some flare
		int numParticles = Mathf.FloorToInt(Amount);
		pulse.Emit(numParticles);
					
		//Destroy myself
		Destroy(gameObject, 1.0f);
	}
}
