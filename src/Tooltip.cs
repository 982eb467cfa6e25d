/*
 * Shows a hint panel that pauses the day clock. RewardTip maps a resource key to a fixed message
 * and a highlight icon or arrow. For any other key it looks the key up among tech names and points
 * at the policy or control menu. Region0 to Region2 do the same lookup for one demand of the
 * current region. Each opening call records Tick.pause before pausing, and RegionDemandOff hides
 * the panel, every arrow and icon, and restores the recorded state.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tooltip : MonoBehaviour {

    public GameObject panel;
    public Text panelText;
    public static Tooltip instance;
    /// <summary>
    /// Pause state captured by the last opening call. Calling RegionDemandOff with no opening call
    /// first restores false. Opening twice before closing records the already-paused state, so
    /// closing leaves the game paused.
    /// </summary>
    bool previousPauseState;
    /// <summary>
    /// Demand name chosen by Region0 to Region2 and read by RegionDemandOn.
    /// </summary>
    string techName;

    // Arrows to point to the policy tab or control tab at the bottom
    public GameObject policyArrow;
    public GameObject controlArrow;

    // These are different shape icons to prompt the player
    public GameObject supportIcon;
    public GameObject backingIcon;
    public GameObject oppositionIcon;
    public GameObject revolutionIcon;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        panel.SetActive(false);
        policyArrow.SetActive(false);
        controlArrow.SetActive(false);
    }

    public void Region0()
    {
        // Needs Tips.instance.currentRegion set with a demand at this index; NationalTips leaves
        // it null.
        techName = Tips.instance.currentRegion.demands[0].ToString();
        RegionDemandOn();
    }

    public void Region1()
    {
        techName = Tips.instance.currentRegion.demands[1].ToString();
        RegionDemandOn();
    }

    public void Region2()
    {
        techName = Tips.instance.currentRegion.demands[2].ToString();
        RegionDemandOn();
    }

    /// <summary>
    /// Keys are matched exactly, and several aliases share one message.
    /// </summary>
    public void RewardTip(string resource)
    {
        // Prompt the player depending on which resource they passed
        if (resource == "Support" || resource == "SupportA" || resource == "SupportB")
        {
            panelText.text = "This will increase your SUPPORT";
            supportIcon.SetActive(true);
        }

        else if (resource == "Backing" || resource == "BackingBoost" || resource == "BackingBoostA" || resource == "BackingBoostB")
        {
            panelText.text = "This will increase the rate INFLUENCE bubbles appear";
            backingIcon.SetActive(true);
        }

        else if (resource == "PowerConversion" || resource == "PowerIncrement" || resource == "PowerBoost")
        {
            panelText.text = "This will increase your CONTROL, reducing your OPPOSITION";
            controlArrow.SetActive(true);
        }

        else if (resource == "Opposition")
        {
            panelText.text = "This will increase the OPPOSITION over time";
            oppositionIcon.SetActive(true);
        }

        else if (resource == "GovernmentTip")
        {
            panelText.text = "Your GOVERNMENT LEVEL is set in elections and unlocks CONTROL measures";
            revolutionIcon.SetActive(true);
        }

        else if (resource == "InfluenceTip")
        {
            panelText.text = "Use INFLUENCE to endorse POLICIES and CONTROL measures";
            backingIcon.SetActive(true);
        }

        else if (resource == "RevolutionTip")
        {
            panelText.text = "Your MOMENTUM increases over time. Maximise it before you trigger the REVOLUTION.";
            revolutionIcon.SetActive(true);
        }

        else
        {
            // Any other key is treated as a tech name. If no tech matches, the text stops at "Get
            // it from the " and no arrow appears.
            panelText.text = "<b>" + resource + ":</b>\nGet it from the ";

            // Check this tech is a policy or control. The string now contains the discriptor for where the policy or control can be found.
            foreach (Tech t in Game.techs)
            {
                if (t.name == resource)
                {
                    if (t.techType.ToString() == "Policy")
                    {
                        panelText.text += "POLICY menu";

                        policyArrow.SetActive(true);
                    }

                    else
                    {
                        panelText.text += "CONTROL menu";

                        controlArrow.SetActive(true);
                    }
                }          
            }
        }

        panel.SetActive(true);

        // Recorded before pausing so RegionDemandOff can restore the state seen here.
        previousPauseState = Tick.pause;
        Tick.pause = true;
    }

    public void RegionDemandOn() {

        // Same lookup as RewardTip's fallback, but the menu names are written in mixed case.
        panelText.text = "<b>" + techName + ":</b>\nGet it from the ";

        // Check this tech is a policy or control. The string now contains the discriptor for where the policy or control can be found.
        foreach (Tech t in Game.techs)
        {
            if (t.name == techName)
            {
                if (t.techType.ToString() == "Policy")
                {
                    panelText.text += "Policy menu";

                    policyArrow.SetActive(true);
                }

                else
                {
                    panelText.text += "Control menu";

                    controlArrow.SetActive(true);
                }
            }          
        }

        panel.SetActive(true);

        previousPauseState = Tick.pause;
        Tick.pause = true;
    }

    /// <summary>
    /// Serves both opening methods. It hides both arrows and all four icons, since it does not
    /// track which one was lit.
    /// </summary>
    public void RegionDemandOff()
    {
        panel.SetActive(false);

        Tick.pause = previousPauseState;

        policyArrow.SetActive(false);
        controlArrow.SetActive(false);

        supportIcon.SetActive(false);
        backingIcon.SetActive(false);
        oppositionIcon.SetActive(false);
        revolutionIcon.SetActive(false);
    }

}
