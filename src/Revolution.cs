/*
 * Tracks revolution momentum: each Increase call adds Growth to Effect, and percent, capped at 1,
 * drives the fill bar, the flame overlay alpha and SupportTotal. Confirm opens a paused
 * confirmation panel, from which Cancel resumes play and Revolt ends the game through Ending.
 * Protests and ProtestPin read Effect to set spawn odds and pin strength.
 */
using UnityEngine;
using UnityEngine.UI;

public class Revolution : MonoBehaviour {

	public static float Growth;
	public static float Amount;
	public static float percent;
	public static float SupportTotal;
	public static float OppositionTotal;
	public static float GrowthWithTime;

	public Text DisplayGrowth;

	public Text ConfirmMessage;
	public Text confirmButtonText;
	public GameObject declineButton;

	public float Effect;

	public Image Fill;
	public Button button;

	public string endingText;

	public GameObject confirmPanel;

	private Ending ending;
	private TechControl techcontrol;
	public float RevoltPower;

	public Animator anim;

	public static Revolution instance;

	public Image flames;
	public Color flameTint;

	void Awake () {
		instance = this;
	}
	
	public void Start () {
		ending = GetComponent<Ending>();
		techcontrol = GetComponent<TechControl>();
		
		confirmPanel.SetActive(false);
		
		Fill.fillAmount = Mathf.Min(percent, 1);
		
		DisplayGrowth.text = "Fervour: ";

		GrowthWithTime = 30;

		flameTint = flames.GetComponent<Image>().color;

		// At 1/600 per Increase call, Effect reaches 1 after 600 calls.
		Growth = 1f / 600f;
	}

	public void Reset () {
		Amount = 0;
		Fill.fillAmount = 0;
		flameTint.a = 0;
		flames.GetComponent<Image>().color = flameTint;
		button.interactable = true;
		Effect = 0;
	}

	public void Increase () {
		Effect += Growth;

		if (Effect >= 1) {
			percent = 1;
			// eventTriggered[1] makes this event fire once even though Effect stays at or above 1
			// on later calls.
			if (Difficulty.setting == 0 && !Events.instance.eventTriggered[1]) {
				Events.instance.Create("Time for Change");
				Events.instance.eventTriggered[1] = true;
			}
		} else {
			percent = Effect;
		}

		flameTint.a = percent;
		flames.GetComponent<Image>().color = flameTint;
		
		// Support counts only in proportion to momentum, while opposition counts in full.
		SupportTotal = Support.SupportAmount * percent;
		OppositionTotal = Support.OppositionAmount;
		
		DisplayGrowth.text = "Momentum: ";
		
		Fill.fillAmount = Mathf.Min(percent, 1);
	}
	
	public void Confirm () {
		ConfirmMessage.text = "Are you sure you\nwant to trigger the\nRevolution?";
		confirmButtonText.text = "Viva la Revolucion!!";
		declineButton.SetActive(true);
		WriteText.instance.printText(ConfirmMessage);

		PrepRevolution();
	}

	public void PrepRevolution () {
		techcontrol.Close();
		// Close asks SnapPanel to unpause on reaching the map; the confirm keeps the game paused.
		SnapPanel.instance.MovingToMap = false;
		confirmPanel.SetActive(true);
		print("revolution");
		
		// Pausing here stops the tick while the panel is open; Cancel clears it.
		Tick.pause = true;
	}
	
	public void Cancel () {
		WriteText.instance.Stop();
		confirmPanel.SetActive(false);
		Tick.pause = false;
	}

	public void Revolt () {
		WriteText.instance.Stop();
		endingText = string.Empty;
		// Tick.pause is left set here.
		ending.EndGame();
		Fill.fillAmount = 0;
		confirmPanel.SetActive(false);
	}
}
