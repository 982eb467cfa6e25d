/*
 * Builds the end-of-game story and share text. EndGame decides win or loss from Revolution's
 * totals. It then picks an ending from the Ending JSON resource, by dominant ideology on a win or
 * by the weakest control measure on a loss, and types it out through WriteText. DrawCharts appends
 * a summary, draws the charts and composes the share message, and share saves the finished game
 * and opens a share panel. The slider handlers and Test form a test panel that overwrites region,
 * ideology and control values and then forces the revolution's confirmation.
 */
using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
public class Ending : MonoBehaviour
{
	public GameObject storyPanel;

	public GameObject chartPanel;

	public GameObject testEndingPanel;

	public static bool wonGame;

	public Text outcome;

	/// <summary>
	/// The order matches controlMeasuresCount in EndGame, and each name is also a key looked up in
	/// EndingData.
	/// </summary>
	private string[] controlMeasures = new string[6] { "Army", "Police", "Security", "Crime", "Media", "Church" };

	private string jsonString;

	private JsonData EndingData;

	private Load load;

	private CalcEnding calcEnding;

	public static Ending instance;

	private int[] controlMeasuresCount;

	private bool shortEnding;

	public Text SupportSliderText;

	public string SupportValue;

	public Text ControlSliderText;

	public string ControlValue;

	public Text ArmySliderText;

	public string ArmyValue;

	public Text PoliceSliderText;

	public string PoliceValue;

	public Text SecuritySliderText;

	public string SecurityValue;

	public Text CrimeSliderText;

	public string CrimeValue;

	public Text MediaSliderText;

	public string MediaValue;

	public Text ChurchSliderText;

	public string ChurchValue;

	public Text IdeologySliderText;

