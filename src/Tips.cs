/*
 * Fills the information panel for either one region or the whole country. ChangeRegion looks a
 * region up by name, hides the news ticker, and shows the region's description, icon and one icon
 * group per demand. Each demand is framed as policy or control and coloured by whether it is met.
 * NationalTips clears the region, shows the national text and restarts the ticker. updateValues
 * draws power, support and opposition from whichever scope is active; the day clock also calls it
 * once a day.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tips : MonoBehaviour {

	public Text regionDescription;
	public Text regionStats;

	public Region currentRegion;
	public Text powerText;
	public Text supportText;
	public Text oppositionText;
    public Text demandText;

    public Image powerImage;
	public Image supportImage;
	public Image oppositionImage;

    public Animator Anim;
    public Button Cross;

    public static Tips instance;

    public Image[] tipIcons;
    public GameObject[] tipIconsGroups;
    public Image[] frameControl;
    public Image[] framePolicy;

    public Sprite[] icons;
    public Sprite[] regionIcons;
    public Image regionIcon;   

    public void Start()
    {
        Anim.SetInteger("State", 0);
        instance = this;
        NationalTips();
    }

	public void ChangeRegion(string regionName){

        Anim.SetInteger("State", 0);
        Cross.enabled = true;
        demandText.enabled = true;

        // If no region has this name, currentRegion keeps its earlier value; if several match, the
        // last one wins.
        foreach (Region r in Game.regions){
			if (r.name == regionName) {
                currentRegion = r;                
            }
		}

        // Stops and hides the news ticker while a region is shown; NationalTips turns it back on.
        Timeline.instance.broadcasting = false;
        Timeline.instance.newsTicker.SetActive (false);

        regionDescription.text = currentRegion.name.ToString ();        
        regionStats.text = currentRegion.flavour + "\n\n";          

        updateValues ();

        foreach (Sprite sp in regionIcons)
        {
            if (sp.name == currentRegion.name)
            {
                regionIcon.sprite = sp;
            }
        }

        // The icon, group and frame arrays are indexed by demand position, so each needs at least
        // as many entries as the region has demands.
        for (int d = 0; d < currentRegion.demands.Length; d++)
        {
            tipIconsGroups[d].SetActive(true);

            foreach (Sprite sp in icons)
            {
                if (sp.name == currentRegion.demands[d])
                {
                    tipIcons[d].enabled = true;
                    tipIcons[d].sprite = sp;
                }
            }

            // The frame follows the tech whose Title equals the demand: type Policy shows the
            // policy frame, and any other type shows the control frame. With no matching tech,
            // both frames keep their earlier state.
            foreach (Tech t in Game.techs)
            {
                if (t.Title == currentRegion.demands[d])
                {
                    if (t.techType == "Policy")
                    {
                        framePolicy[d].enabled = true;
                        frameControl[d].enabled = false;
                    }

                    else
                    {
                        framePolicy[d].enabled = false;
                        frameControl[d].enabled = true;
                    }
                }
            }

            
            // Unmet demands use one colour on frames and icon, and met demands another.
            if (currentRegion.demandsMet [d] == false){

                frameControl[d].color = new Color32 (17, 83, 126, 255);
                framePolicy[d].color = new Color32 (17, 83, 126, 255);
                tipIcons[d].color = new Color32 (17, 83, 126, 255);

            } else {

                frameControl[d].color = new Color32 (22, 159, 71, 255);
                framePolicy[d].color = new Color32 (22, 159, 71, 255);
                tipIcons[d].color = new Color32 (22, 159, 71, 255);

            }
        }
        
    }

    public void NationalTips(){
        Anim.SetInteger("State", 0);
        currentRegion = null;
        Cross.enabled = true;
        demandText.enabled = false;

        regionDescription.text = "Concordia";        
        regionStats.text = "Concordia is a 150 year-old republic bounded to the south by Metaxia and to the east by an ocean. Although currently at peace with Metaxia, the relationship between the two countries is fraught. A century ago, settlers from Concordia who had settled in the northernmost region of Metaxia declared independence and joined Concordia. This is the cause of ongoing border strife today.\n";
        // Index 6 holds the national icon, so regionIcons needs at least seven sprites.
        regionIcon.sprite = regionIcons [6];

        updateValues();
        
        foreach (GameObject g in tipIconsGroups)
        {
            g.SetActive(false);
        }

        // broadcasting is set to true, so RunNews waits for the current text to scroll off before
        // printing again.
        Timeline.instance.broadcasting = true;
        Timeline.instance.newsTicker.SetActive(true);
    }

    /// <summary>
    /// Flips the animator State between 0 and 1. ChangeRegion, NationalTips and Start reset it to
    /// 0.
    /// </summary>
    public void ToggleInfo()
    {

        if (Anim.GetInteger("State") == 0){
            Anim.SetInteger("State", 1);
        } else {
            Anim.SetInteger("State", 0);
        }

    }

	public void updateValues(){

		float p = 0;
		float s = 0;
		float o = 0;

        // Region is a Unity component, so this test is false for null or a destroyed object.
        // NationalTips' null therefore selects the national figures.
        if (currentRegion) {

			p = currentRegion.localPower * 100;
			s = currentRegion.localSupport * 100;
			// The region's opposition text uses effectiveOpposition, while its bar fills from
			// localOpposition.
			o = currentRegion.effectiveOpposition * 100;

            powerImage.fillAmount = currentRegion.localPower;
            supportImage.fillAmount = currentRegion.localSupport;
			oppositionImage.fillAmount = currentRegion.localOpposition;

        } else {

            // Recalculated first so the national figures are current even when this runs outside
            // the day loop.
            Support.Calculate();

            p = Power.Total * 100;
            s = Support.SupportAmount * 100;
            o = Support.OppositionAmount * 100;

            powerImage.fillAmount = Power.Total;
            supportImage.fillAmount = Support.SupportAmount;
			// The national opposition bar fills with opposition plus power, while the text shows
			// opposition alone.
			oppositionImage.fillAmount = Support.OppositionAmount + Power.Total;
        }

		// Values under 10 keep one decimal: 4.56 shows as 4.6% and 45.6 as 46%.
		if (p < 10){
			powerText.text = p.ToString ("0.0") + "%";
		} else {
			powerText.text = p.ToString ("0") + "%";
		}

		if (s < 10) {
			supportText.text = s.ToString ("0.0") + "%";
		} else {
			supportText.text = s.ToString ("0") + "%";
		}

		if (o < 10 ){
			oppositionText.text = o.ToString ("0.0") + "%";
		} else {
			oppositionText.text = o.ToString ("0") + "%";
		}

	}

    
    
}
