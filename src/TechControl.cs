/*
 * Acts as the shared hub for Tech and SnapPanel through its static instance. It holds two sets of
 * detail widgets, one for policy and one for control, and OpenPolicy or OpenInvest points the
 * generic fields (detailsTitle, actionButton, the bars and so on) at one set, so Tech.LoadDetails
 * writes into the panel that is open. Static counters record bought control techs by keyword and
 * in total, and Reset zeroes them. The max fields start at 0 in Awake and are raised by each
 * Tech.Start. The label methods toggle an animator flag that switches itself off after three
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class TechControl: MonoBehaviour {

	public GameObject TechPanel;
    public GameObject PolicyScroll;
    public GameObject InvestScroll;

    /// <summary>
    /// These generic fields are overwritten on every OpenPolicy or OpenInvest call.
    /// </summary>
    public Text detailsTitle;
    public Text detailsText;
    public Text detailsInfluence;
    public Text detailsButtonText;

    public Text conditionsText;
    public GameObject conditionsGroup;
    public GameObject effectsGroup;

    public Image headlineImage;
    public Button actionButton;
    public GameObject confirm;
    public GameObject activated;
    public Text govLevelIcon;
    public Text govLevelIconPolicy;
    public Text govLevelIconControl;

    public Text policyDetailsTitle;
    public Text policyDetailsText;
    public Text policyDetailsInfluence;
    public Text policyButtonText;
    public Button policyActionButton;
    public GameObject policyConfirm;
    public GameObject policyActivated;

    public Text policyConditionsText;
    public GameObject policyConditionsGroup;
    public GameObject policyEffectsGroup;
    public Image policyHeadlineImage;

    public Text controlDetailsTitle;
    public Text controlDetailsText;
    public Text controlDetailsInfluence;
    public Text controlButtonText;
    public Button controlActionButton;
    public GameObject controlConfirm;
    public GameObject controlActivated;

    public Text controlConditionsText;
    public GameObject controlConditionsGroup;
    public GameObject controlEffectsGroup;
    public Image controlHeadlineImage;

    public int buyablePolicies;
    public int buyableInvests;

    /// <summary>
    /// Matched against each tech's GameObject name in Tech.Reset to mark it known.
    /// </summary>
    public string[] starterTechs;

    public GameObject policyPanel;
    public GameObject investPanel;

    public Image[] ControlMarkers;
    public Image[] PolicyMarkers;

    public Image supportBar;
    public Image backingBar;
    public Image controlBar;


    public Image controlSupportBar;
    public Image controlBackingBar;
    public Image controlControlBar;
    public Image policySupportBar;
    public Image policyBackingBar;
    public Image policyControlBar;

    /// <summary>
    /// Incremented by Tech.Effects for each matching keyword of a bought tech.
    /// </summary>
    public static int mediaControl;
    public static int churchControl;
    public static int policeControl;
    public static int securityControl;
    public static int armyControl;
    public static int criminalControl;

    /// <summary>
    /// Added to the cost of every Control tech in Tech.Refresh.
    /// </summary>
    public static int ControlCount;

    /// <summary>
    /// The tech whose details are shown. OpenPolicy and OpenInvest skip it when refreshing; Close
    /// and Action clear it.
    /// </summary>
    public Tech myTech;

    public static TechControl instance;

    public float maxSupport;
    public float maxBacking;
    public float maxPowerIncrement;
    public float maxPowerConversion;
    public float maxPowerBoost;
    public float maxFervour;

    public Animator ArmyAnim;
    public Animator PoliceAnim;
    public Animator ChurchAnim;
    public Animator MediaAnim;
    public Animator CrimeAnim;
    public Animator SecurityAnim;


    /// <summary>
    /// Tech.Start only raises these maxima, so they must start at 0.
    /// </summary>
    void Awake(){
        instance=this;

        maxSupport=0;
        maxBacking=0;
        maxPowerBoost=0;
        maxPowerConversion=0;
        maxPowerIncrement=0;
        maxFervour=0;

    }
	// Use this for initialization
	public void Start () {
        // Clears both panels, since neither has been pointed at yet.
        myTech=null;
        policyConfirm.SetActive(false);
        controlConfirm.SetActive(false);
        policyActivated.SetActive(false);
        controlActivated.SetActive(false);
        policyDetailsTitle.text=string.Empty;
        policyDetailsText.text=string.Empty;
        policyDetailsInfluence.text=string.Empty;
        controlDetailsTitle.text=string.Empty;
        controlDetailsText.text=string.Empty;
        controlDetailsInfluence.text=string.Empty;
        ArmyAnim.SetBool("IN",false);
    }

    /// <summary>
    /// Resets every tech, then zeroes all static control counters.
    /// </summary>
    public void Reset()
    {
        foreach(Tech t in Game.techs)
        {
            t.Reset();
        }

        mediaControl=0;
        churchControl=0;
        policeControl=0;
        securityControl=0;
        armyControl=0;
        criminalControl=0;
        ControlCount=0;
        // This writes to whichever level label the last Open call selected.
        govLevelIcon.text="1/4";
    }

    /// <summary>
    /// Pauses the game, refreshes every Policy tech except the selected one, and then routes all
    /// detail widgets to the policy panel.
    /// </summary>
    public void OpenPolicy()
    {
        Open();
        foreach(Tech t in Game.techs)
        {
            if(t.techType=="Policy" && t !=myTech){
                t.Refresh();
            }
        }

        detailsTitle=policyDetailsTitle;
        detailsText=policyDetailsText;
        detailsInfluence=policyDetailsInfluence;
        detailsButtonText=policyButtonText;
        actionButton=policyActionButton;
        confirm=policyConfirm;
        activated=policyActivated;
        conditionsGroup=policyConditionsGroup;
        conditionsText=policyConditionsText;
        effectsGroup=policyEffectsGroup;
        govLevelIcon=govLevelIconPolicy;
        headlineImage=policyHeadlineImage;

        supportBar=policySupportBar;
        backingBar=policyBackingBar;
        controlBar=policyControlBar;





    }

    /// <summary>
    /// Same pattern as OpenPolicy, for Control techs and the control panel.
    /// </summary>
    public void OpenInvest()
    {
        Open();
        foreach(Tech t in Game.techs)
        {
            if(t.techType=="Control" && t !=myTech){
                t.Refresh();
            }
        }
        detailsTitle=controlDetailsTitle;
        detailsText=controlDetailsText;
        detailsInfluence=controlDetailsInfluence;
        detailsButtonText=controlButtonText;
        actionButton=controlActionButton;
        confirm=controlConfirm;
        activated=controlActivated;
        conditionsGroup=controlConditionsGroup;
        conditionsText=controlConditionsText;
        effectsGroup=controlEffectsGroup;
        govLevelIcon=govLevelIconControl;
        headlineImage=controlHeadlineImage;

        supportBar=controlSupportBar;
        backingBar=controlBackingBar;
        controlBar=controlControlBar;


    }

    public void Open()
    {
        Tick.pause=true;


    }

    /// <summary>
    /// Removes every highlight and hides the confirm panel that is currently routed. Outside the
    /// tutorial it sets MovingToMap so SnapPanel unpauses the game on arrival.
    /// </summary>
    public void Close()
    {
        foreach(Tech t in Game.techs)
        {
            t.Highlight.enabled=false;
        }

        if(!Tutorial.InProgress)
        {
            SnapPanel.instance.MovingToMap=true;
        }

        myTech=null;
        confirm.SetActive(false);
        Tips.instance.NationalTips();


    }

    public void ArmyLabel()
    {
        ShowLabel(ArmyAnim);
    }
    public void PoliceLabel()
    {
        ShowLabel(PoliceAnim);
    }
    public void SecurityLabel()
    {
        ShowLabel(SecurityAnim);
    }
    public void CrimeLabel()
    {
        ShowLabel(CrimeAnim);
    }
    public void MediaLabel()
    {
        ShowLabel(MediaAnim);
    }
    public void ChurchLabel()
    {
        ShowLabel(ChurchAnim);
    }

    /// <summary>
    /// Hides the label if it is shown. Otherwise it shows the label and starts a 3-second timer to
    /// hide it again. Timers are not stopped when a label is hidden by hand.
    /// </summary>
    void ShowLabel(Animator Anim)
    {
        if(Anim.GetBool("IN"))
        {
            Anim.SetBool("IN",false);
        }
        else
        {
            Anim.SetBool("IN",true);
            StartCoroutine(ButtonsOUT(Anim));
        }
    }

    IEnumerator ButtonsOUT(Animator Anim)
    {
        yield return new WaitForSeconds(3);
        Anim.SetBool("IN",false);

    }
}
