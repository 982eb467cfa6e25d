/*
 * Holds nationwide support and opposition in static fields. Calculate averages the values of each
 * region in Game.regions into SupportAmount, OppositionAmount and OppositionGross, takes Control
 * as gross minus effective opposition, and records the lowest effective opposition.
 */
using UnityEngine;
using UnityEngine.UI;

public class Support : MonoBehaviour {

    public static float SupportAmount;
    public static float SupportGrowth;
    public static float OppositionAmount;
    public static float OppositionOverTime;
    public static float OppositionGrowth;
    public static float OppostionBase;
    public static float OppostionAdjust;
    public static float OppositionGross;
    public static float Control;

    public static Support instance;

    static float influenceImpact;
    static float supportImpact;

    public static float minOpposition;

    void Awake(){
        instance=this;
        influenceImpact=0;
        supportImpact=1f;
        OppositionOverTime=0.1f;
    }

    public void Reset()
    {
        SupportAmount=0;
        SupportGrowth=0;
        OppositionAmount=0;
        OppostionAdjust=0;
        OppostionBase=0;
    }

    public static void Calculate()
    {

        // This reads SupportAmount before it is recomputed below, so it uses the previous call's
        // average. Because Awake sets influenceImpact to 0, the influence term adds nothing.
        OppostionBase=(Influence.Growth-Influence.startAmount) * influenceImpact + SupportAmount * supportImpact;
        OppositionGrowth=OppostionBase + OppostionAdjust + OppositionOverTime;

        float newTotalSupport=0f;
        float newTotalOpposition=0f;
        float newTotalGrossOpposition=0f;
        // Dividing each term by the count yields the mean. For example, two regions with 0.2 and
        // 0.6 support give 0.4. With no regions, every total stays 0.
        foreach(Region region in Game.regions)
        {
            newTotalSupport+=region.localSupport / Game.regions.Length;
            newTotalOpposition+=region.effectiveOpposition / Game.regions.Length;
            newTotalGrossOpposition+=region.localOpposition / Game.regions.Length;
        }

        OppositionAmount=newTotalOpposition;
        SupportAmount=newTotalSupport;

        OppositionGross = newTotalGrossOpposition;

        Control=OppositionGross - OppositionAmount;


        // Because the search starts at 1, minOpposition never exceeds 1.
        float lowest=1f;
        foreach(Region region in Game.regions)
        {
            if(region.effectiveOpposition < lowest)
            {
                lowest=region.effectiveOpposition;
            }
        }
        minOpposition=lowest;






    }
}
