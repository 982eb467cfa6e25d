/*
 * Shows scripted events whose text and effects come from the EventConfigs JSON resource, keyed by
 * event title. Create pauses the tick and reads the description, influence cost and growth; for an
 * event keyed "election" it also sets the next election's level. accept applies the influence
 * change, restarts the election countdown for such events and resumes the tick. Election.Summary
 * reads the same table.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class Events : MonoBehaviour
{
	public Text titleText;

	public Text descriptionText;

	public GameObject EventPanel;

	private Election election;

	public float influenceCost;

	public float influenceGrowth;

	public float revolutionGrowth;

	private string Title;

	private string Description;

	private string eventText;

	public bool eventsOn;

	public GameObject decisionPin;

	public GameObject chartPanel;

	public string jsonString;

	public JsonData EventConfigs;

	public static Events instance;

	/// <summary>
	/// Three flags, all cleared by Reset.
	/// </summary>
	public bool[] eventTriggered = new bool[3];

	private void Awake()
	{
		instance = this;
		EventPanel.SetActive(true);
	}

	public void Start()
	{
		jsonString = Resources.Load<TextAsset>("EventConfigs").text;
		// The table must be loaded before Create or Election.Summary looks up a title.
		EventConfigs = JsonMapper.ToObject<JsonData>(jsonString);
		election = GetComponent<Election>();
		EventPanel.SetActive(false);
	}

	public void Reset()
	{
		for (int i = 0; i < eventTriggered.Length; i++)
		{
			eventTriggered[i] = false;
		}
	}

	public void Create(string eventTitle)
	{
		EventPanel.SetActive(true);
		print("events_create");
		Tick.pause = true;
		Title = eventTitle;
		titleText.text = Title;
		Description = EventConfigs[Title][0]["description"].ToString();
		influenceCost = float.Parse(EventConfigs[Title][0]["influenceCost"].ToString());
		influenceGrowth = float.Parse(EventConfigs[Title][0]["influenceGrowth"].ToString());
		revolutionGrowth = float.Parse(EventConfigs[Title][0]["revolutionGrowth"].ToString());
		// Every keyword is checked, so an event can carry several; only "election" has an effect
		// here.
		for (int i = 0; i < EventConfigs[Title][0]["keyword"].Count; i++)
		{
			string keyword = EventConfigs[Title][0]["keyword"][i].ToString();
			if (keyword == "election")
			{
				Election.instance.level = int.Parse(EventConfigs[Title][0]["level"].ToString());
			}
		}
		descriptionText.text = Description;
		WriteText.instance.printText(descriptionText);
	}

	public void accept()
	{
		Influence.Increase(-influenceCost);
		Influence.Growth += influenceGrowth;
		for (int i = 0; i < EventConfigs[Title][0]["keyword"].Count; i++)
		{
			string keyword = EventConfigs[Title][0]["keyword"][i].ToString();
			if (keyword == "election")
			{
				// Restarts the countdown from zero and empties the vote bars.
				Election.count = 0f;
				election.resetCount();
			}
		}
		EventPanel.SetActive(false);
		Tick.pause = false;
	}
}
