using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tints a region from white to black by power, then towards red or green by who leads.
/// </summary>
public class RegionBackground : MonoBehaviour {
	
	private Region myRegion;
	private Image background;
	public Color backgroundColor;
	private Color32 neutral;
	private Color32 black;
	private float redValue;
	private float blueValue;
	private float greenValue;
	private Tips tips;
	//Off colours
	private Color32 redish = new Color32( 179, 65, 44, 255 );
	private Color32 greenish = new Color32( 91, 163, 63, 255 );

	// Use this for initialization
	void Start () {
		myRegion = GetComponent<Region>();
		background = GetComponent<Image>();
		backgroundColor = background.color;
		tips = GameObject.Find("Canvas").GetComponent<Tips>();

		background.color = Color.white;
	}
	
	// Update is called once per frame
	void Update () {
		//Calculate shade of white/black for this region based on power
		neutral = Color.Lerp(Color.white, Color.black, myRegion.localPower);

		//If this isn't the currentRegion for the tips panel...
		if (tips.currentRegion != myRegion) {
			//Calculate red or green for this region based on support vs opposition
			SupportColours();
			myRegion.mask.enabled = false;
		} else {
			myRegion.mask.enabled = true;
		}

	}


	private void SupportColours () {
		if (myRegion.localSupport <= myRegion.effectiveOpposition) {		
			// The square root makes small leads visible; a lead of 0.04 gives a 0.2 blend.
			float redFactor = Mathf.Pow(myRegion.effectiveOpposition - myRegion.localSupport, 0.5f);
			backgroundColor = Color.Lerp(neutral, redish, redFactor);
		} else {
			float greenFactor = Mathf.Pow(myRegion.localSupport - myRegion.effectiveOpposition, 0.5f);
			backgroundColor = Color.Lerp(neutral, greenish, greenFactor);
		}

		background.color = backgroundColor;
	}
}
