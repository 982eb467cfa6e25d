/*
 * Represents one purchasable tech button. Start looks up this object's name in the TechConfigs
 * JSON resource, parses its stats, raises TechControl's running maxima, hooks the button to
 * LoadDetails and calls Reset. Refresh recomputes cost and buyability and updates the button
 * images. LoadDetails selects the tech and fills whichever detail panel TechControl currently
 * points at, then binds the action button to Action. Action pays the cost and calls Effects, which
 * changes static game state, unlocks other techs, marks this one as owned, refreshes the display
 * and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
public class Tech: MonoBehaviour {

    public float influenceGrowth;
    public float supportGrowth;
    public float revolutionGrowth;
    public float influenceCost;
    public float powerConversion;
    public float powerIncrement;
    public float powerBoost;
    /// <summary>
    /// Compared against "Policy" and "Control" to group techs by view.
    /// </summary>
    public string techType;

    public Text IconText;
    public Image Icon;
    public Image Inactive;
    public Image Active;
    public Image Highlight;
    public Image GotImage;

    Color32 green=new Color32(56, 152, 48, 255);
    Color32 darkgreen=new Color32(0, 75, 19, 255);
    Color32 grey=new Color32(150, 150, 150, 255);
    Color32 darkblue=new Color32(62,62,62,255);

    public string Title;
    public string Description;
    public string eventText;

    public Button button;

    public bool got;
    /// <summary>
    /// Buyable only while this is at most Game.govLevel.
    /// </summary>
    public int level;

    public string[] properties;
    /// <summary>
    /// If several ideology keywords appear, the last one listed wins.
    /// </summary>
    public string subtype;

    public Canvas canvas;

    string jsonString;
    JsonData techData;

    /// <summary>
    /// Written by Refresh and read by LoadDetails, so it reflects the most recent Refresh.
    /// </summary>
    bool haveInfluence;

    public bool buyable;
    public bool known;

    public float influenceAdjust;
    /// <summary>
    /// Cost from config; Refresh adds influenceAdjust to it to get influenceCost.
    /// </summary>
    public float influenceBase;

    float yArrowSize;
    float xArrowSize;

    public void Start(){

        // Each tech loads and parses the whole config. Only element 0 of the array stored under
        // its name is used.
        jsonString = Resources.Load<TextAsset>("TechConfigs").text;
        techData=JsonMapper.ToObject(jsonString);

        Title=gameObject.name;

        techType=techData[Title][0]["type"].ToString();
        Description=techData[Title][0]["description"].ToString();
        level=int.Parse(techData[Title][0]["level"].ToString());

        influenceGrowth=float.Parse(techData[Title][0]["influenceGrowth"].ToString());
        // The >= tests keep a running maximum across all techs started so far. LoadDetails later
        // divides by these maxima to fill the bars.
        if(influenceGrowth >= TechControl.instance.maxBacking)
        {
            TechControl.instance.maxBacking=influenceGrowth;
        }
        supportGrowth=float.Parse(techData[Title][0]["supportGrowth"].ToString());
        if(supportGrowth >= TechControl.instance.maxSupport)
        {
            TechControl.instance.maxSupport=supportGrowth;
        }
        revolutionGrowth=float.Parse(techData[Title][0]["revolutionGrowth"].ToString());
        if(revolutionGrowth >= TechControl.instance.maxFervour)
        {
            TechControl.instance.maxFervour=revolutionGrowth;
        }

        influenceBase=float.Parse(techData[Title][0]["influenceCost"].ToString());
        powerConversion=float.Parse(techData[Title][0]["powerConversion"].ToString());
        if(powerConversion >= TechControl.instance.maxPowerConversion)
        {
            TechControl.instance.maxPowerConversion=powerConversion;
        }
        powerIncrement=float.Parse(techData[Title][0]["powerIncrement"].ToString());
        if(powerIncrement >= TechControl.instance.maxPowerIncrement)
        {
            TechControl.instance.maxPowerIncrement=powerIncrement;
        }
        powerBoost=float.Parse(techData[Title][0]["powerBoost"].ToString());
        if(powerBoost >= TechControl.instance.maxPowerBoost)
        {
            TechControl.instance.maxPowerBoost=powerBoost;
        }

        button=GetComponent<Button>();
        // Clicking the tech opens its details rather than buying it.
        button.onClick.AddListener( () =>
        {
            LoadDetails();
        });


        for(int i=0; i<techData[Title][0]["keyword"].Count; i++)
        {
            string keyword=techData[Title][0]["keyword"][i].ToString();
            if(keyword=="nationalism")
            {
                subtype="nationalism";
            }
            if(keyword=="socialism")
            {
                subtype="socialism";
            }
            if(keyword=="capitalism")
            {
                subtype="capitalism";
            }

        }

        Reset();



    }

    /// <summary>
    /// Known is set for techs listed in TechControl.starterTechs. Unknown techs get a dark icon.
    /// </summary>
    public void Reset()
    {
        influenceAdjust=0;
        IconText.text="?";
        IconText.enabled=false;
        Inactive.enabled=true;
        Icon.enabled=true;
        Active.enabled=false;
        GotImage.enabled=false;
        Highlight.enabled=false;


        for(int i=0; i<TechControl.instance.starterTechs.Length; i++)
        {
            if(Title==TechControl.instance.starterTechs[i])
            {
                known=true;
            }
        }

        if(known)
        {
            Icon.color=Color.white;
        }
        else
        {
            Icon.color=darkblue;
            Inactive.enabled=true;
        }

    }

    /// <summary>
    /// Cost is influenceBase plus an adjustment. A Control tech uses ControlCount, which overrides
    /// any ideology adjustment because it is checked last. For example, base 5 for a socialism tech
    /// with socialismCost 2 gives a cost of 7.
    /// </summary>
    public void Refresh()
    {

        if(subtype=="nationalism"){
            influenceAdjust=Ideology.nationalismCost;
        }
        if(subtype=="capitalism"){
            influenceAdjust=Ideology.capitalismCost;
        }
        if(subtype=="socialism"){
            influenceAdjust=Ideology.socialismCost;
        }
        if(techType=="Control"){
            influenceAdjust=TechControl.ControlCount;
        }

        influenceCost=influenceBase + influenceAdjust;



        if(Influence.Amount < influenceCost)
        {
            haveInfluence=false;
        }
        else
        {
            haveInfluence=true;
        }

        if(known)
        {
            Icon.color=Color.white;
            button.enabled=true;
        }
        else
        {
            Icon.color=darkblue;
            button.enabled=false;
        }
        // Buying requires enough influence, not owning it yet, being known, and meeting the
        // government level.
        if(haveInfluence && !got && known && level<=Game.govLevel)
        {
            buyable=true;
            Active.enabled=true;
        }
        else
        {
            buyable=false;
            Active.enabled=false;
        }
        if(got)
        {
            GotImage.enabled=true;
            Icon.color=green;
        }
        else
        {
            GotImage.enabled=false;
        }

        // Only the tech selected in TechControl is highlighted.
        if(TechControl.instance.myTech==this)
        {
            Highlight.enabled=true;
        }
        else
        {
            Highlight.enabled=false;
        }
    }

    public void LoadDetails()
    {
        // myTech is set before the refreshes so the Refresh pass highlights only this tech.
        TechControl.instance.myTech=this;
        foreach(Tech t in Game.techs)
        {
            if(t.techType==techType)
            {
                t.Refresh();
            }
        }

        Barks.instance.Stop();
        if(!got)
        {
            TechControl.instance.confirm.SetActive(true);
            TechControl.instance.activated.SetActive(false);

            if(buyable){
                TechControl.instance.actionButton.GetComponent<Button>().interactable=true;
            }
            else{
                TechControl.instance.actionButton.GetComponent<Button>().interactable=false;
            }
        }
        if(got)
        {
            TechControl.instance.confirm.SetActive(false);
            TechControl.instance.activated.SetActive(true);
        }

        // Red marks a known tech the player cannot afford.
        if(Influence.Amount < influenceCost && known)
        {
            TechControl.instance.detailsInfluence.color=Color.red;
            TechControl.instance.detailsButtonText.color=grey;
        }
        else
        {
            TechControl.instance.detailsInfluence.color=darkgreen;
            TechControl.instance.detailsButtonText.color=darkgreen;
        }

        // These placeholders remain for unknown techs; the known branch overwrites them.
        TechControl.instance.detailsTitle.text="???";
        TechControl.instance.detailsText.text=string.Empty;

        TechControl.instance.effectsGroup.SetActive(false);

        // The headline sprite is the icon whose name matches this GameObject's name; if several
        // match, the last one wins.
        foreach(Sprite s in Tips.instance.icons)
        {
            if(s.name==name)
            {
                TechControl.instance.headlineImage.sprite=s;
            }
        }

        if(known)
        {
            TechControl.instance.detailsTitle.text=Title;
            TechControl.instance.detailsText.text+= Description + "\n";
            TechControl.instance.effectsGroup.SetActive(true);
            TechControl.instance.conditionsGroup.SetActive(false);


            // Each bar shows this tech's value as a fraction of the largest value of that stat
            // among loaded techs.
            TechControl.instance.backingBar.fillAmount=influenceGrowth / TechControl.instance.maxBacking;
            TechControl.instance.supportBar.fillAmount=supportGrowth / TechControl.instance.maxSupport;
            TechControl.instance.controlBar.fillAmount=0;
            if(powerBoost>0){
                TechControl.instance.controlBar.fillAmount+=powerBoost / TechControl.instance.maxPowerBoost;
            }
            if(powerIncrement>0){
                TechControl.instance.controlBar.fillAmount+=powerIncrement / TechControl.instance.maxPowerIncrement;
            }
            if(powerConversion>0){
                // The conversion share is scaled by min(max(0.1, support)·3, 1). Support 0.2 gives
                // 0.6, support 0 gives 0.3, and support 0.5 or more gives 1. Image.fillAmount
                // clamps each sum to 0–1.
                TechControl.instance.controlBar.fillAmount+=Mathf.Min(Mathf.Max(0.1f,Support.SupportAmount) * 3, 1f) * (powerConversion / TechControl.instance.maxPowerConversion);

            }

            if(!got && level > Game.govLevel)
            {
                TechControl.instance.effectsGroup.SetActive(false);
                TechControl.instance.conditionsGroup.SetActive(true);
                TechControl.instance.conditionsText.text="You need a higher government level. Win an election.";


            }
            // This runs after the level check, so when both conditions fail, the influence message
            // is the one shown.
            if(!got && !haveInfluence)
            {
                TechControl.instance.effectsGroup.SetActive(false);
                TechControl.instance.conditionsGroup.SetActive(true);
                TechControl.instance.conditionsText.text="You need more influence.";
            }

            if(!got)
            {
                if(influenceCost > 0)
                {
                    // The "0" format rounds, so 7.6 is shown as "8".
                    TechControl.instance.detailsInfluence.text=influenceCost.ToString("0");
                }
                else
                {
                    TechControl.instance.detailsInfluence.text=string.Empty;
                }
                TechControl.instance.govLevelIcon.text="Minimum level: " + level.ToString();
                if(level> Game.govLevel){
                    TechControl.instance.govLevelIcon.color=new Color32(188, 44, 0, 255);
                }
                else{
                    TechControl.instance.govLevelIcon.color=new Color32(7, 48, 97, 255);
                }
            }
            else
            {
                TechControl.instance.detailsInfluence.text=string.Empty;
                TechControl.instance.detailsText.text=Description;
            }


        }

        if(!got)
        {
            Image confirmImage=TechControl.instance.confirm.GetComponent<Image>();
            confirmImage.enabled=true;
            Text confirmText=TechControl.instance.confirm.GetComponentInChildren<Text>();
            confirmText.enabled=true;
            // Clearing the listeners first leaves only the selected tech's Action bound to the
            // shared button.
            TechControl.instance.actionButton.onClick.RemoveAllListeners();
            TechControl.instance.actionButton.onClick.AddListener(() =>
            {
                Action();
            });
        }
    }

    /// <summary>
    /// Action does not check buyable; it depends on LoadDetails having made the button
    /// non-interactable.
    /// </summary>
    public void Action()
    {
        Influence.Increase(-influenceCost);
        Effects();
    }



    public void Effects()
    {
        Power.increment+=powerIncrement;
        Power.conversion+=powerConversion;

        // Growth values are in percent, so influenceGrowth 5 adds 0.05.
        Influence.Growth+=influenceGrowth/100;
        Support.SupportGrowth+=supportGrowth/100;

        foreach(Region r in Game.regions)
        {
            // The boost is scaled by Power.Max before being added to every region.
            r.localPower+=powerBoost/Power.Max;
        }

        foreach(Region region in Game.regions)
        {
            for(int d=0; d<region.demands.Length; d++)
            {
                // Each demand slot naming this tech counts once and is marked as met.
                if(region.demands[d]==Title)
                {
                    region.demandCount++;
                    region.demandsMet[d]=true;
                }
            }
        }
//handle keywords
        for(int i=0; i<techData[Title][0]["keyword"].Count; i++)
        {
            string keyword=techData[Title][0]["keyword"][i].ToString();
            if (keyword=="Media"){
                TechControl.mediaControl++;
            }
            if (keyword=="Church"){
                TechControl.churchControl++;
            }
            if (keyword=="Police"){
                TechControl.policeControl++;
            }
            if (keyword=="Security"){
                TechControl.securityControl++;
            }
            if (keyword=="Army"){
                TechControl.armyControl++;
            }
            if (keyword=="Criminal"){
                TechControl.criminalControl++;
            }

            // Buying one ideology raises the cost of the other two by 1 and adds 1 to its own
            // count. After a socialism tech, for example, capitalism and nationalism techs each
            // cost 1 more.
            if(keyword=="nationalism")
            {
                Ideology.capitalismCost++;
                Ideology.socialismCost++;
                Ideology.nationalismCount++;
            }
            if(keyword=="socialism")
            {
                Ideology.capitalismCost++;
                Ideology.nationalismCost++;
                Ideology.socialismCount++;
            }
            if(keyword=="capitalism")
            {
                Ideology.nationalismCost++;
                Ideology.socialismCost++;
                Ideology.capitalismCount++;
            }
        }

        if(techType=="Control")
        {
            // This raises the cost of every Control tech by 1 at its next Refresh.
            TechControl.ControlCount++;
        }
        // known techs;
        for(int i=0; i<techData[Title][0]["unlock"].Count; i++)
        {
            foreach(Tech t in Game.techs)
            {
                if(t.gameObject.name==techData[Title][0]["unlock"][i].ToString())
                {
                    t.known=true;
                }

            }

        }


        // Got is set before the refreshes below, so this tech shows as owned.
        got=true;
        foreach(Tech t in Game.techs)
        {
            //checks again
            for(int i=0; i<techData[Title][0]["unlock"].Count; i++)
            {

                if(t.gameObject.name==techData[Title][0]["unlock"][i].ToString())
                {
                    t.known=true;
                }
            }

            if(t.techType==techType)
            {
                t.Refresh();
            }
        }

        Refresh();
        TechControl.instance.myTech=null;

        // The save happens last and captures the final state.
        TechControl.instance.confirm.SetActive(false);
        TechControl.instance.activated.SetActive(true);
        Game.SaveGame();
    }


}
