using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A support pin that grows influence when tapped, shows a floating "+ n" label, and jumps after
/// four days.
/// </summary>
public class Pin : MonoBehaviour {

	public float Amount;
	public Text value;
	public Image button;
	private Vector2 originalPosition;
	private Vector2 newPosition;
	private Color fade;
	public bool destroyMe;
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

		//Hide Amount
		value.enabled = false;
		
		//Store original position.
		originalPosition = new Vector2(value.transform.localPosition.x, value.transform.localPosition.y);
		
		//Get font colour.
		fade = value.color;
		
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
		// Height minus 30 is the distance the pin moves per unit of scale, keeping its base
		// anchored as it grows.
		myHeight = rt.sizeDelta.y - 30;
	}
	
	void Update() {		
		//Float up.
		newPosition.y += Time.deltaTime * 70f;
		value.transform.localPosition = newPosition;
		
		//Fade out.
		fade.a -= Time.deltaTime;
		value.color = fade;
		
		//Hide it once it's faded out.
		if (fade.a <= 0) {
			value.enabled = false;
		}


		y_scale = rt.localScale.y;
		// With scale 1.2 and height 130, myHeight is 100 and the pin rises by 20.
		float delta = (y_scale - 1) * myHeight;
		newPinPosition = startPinPosition;
		newPinPosition.y += delta;
		myPin.transform.localPosition = newPinPosition;
		
		// Exact equality means the jump only runs during day four after creation, not later.
		if (startTime + 4 == Game.Day && !dying) {
			Anim.SetBool("Jump", true);
			if (!Tick.pause) {
				AnimSpeed += Time.deltaTime;
			}
			Anim.speed = AnimSpeed/2;
		}
		
		//Kill off after some time
		if (destroyMe && startTime + 8 == Game.Day) {
			Destroy(gameObject);
		}
	}
	
	public void Click () {
		
		//Stop jumping
		Anim.SetBool("Jump", false);
		
		//Gain Support
		Influence.Increase(Mathf.Floor(Amount));
		
		//Count gains
		Influence.Total += Mathf.Floor(Amount);
		
		//Show added value
		value.text = "+ " + Mathf.Floor(Amount).ToString("0");
		
		//Move back to the original position.
		value.transform.localPosition = originalPosition;
		newPosition = originalPosition;
		
		//Restore font colour.
		fade.a = 1;
		
		//Show text;
		value.enabled = true;
		
		//Hide clicker
		button.enabled = false;
		
		//Add some flare
		int numParticles = Mathf.FloorToInt(Amount) * 4;
		pulse.Emit(numParticles);
					
		//Destroy myself
		Destroy(gameObject, 1.0f);
		
		//Kill it off
		dying = true;
	}
}
