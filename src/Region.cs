using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using LitJson;

/// <summary>
/// A region's support, opposition and power, advanced each tick and kept within 0 to 1.
/// </summary>
public class Region : MonoBehaviour {

	private string jsonString;
	private JsonData regionData;
	
	//UI stuff
	private Text nameText;
	private int regionNumber;

	//Visible in inspector
	public float activism;
	public float seats;
	public float localSupport;
	public float localPower;
	public float localOpposition;
	//Effective Opposition is total opposition - local power, can't be negative
	public float effectiveOpposition;
	public string[] demands;
	public bool[] demandsMet;
	public int demandCount;
	private float satisfaction;
	public float population;
	public string flavour;
	public int[] excludeDemands;

	//Reference to tips script
	private Tips tips;

	//Growth/decline rates for opposition and power
	private float oppositionDelta;
	public bool oppositionGrowth;
	private float powerDelta;
	private float supportDelta;
	private float supportScaleFactor;
	private float oppositionScaleFactor;
	public float noNeutralGrowthFactor;
	private float noNeutralPowerFactor;

	//Population mask
	public Image mask;

	void Awake () {
		supportScaleFactor = 360f;
		if (Difficulty.setting == 0) {
			oppositionScaleFactor = 300f;
		} else if(Difficulty.setting == 1) {
			oppositionScaleFactor = 270f;
		} else {
			oppositionScaleFactor = 240f;
		}
		noNeutralGrowthFactor = 0.4f;
		noNeutralPowerFactor = 0.75f;
	}
	
	public void Start () {
		//Load in the region data
		jsonString = Resources.Load<TextAsset>("Regions").text;
		regionData = JsonMapper.ToObject(jsonString);
		flavour = regionData[gameObject.name][0].ToString();

		nameText = transform.Find("Name").GetComponent<Text>();
		//Get tips script
		tips = GameObject.Find("Canvas").GetComponent<Tips>();

		nameText.text = gameObject.name;
		
		//Grows by default
		oppositionGrowth = true;

		demandsMet = new bool[3];
		
		//Reset display
		tick();
		
		seats = 0;
	}

	public void Reset () {
		jsonString = Resources.Load<TextAsset>("Regions").text;
		regionData = JsonMapper.ToObject(jsonString);

		demandCount = 0;
		localSupport = 0.001f;
		localPower = 0;
		powerDelta = 0;
		supportDelta = 0;
		oppositionDelta = 0;
		population = 1;

		// Two distinct demand slots from 1 to 4 are dropped, leaving three of entries 1 to 5;
		// entry 0 is the flavour text.
		excludeDemands[0] = UnityEngine.Random.Range(1, 5);
		exclude();

		int j = 0;
		for (int i = 1; i < 6; i++) {
			if (i != excludeDemands[0] && i != excludeDemands[1]) {
				demands[j] = regionData[gameObject.name][i].ToString();
				j += 1;
			}
		}

		//Little starting opposition
		if (Difficulty.setting == 0) {
			localOpposition = UnityEngine.Random.Range(0f, 0.05f);
			oppositionScaleFactor = 300f;
		} else if(Difficulty.setting == 1) {
			localOpposition = UnityEngine.Random.Range(0.05f, 0.1f);
			oppositionScaleFactor = 270f;
		} else {
			localOpposition = UnityEngine.Random.Range(0.1f, 0.15f);
			oppositionScaleFactor = 240f;
		}
		
		demandsMet = new bool[demands.Length];
		for (int i = 0; i < demands.Length; i++) {
			demandsMet[i] = false;
		}

		tick();
	}

	/// <summary>
	/// Rerolls recursively until the second exclusion differs from the first.
	/// </summary>
	private void exclude () {
		//Pick a different number from the first
		excludeDemands[1] = UnityEngine.Random.Range(1, 5);

		if (excludeDemands[0] == excludeDemands[1]) {
			exclude();
		} 
	}
	
	public void tick () {
		// Each met demand adds a quarter to a 0.75 base, so two met demands give 1.25.
		satisfaction = demandCount * 0.25f + 0.75f;

		//Update local power. Tied to base + conversions of local support.
		powerDelta = (Power.increment + Power.conversion * localSupport)/Power.Max;

		//Update local support
		supportDelta = (Support.SupportGrowth/supportScaleFactor) * activism * satisfaction;


		//Update local opposition if it grows. Some events are relevant.
		if (oppositionGrowth) {
			oppositionDelta = Support.OppositionGrowth/oppositionScaleFactor * activism;
		}

		//Normal growth if neither local support nor local opposition is over 100%
		if (localSupport + supportDelta + localOpposition + oppositionDelta <= 1) {
			localSupport += supportDelta;
			localOpposition += oppositionDelta;
			localPower += powerDelta;
		//Growth causes either support or opposition to go above 100%
		} else if (localSupport + localOpposition >= 1) { //If both are already above 1
			localPower += powerDelta/noNeutralPowerFactor;
			localSupport += (supportDelta - oppositionDelta)/noNeutralGrowthFactor;
			localOpposition = 1 - localSupport;
		} else { //If one goes from below 100% to above 100%
			// Normalises the overshoot so support and opposition together come to exactly 1.
			float totalDelta = localSupport + supportDelta + localOpposition + oppositionDelta;
			localSupport = (localSupport + supportDelta)/totalDelta;
			localPower += powerDelta;
			localOpposition = 1 - localSupport;
		}

		//Effective Opposition can't be negative.
		effectiveOpposition = Mathf.Max(0, localOpposition - localPower);

		//Constrain local support if need be.
		if (localSupport + localPower + effectiveOpposition > 1) {
			localSupport = 1 - localPower - effectiveOpposition;
		}

		//Constrain all factors between 0 and 100%
		localSupport = Mathf.Min (localSupport, 1);
		localSupport = Mathf.Max (localSupport, 0);

		localPower = Mathf.Min (localPower, 1);
		localPower = Mathf.Max (localPower, 0);

		localOpposition = Mathf.Min (localOpposition, 1);
		localOpposition = Mathf.Max (localOpposition, 0);
	}
	
	public void Election () {
		// Ten seats split by support share; zero support and zero opposition give no seats.
		seats = Mathf.RoundToInt((localSupport/Mathf.Max(localSupport+effectiveOpposition, float.Epsilon)) * 10 );
	}

	//Switch to a region when it's clicked
	public void Tip() {
		// Clicking the already selected region returns to national tips.
		if (tips.currentRegion == this) {
			tips.NationalTips();
		} else {
			tips.ChangeRegion(gameObject.name);
		}
	}
}