	public AudioSource writeAudio;

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		// The Ending JSON is loaded once; every lookup below takes the first element of a keyed
		// array, except the Summary pair.
		jsonString = Resources.Load<TextAsset>("Ending").text;
		EndingData = JsonMapper.ToObject<JsonData>(jsonString);
		load = GetComponent<Load>();
		calcEnding = GetComponent<CalcEnding>();
		wonGame = false;
		testEndingPanel.SetActive(false);
	}

	public void EndGame()
	{
		// A first call while text prints only stops the printing; the ending is built on the next
		// call.
		if (WriteText.printing)
		{
			WriteText.instance.Stop();
			return;
		}
		storyPanel.SetActive(true);
		Influence.DestroyPins();
		Game.Over = true;
		outcome.text = string.Empty;
		print("endgame");
		Tick.pause = true;
		CalcEnding.instance.checkAchievements = true;
		CalcEnding.instance.ResetCharts();
		// A tie counts as a loss. A win on difficulty 0 unlocks medium, and a win on difficulty 1
		// unlocks hard.
		if (Revolution.SupportTotal > Revolution.OppositionTotal)
		{
			wonGame = true;
			if (Difficulty.setting == 0)
			{
				Game.mediumLocked = false;
			}
			if (Difficulty.setting == 1)
			{
				Game.hardLocked = false;
			}
		}
		else
		{
			wonGame = false;
		}
		if (wonGame)
		{
			// An ideology wins only with a strict majority over the other two combined: 7 against
			// 3 and 3 gives Nationalism, while 3, 3 and 3 gives Mix.
			if (Ideology.nationalismCount > Ideology.capitalismCount + Ideology.socialismCount)
			{
				outcome.text += EndingData["Nationalism"][0].ToString();
			}
			else if (Ideology.socialismCount > Ideology.capitalismCount + Ideology.nationalismCount)
			{
				outcome.text += EndingData["Socialism"][0].ToString();
			}
			else if (Ideology.capitalismCount > Ideology.nationalismCount + Ideology.socialismCount)
			{
				outcome.text += EndingData["Capitalism"][0].ToString();
			}
			else
			{
				outcome.text += EndingData["Mix"][0].ToString();
			}
		}
		else
		{
			controlMeasuresCount = new int[6]
			{
				TechControl.armyControl,
				TechControl.policeControl,
				TechControl.securityControl,
				TechControl.criminalControl,
				TechControl.mediaControl,
				TechControl.churchControl
			};
			// Finds the smallest count, then how many measures share it.
			int lowest = 8;
			for (int i = 0; i < controlMeasuresCount.Length; i++)
			{
				if (controlMeasuresCount[i] < lowest)
				{
					lowest = controlMeasuresCount[i];
				}
			}
			// For counts 2, 1, 3, 1, 4, 5 the lowest is 1 and lowestCount is 2, so the ending is
			// Police or Crime.
			int lowestCount = 0;
			for (int j = 0; j < controlMeasuresCount.Length; j++)
			{
				if (controlMeasuresCount[j] == lowest)
				{
					lowestCount++;
				}
			}
			// Picks one of the tied lowest measures: after sorting by count, the tied minima
			// occupy the first lowestCount slots.
			int index = UnityEngine.Random.Range(0, lowestCount);
			// Array.Sort reorders both arrays by count, so the names are cloned to keep
			// controlMeasures in its fixed order for later calls; controlMeasuresCount itself ends
			// up sorted.
			string[] measures = (string[])controlMeasures.Clone();
			Array.Sort(controlMeasuresCount, measures);
			outcome.text += EndingData[measures[index]][0].ToString();
		}
		WriteText.instance.printText(outcome);
	}

	public void DrawCharts()
	{
		chartPanel.SetActive(true);
		calcEnding.Draw();
		storyPanel.SetActive(false);
		string headline = string.Empty;
		string closing = string.Empty;
		if (wonGame)
		{
			// Summary entry 0 is appended on a win and entry 1 on a loss, after the ending text
			// already in outcome.
			outcome.text += EndingData["Summary"][0].ToString();
			headline = "Revolution in Concordia! ";
			// Day uses a thousands-grouped format, so 1234 prints with a group separator.
			closing = " crushed dissent in " + Game.Day.ToString("#,##0") + " days \n#HeadofState";
		}
		else
		{
			outcome.text += EndingData["Summary"][1].ToString();
			headline = "Peace in Concordia! ";
			closing = " disbanded after " + Game.Day.ToString("#,##0") + " days \n#HeadofState";
		}
		// Post.Body gets a single line, and shareText gets the same pieces split over separate
		// lines.
		Post.Body = headline + Name.partyName + closing;
		load.shareText.text = headline + "\n" + Name.partyName + " \n" + closing;
	}

	public void share()
	{
		print("ending.share");
		CalcEnding.instance.Result();
		// gameInProgress is cleared before saving so the stored game is marked as finished.
		Game.gameInProgress = false;
		Game.SaveGame();
		// Only the first completed game shows funPanel; later games show the share panel.
		if (Game.gamesPlayed == 1)
		{
			Post.instance.funPanel.SetActive(true);
		}
		else
		{
			load.sharePanel.SetActive(true);
		}
		chartPanel.SetActive(false);
		storyPanel.SetActive(false);
	}

	public void MoveSupportSlider(float value)
	{
		// The slider value is a fraction: 0.5 is shown as a percentage and written to every
		// region's localSupport.
		SupportValue = value.ToString("P");
		SupportSliderText.text = SupportValue;
		foreach (Region region in Game.regions)
		{
			region.localSupport = value;
		}
	}

	public void MoveControlSlider(float value)
	{
		ControlValue = value.ToString("P");
		ControlSliderText.text = ControlValue;
		foreach (Region region in Game.regions)
		{
			region.localPower = value;
		}
	}

	public void MoveArmySlider(float value)
	{
		ArmyValue = value.ToString("0");
		ArmySliderText.text = ArmyValue;
		// The cast drops any fraction of the slider value.
		TechControl.armyControl = (int)value;
	}

	public void MovePoliceSlider(float value)
	{
		PoliceValue = value.ToString("0");
		PoliceSliderText.text = PoliceValue;
		TechControl.policeControl = (int)value;
	}

	public void MoveSecuritySlider(float value)
	{
		SecurityValue = value.ToString("0");
		SecuritySliderText.text = SecurityValue;
		TechControl.securityControl = (int)value;
	}

	public void MoveCrimeSlider(float value)
	{
		CrimeValue = value.ToString("0");
		CrimeSliderText.text = CrimeValue;
		TechControl.criminalControl = (int)value;
	}

	public void MoveMediaSlider(float value)
	{
		MediaValue = value.ToString("0");
		MediaSliderText.text = MediaValue;
		TechControl.mediaControl = (int)value;
	}

	public void MoveChurchSlider(float value)
	{
		ChurchValue = value.ToString("0");
		ChurchSliderText.text = ChurchValue;
		TechControl.churchControl = (int)value;
	}

	public void MoveIdeologySlider(float value)
	{
		// Slider positions 0 to 3 pick a preset. The first three give one ideology all 12 points;
		// 3 each fails every majority test in EndGame and gives Mix. Any other value changes
		// nothing.
		if (value == 0f)
		{
			Ideology.nationalismCount = 12;
			Ideology.socialismCount = 0;
			Ideology.capitalismCount = 0;
			IdeologySliderText.text = "NAT";
		}
		if (value == 1f)
		{
			Ideology.nationalismCount = 0;
			Ideology.socialismCount = 12;
			Ideology.capitalismCount = 0;
			IdeologySliderText.text = "SOC";
		}
		if (value == 2f)
		{
			Ideology.nationalismCount = 0;
			Ideology.socialismCount = 0;
			Ideology.capitalismCount = 12;
			IdeologySliderText.text = "CAP";
		}
		if (value == 3f)
		{
			Ideology.nationalismCount = 3;
			Ideology.socialismCount = 3;
			Ideology.capitalismCount = 3;
			IdeologySliderText.text = "MIX";
		}
	}

	public void BacktoSettings()
	{
		testEndingPanel.SetActive(false);
	}

	public void TestEnding()
	{
		testEndingPanel.SetActive(true);
		// Only the labels are filled, from the current state.
		SupportSliderText.text = Support.SupportAmount.ToString("P");
		ControlSliderText.text = Support.Control.ToString("P");
		ArmySliderText.text = TechControl.armyControl.ToString();
		PoliceSliderText.text = TechControl.policeControl.ToString();
		SecuritySliderText.text = TechControl.securityControl.ToString();
		CrimeSliderText.text = TechControl.criminalControl.ToString();
		MediaSliderText.text = TechControl.mediaControl.ToString();
		ChurchSliderText.text = TechControl.churchControl.ToString();
	}

	public void Test()
	{
		foreach (Region region in Game.regions)
		{
			// Opposition is rebuilt as the remainder of support, then reduced by local power and
			// floored at zero: support 0.4 and power 0.2 give opposition 0.6 and effective
			// opposition 0.4.
			region.localOpposition = 1f - region.localSupport;
			region.effectiveOpposition = Mathf.Max(0, region.localOpposition - region.localPower);
		}
		// The national figures are taken from the forced regional values, not from the last tick.
		Support.Calculate();
		// The fixed 0.75 scales support into SupportTotal, so support must be more than 4/3 of
		// opposition for EndGame to count a win.
		Revolution.percent = 0.75f;
		Revolution.instance.Effect = 0.75f;
		Revolution.SupportTotal = Support.SupportAmount * Revolution.percent;
		Revolution.OppositionTotal = Support.OppositionAmount;
		TechControl.ControlCount = TechControl.armyControl + TechControl.policeControl + TechControl.securityControl + TechControl.criminalControl + TechControl.mediaControl + TechControl.churchControl + TechControl.ControlCount;
		testEndingPanel.SetActive(false);
		Settings.instance.SettingsPanel.SetActive(false);
		Revolution.instance.Confirm();
	}
}
