using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Animates a region's vote chart after Draw is called. Timing is real time from Draw: for the
/// first half second both bars and labels stay at zero. Over the next second they grow from zero to
/// the full shares of support and effective opposition, then hold there and refresh each frame.
/// Before Draw, or while showChart is false, the chart reads 0%.
/// </summary>
public class VoteCount : MonoBehaviour {

    public Image SupportBar;
    public Image OppositionBar;
    public Text SupportText;
    public Text OppositionText;

    public Region myRegion;

    float baseTime;
    float timer;
    float growth;
    public bool showChart;

    /// <summary>
    /// Bars start empty before the first Update.
    /// </summary>
    void Awake()
    {
        SupportBar.fillAmount = 0f;
        OppositionBar.fillAmount = 0f;
    }

    void Update()
    {

        if (showChart)
        {
            // Real time, so the animation keeps running while the game is paused.
            timer = Time.realtimeSinceStartup - baseTime;

            if (timer >= 0.5f)
            {
                // growth rises from 0 at half a second after Draw to 1 a second later.
                growth = Time.realtimeSinceStartup - baseTime - 0.5f;
            }
        }

        if (timer >= 0.5f && showChart)
        {

            if (growth <= 1f)
            {
                
                // Bars show shares of the total, e.g. support 0.3 and opposition 0.1 fill 75% and
                // 25%; a total of zero fills neither.
                float total = Mathf.Max(myRegion.localSupport + myRegion.effectiveOpposition, float.Epsilon);
                // Mid-ramp example: 0.9 s after Draw, growth is 0.4, so support 0.3 and opposition
                // 0.1 give a support bar of 0.3 × 0.4 / 0.4 = 0.3 and a label of about 30%.
                SupportBar.fillAmount = myRegion.localSupport * growth / total;
                OppositionBar.fillAmount = myRegion.effectiveOpposition * growth / total;

                float s = myRegion.localSupport * 100 * growth / total;
                float o = myRegion.effectiveOpposition * 100 * growth / total;

                if (myRegion.localSupport < 10)
                {
                    SupportText.text = s.ToString("0.0") + "%";
                }

                SupportText.text = s.ToString("0") + "%";

                if (myRegion.effectiveOpposition < 10)
                {
                    OppositionText.text = o.ToString("0.0") + "%";
                }

                OppositionText.text = o.ToString("0") + "%";

            }

            else
            {

                // After the ramp, the bars hold the full shares.
                float total = Mathf.Max(myRegion.localSupport + myRegion.effectiveOpposition, float.Epsilon);
                SupportBar.fillAmount = myRegion.localSupport / total;
                OppositionBar.fillAmount = myRegion.effectiveOpposition / total;

                float s = myRegion.localSupport * 100 / total;
                float o = myRegion.effectiveOpposition * 100 / total;

                if (myRegion.localSupport < 10)
                {
                    SupportText.text = s.ToString("0.0") + "%";
                }

                SupportText.text = s.ToString("0") + "%";

                if (myRegion.effectiveOpposition < 10)
                {
                    OppositionText.text = o.ToString("0.0") + "%";
                }

                OppositionText.text = o.ToString("0") + "%";
            }

        }

        else
        {

            SupportBar.fillAmount = 0f;
            OppositionBar.fillAmount = 0f;

            SupportText.text = "0%";
            OppositionText.text = "0%";

        }

        

    }

    /// <summary>
    /// Restarts the animation from zero; calling it again mid-animation starts over.
    /// </summary>
    public void Draw() {
        timer = 0;
        growth = 0;
        baseTime = Time.realtimeSinceStartup;
        showChart = true;

    }
}
