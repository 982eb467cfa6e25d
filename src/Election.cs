/*
 * Runs the periodic election cycle. Go advances a static countdown on each call, and once it
 * reaches period it pauses the game and opens the intro. electionCount then shows the vote panel
 * and the VoteCount children. closeElection tallies Region seats in Vote, and Summary turns the
 * result band into a title whose EventConfigs entry sets costs, growth and a government level.
 * accept applies that entry, may raise Game.govLevel and resumes the tick, while Update animates
 * the national support and opposition bars once Draw has stamped a start time.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class Election : MonoBehaviour
{
	/// <summary>
	/// Length of the countdown in Go calls; it is zero until Start sets it to 180.
	/// </summary>
	public static float period;

	/// <summary>
	/// Countdown progress; it is static so Events.accept can restart it through Election.count
	/// without a reference.
	/// </summary>
	public static float count;

	public GameObject panel;

	public GameObject introPanel;

	public GameObject ElectionPanel;

	public GameObject SummaryPanel;

	public Text NewGov;

	private int govCount;

	public Text IntroText;

	private string Title;

	public Text titleText;

	public Text Description;

	public bool runElection;

	private float representation;

	private float seats;

	/// <summary>
	/// Total seats that representation is measured against; Start sets it to 60.
	/// </summary>
	private float house;

	public int level;

	public Text govLevelIcon;

	/// <summary>
	/// When set, the next Vote adds 0.15 to representation and clears the flag.
	/// </summary>
	public bool rig;

	public Animator panelAnim;

	private VoteCount[] voteCounts;

	private bool showChart;

	private float baseTime;

	private float timer;

	private float growth;

	public Image SupportBar;

	public Image OppositionBar;

	public AudioSource electionAudio;

	public AudioSource countAudio;

	public AudioSource wonAudio;

	public AudioSource lostAudio;

	public Image electionFill;

	public static Election instance;

	private void Awake()
	{
		instance = this;
	}

	public void Start()
	{
		period = 180f;
		house = 60f;
		SummaryPanel.SetActive(false);
		ElectionPanel.SetActive(false);
		panel.SetActive(true);
		runElection = true;
		// count is static and is not reset here, so the fill shows whatever count already holds.
		electionFill.fillAmount = count / period;
		panelAnim.SetBool("intro", false);
		govLevelIcon.text = Game.govLevel + "/4";
	}

	public void Reset()
	{
		rig = false;
		count = 0f;
		representation = 0f;
		seats = 0f;
		level = 1;
		Game.govLevel = 1;
		govLevelIcon.text = Game.govLevel + "/4";
		electionFill.fillAmount = 0f;
	}

	public void Go()
	{
		// Each call adds one while runElection is set; with period 180, a count of 90 gives a fill
		// of 0.5.
		if (runElection)
		{
			count += 1f;
		}
		// The check runs on every call, so the election opens again on each later call until count
		// is reset by electionCount, Summary or Events.accept.
		if (count >= period)
		{
			panelAnim.SetBool("intro", true);
			StartCoroutine(writeIntro());
			electionAudio.Play();
			Influence.DestroyPins();
			Tick.pause = true;
		}
		electionFill.fillAmount = count / period;
	}

	private IEnumerator writeIntro()
	{
		// The current text is captured before clearing, so the scene's own text is typed out again
		// by WriteText after a half-second pause.
		string intro = IntroText.text;
		IntroText.text = string.Empty;
		yield return new WaitForSeconds(0.5f);
		WriteText.instance.StartCoroutine(WriteText.instance.printString(intro, IntroText));
	}

	private IEnumerator newGovLevel()
	{
		// Counts govCount up to level one step every 0.25 s; closeElection starts it at 0, so
		// level 3 finishes after 0.75 s.
		while (govCount < level)
		{
			yield return new WaitForSeconds(0.25f);
			govCount++;
			NewGov.text = govCount.ToString();
		}
	}

	public void electionCount()
	{
		// While text is still printing, the first call only stops the printing; a second call is
		// needed to reach the count.
		if (WriteText.printing)
		{
			WriteText.instance.Stop();
			return;
		}
		count = 0f;
		ElectionPanel.SetActive(true);
		SummaryPanel.SetActive(false);
		voteCounts = GetComponentsInChildren<VoteCount>();
		foreach (VoteCount voteCount in voteCounts)
		{
			voteCount.Draw();
		}
		countAudio.Play();
		panelAnim.SetBool("intro", false);
		WriteText.instance.printObject(introPanel);
	}

	public void closeElection()
	{
		// Vote runs first, so the summary and level are set before Draw starts the bar animation.
		instance.Vote();
		voteCounts = GetComponentsInChildren<VoteCount>();
		Load.instance.electionPanel.SetActive(false);
		Draw();
		countAudio.Play();
		foreach (VoteCount voteCount in voteCounts)
		{
			voteCount.showChart = false;
		}
		govCount = 0;
		NewGov.text = "0";
		StartCoroutine(newGovLevel());
	}

	public void resetCount()
	{
		foreach (VoteCount voteCount in voteCounts)
		{
			voteCount.SupportBar.fillAmount = 0f;
			voteCount.OppositionBar.fillAmount = 0f;
		}
	}

	public void Vote()
	{
		seats = 0f;
		foreach (Region region in Game.regions)
		{
			region.Election();
			seats += region.seats;
		}
		// For example, 30 seats of 60 gives 0.5, Coalition Partner; with rig set it becomes 0.65,
		// Majority Government. The four ranges don't overlap, so exactly one Summary runs.
		representation = seats / house;
		if (rig)
		{
			representation += 0.15f;
			rig = false;
		}
		if (representation < 0.2f)
		{
			Summary("Laughing Stock");
			StartCoroutine(resultSound(lostAudio));
		}
		if (representation >= 0.2f && representation < 0.4f)
		{
			Summary("Minor Representation");
			StartCoroutine(resultSound(wonAudio));
		}
		if (representation >= 0.4f && representation < 0.6f)
		{
			Summary("Coalition Partner");
			StartCoroutine(resultSound(wonAudio));
		}
		if (representation >= 0.6f)
		{
			Summary("Majority Government");
			StartCoroutine(resultSound(wonAudio));
		}
	}

	private IEnumerator resultSound(AudioSource audioS)
	{
		yield return new WaitForSeconds(1f);
		audioS.Play();
	}

	public void Summary(string Result)
	{
		SummaryPanel.SetActive(true);
		ElectionPanel.SetActive(false);
		Tick.pause = true;
		Title = Result;
		// The result title must be a key in EventConfigs; its first entry supplies the
		// description, costs, growth and level, the same fields Events.Create reads.
		Description.text = Events.instance.EventConfigs[Title][0]["description"].ToString();
		WriteText.instance.printText(Description);
		Events.instance.influenceCost = float.Parse(Events.instance.EventConfigs[Title][0]["influenceCost"].ToString());
		Events.instance.influenceGrowth = float.Parse(Events.instance.EventConfigs[Title][0]["influenceGrowth"].ToString());
		Events.instance.revolutionGrowth = float.Parse(Events.instance.EventConfigs[Title][0]["revolutionGrowth"].ToString());
		level = int.Parse(Events.instance.EventConfigs[Title][0]["level"].ToString());
		titleText.text = Title;
		count = 0f;
		resetCount();
		electionFill.fillAmount = count / period;
	}

	public void accept()
	{
		// While printing, the call only stops the text and applies nothing.
		if (!WriteText.printing)
		{
			Influence.Increase(-Events.instance.influenceCost);
			Influence.Growth += Events.instance.influenceGrowth;
			// The government level only rises here; a lower result leaves Game.govLevel unchanged.
			if (level > Game.govLevel)
			{
				Game.govLevel = level;
			}
			govLevelIcon.text = Game.govLevel + "/4";
			SummaryPanel.SetActive(false);
			ElectionPanel.SetActive(false);
			Tick.pause = false;
			Game.SaveGame();
		}
		else
		{
			WriteText.instance.Stop();
		}
	}

	private void Update()
	{
		if (showChart)
		{
			// Bars stay empty for 0.5 s after Draw, then grow linearly for one second. With
			// support 3 and opposition 1, a growth of 0.5 gives fills of 0.375 and 0.125, ending
			// at 0.75 and 0.25.
			timer = Time.realtimeSinceStartup - baseTime;
			if (timer >= 0.5f)
			{
				growth = Time.realtimeSinceStartup - baseTime - 0.5f;
			}
		}
		if (timer >= 0.5f && showChart)
		{
			// If both amounts are zero, total is zero and the fills divide by zero.
			float total = Support.SupportAmount + Support.OppositionAmount;
			if (growth <= 1f)
			{
				SupportBar.fillAmount = Support.SupportAmount * growth / total;
				OppositionBar.fillAmount = Support.OppositionAmount * growth / total;
			}
			else
			{
				SupportBar.fillAmount = Support.SupportAmount / total;
				OppositionBar.fillAmount = Support.OppositionAmount / total;
			}
		}
		else
		{
			SupportBar.fillAmount = 0f;
			OppositionBar.fillAmount = 0f;
		}
	}

	private void Draw()
	{
		timer = 0f;
		growth = 0f;
		// Real time since startup is not scaled by Time.timeScale, so the animation runs at the
		// same pace whatever the time scale.
		baseTime = Time.realtimeSinceStartup;
		showChart = true;
	}
}
