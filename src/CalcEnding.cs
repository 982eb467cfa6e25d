/*
 * Plays the end-of-game results chart. Draw starts GrowCharts, which over timed phases grows a
 * support frame, an opposition frame and then the two bars inside them, playing a sound as each
 * phase starts, and finally calls Result. Result shows the win or loss, counts a win for the
 * current difficulty, may run the achievement check, saves and ends the loop. ResetCharts clears
 * the visuals so that Draw can run again. The values come from the static Support and Revolution
 * figures.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CalcEnding : MonoBehaviour {

    [Header("UI")]
    public Image SupportBar;
    public Image SupportFrame;
    public Image OppositionBar;
    public Image OppositionFrame;
    public RectTransform SupportRT;
    public RectTransform OppositionRT;
    public Text SupportCalcText;
    public Text OppositionCalcText;
    public Text SupportAmountText;
    public Text OppositionAmountText;
    public Text Outcome;
    public Image OutcomeHighlight;

    /// <summary>
    /// Full height of the support frame, cached in Start; the larger of the two base values grows
    /// to exactly this height.
    /// </summary>
    private float frameHeight;
    /// <summary>
    /// Real time at Draw; each phase's growth is measured from it.
    /// </summary>
    private float baseTime;

    public float timer;

    /// <summary>
    /// Phase progress values, rising from 0 toward 1; a chart part is drawn only while its value is
    /// in (0, 1].
    /// </summary>
    private float growthOppFrame;
    private float growthOppBar;
    private float growthSupFrame;
    private float growthSupBar;

    public bool showChart;
    /// <summary>
    /// Result clears this after one achievement check, so it must be true before Draw for a win to
    /// be checked.
    /// </summary>
    public bool checkAchievements;

    public float pause;

    private float max;

    public static CalcEnding instance;
	public AudioSource wonAudio;
	public AudioSource lostAudio;
	public AudioSource calcAudio;

	/// <summary>
	/// One flag per phase, so calcAudio plays once per phase rather than every frame; cleared in
	/// Start and ResetCharts.
	/// </summary>
	private bool[] chartdrawn;

	public Sprite[] endingImages;
	public Image endingHolder;


    void Awake()
    {
        instance = this;

        SupportBar.fillAmount = 0f;
        SupportFrame.fillAmount = 0f;
        OppositionBar.fillAmount = 0f;
        OppositionFrame.fillAmount = 0f;

        pause = 0.5f;
    }

    // Use this for initialization
    void Start () {
        SupportRT = SupportFrame.GetComponent<RectTransform>();
        OppositionRT = OppositionFrame.GetComponent<RectTransform>();

        frameHeight = SupportRT.sizeDelta.y;

        SupportFrame.enabled = false;
        OppositionFrame.enabled = false;
		chartdrawn = new bool[4];
    }

    IEnumerator GrowCharts()
    {
        while (showChart)
        {
            max = Mathf.Max(Support.SupportAmount, Support.OppositionGross);

            timer += Time.deltaTime;



            // With pause 0.5, the windows in timer seconds are: support frame 0.5 to 1.5,
            // opposition frame 2 to 3, support bar 3.5 to 4.5, opposition bar 5 to 6, and Result
            // 6.5 to 7.5. Each is a one-second growth after a half-second gap.
            if (timer > pause && timer <= pause + 1)
            {
                // Growth is the real time since Draw minus the phase start, so it rises from 0
                // toward 1 across the window.
                growthSupFrame = Time.realtimeSinceStartup - baseTime - pause;
				if (!chartdrawn[0])
				{
					calcAudio.Play ();
					chartdrawn [0] = true;
				}
            }
            if (timer > (2 * pause + 1) && timer <= (2 * pause + 2))
            {
                growthOppFrame = Time.realtimeSinceStartup - baseTime - (2* pause + 1);
				if (!chartdrawn[1])
				{
					calcAudio.Play ();
					chartdrawn [1] = true;
				}
            }
            if (timer > (3 * pause + 2) && timer <= (3 * pause + 3))
            {
                growthSupBar = Time.realtimeSinceStartup - baseTime - (3 * pause+ 2);
				if (!chartdrawn[2])
				{
					calcAudio.Play ();
					chartdrawn [2] = true;
				}
            }
            if (timer > (4 * pause + 3) && timer <= (4 * pause + 4))
            {
                growthOppBar = Time.realtimeSinceStartup - baseTime - (4 * pause + 3);
				if (!chartdrawn[3])
				{
					calcAudio.Play ();
					chartdrawn [3] = true;
				}
            }
            if (timer > (5 * pause + 4) && timer <= (5 * pause + 5))
            {
                // Called every frame in this window, but Result acts only while showChart is true
                // and then clears it, which ends the loop after this frame.
                Result();
            }



            if (timer >= 0.5f)
            {
                if (growthSupFrame <= 1 && growthSupFrame > 0)
                {
                    SupportFrame.enabled = true;
                    // Dividing by max makes the larger base fill frameHeight. With SupportAmount
                    // 0.6, OppositionGross 0.4 and frameHeight 300, support reaches 300 and
                    // opposition 200 at full growth.
                    float SupportSize = frameHeight * growthSupFrame * Support.SupportAmount / max;
                    SupportRT.sizeDelta = new Vector2(SupportRT.sizeDelta.x, SupportSize);
                    float supFrame = growthSupFrame * Support.SupportAmount * 100;
                    SupportCalcText.text = "Base: " + supFrame.ToString("0")  + "%";

                }
                if (growthOppFrame <= 1 && growthOppFrame > 0)
                {
                    OppositionFrame.enabled = true;
                    float OppositionSize = frameHeight * growthOppFrame * Support.OppositionGross / max;
                    OppositionRT.sizeDelta = new Vector2(OppositionRT.sizeDelta.x, OppositionSize);
                    float oppFrame = growthOppFrame * Support.OppositionGross * 100;
                    OppositionCalcText.text = "Base: " + oppFrame.ToString("0") + "%";
                }
                if (growthSupBar <= 1 && growthSupBar > 0)
                {
                    // The fill is a fraction of the frame, so Revolution.percent scales the base
                    // down to the total.
                    SupportBar.fillAmount = growthSupBar * Revolution.percent;
                    float supBar = growthSupBar * Revolution.SupportTotal * 100;
                    float rev = growthSupBar * Revolution.percent * 100;
                    SupportCalcText.text += "\n x \nMomentum: \n" + rev.ToString("0") +"%\n = ";
                    SupportAmountText.text = supBar.ToString("0") + "%";

                }
                if (growthOppBar <= 1 && growthOppBar > 0)
                {
                    // The opposition bar fills to OppositionTotal as a share of OppositionGross,
                    // the frame's base.
                    OppositionBar.fillAmount = growthOppBar * (Revolution.OppositionTotal / Support.OppositionGross);
                    float oppBar = growthOppBar * Revolution.OppositionTotal * 100;
                    float con = growthOppBar * Support.Control * 100;
                    OppositionCalcText.text += "\n - \nControl: \n" + con.ToString("0") + "%\n = ";
                    OppositionAmountText.text =oppBar.ToString("0") + "%";
                }
            }
            yield return null;
        }        
    }

    public void Result()
    {
        if (showChart)
        {
            OutcomeHighlight.enabled = true;
            if (Ending.wonGame)
            {
                Outcome.text = "You Won!!!";
				endingHolder.sprite = endingImages [0];
				wonAudio.Play();

            // Counted before check, so the win-count achievements include this game.
            Game.gamesWon[Difficulty.setting]++;
            if(AchievementControl.instance.LoggedIn && checkAchievements)
                {
                    AchievementControl.instance.check();
                    checkAchievements = false;
                }
            }
            else
            {
				endingHolder.sprite = endingImages [1];
                Outcome.text = "You Lost.";             
				lostAudio.Play();
            }
            Game.SaveGame();

            calcAudio.Stop ();
            showChart = false;
        }
    }

    public void ResetCharts()
    {
        print("calcending other");
        SupportRT.sizeDelta = new Vector2(SupportRT.sizeDelta.x, 0);
        SupportBar.fillAmount = 0;
        OppositionRT.sizeDelta = new Vector2(OppositionRT.sizeDelta.x, 0);
        OppositionBar.fillAmount = 0;

        OutcomeHighlight.enabled = false;

        SupportCalcText.text = string.Empty;
        SupportAmountText.text = string.Empty;
        OppositionCalcText.text = string.Empty;
        OppositionAmountText.text = string.Empty;
		chartdrawn = new bool[4];
    }

    public void Draw()
    {
        Outcome.text = string.Empty;
        timer = 0;

        growthOppBar = 0;
        growthSupBar = 0;
        growthOppFrame = 0;
        growthSupFrame = 0;
        // Draw resets the progress values and clock before starting the coroutine; the drawn sizes
        // and texts are cleared only by ResetCharts.
        baseTime = Time.realtimeSinceStartup;
        showChart = true;

        StartCoroutine(GrowCharts());
    }
}
