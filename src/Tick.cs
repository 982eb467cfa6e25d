/*
 * Runs the game's day clock. Start launches a coroutine that advances one game day every `normal`
 * real seconds unless the static `pause` flag is set. Each day it ticks every region, then runs
 * the election, influence, support, power, revolution, protests and decisions systems in that
 * order. It then checks the end condition, refreshes the tips panel, and moves the static date
 * forward into the three labels. Other components freeze the clock through Tick.pause and reach
 * this component through `instance`.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class Tick : MonoBehaviour {

	/// <summary>
	/// Other components set this to freeze the daily loop. While it is true the coroutine still
	/// wakes every interval but skips the whole day update.
	/// </summary>
	public static bool pause;
	/// <summary>
	/// Start time of the latest WaitForRealSeconds call. It is static, so every caller of that
	/// method shares it.
	/// </summary>
	static float startTime;
	/// <summary>
	/// Real seconds between day updates; Start sets it to 1.
	/// </summary>
	public float normal;

	public static DateTime date;
	public Text day;
	public Text month;
	public Text year;

	Election election;
	Influence influence;
	Revolution revolution;

	public float supportDelta;
	public float oppositionDelta;
	public float netGrowth;

    /// <summary>
    /// Set once the end prompt has been shown, so WinConditions raises it only once. Start clears
    /// it.
    /// </summary>
    public bool prompt;

	public static Tick instance;

	void Awake(){
		instance = this;
	}
	
	void Start () {
		normal = 1;

		election = GetComponent<Election> ();
		influence = GetComponent<Influence> ();
		revolution = GetComponent<Revolution> ();

		oppositionDelta = -1;
		netGrowth = 0;

		StartCoroutine (Run ());

		prompt = false;
	}

    /// <summary>
    /// Redraws the day, month and year labels from the static date without advancing it.
    /// </summary>
    public void Reset(){

        day.text = date.Day.ToString();
        month.text = date.Month.ToString();
        year.text = date.Year.ToString();
    }

	/// <summary>
	/// Waits on Time.realtimeSinceStartup, which Time.timeScale does not scale. The wait therefore
	/// lasts the given real seconds even when game time is slowed or stopped.
	/// </summary>
	public static IEnumerator WaitForRealSeconds(float time){
		startTime = Time.realtimeSinceStartup;
		while(Time.realtimeSinceStartup < startTime + time){
			yield return null;
		}
	}

	private IEnumerator Run(){

		while (true) {

			// When paused, none of the day's work runs and the date stays put, but the loop keeps
			// polling at the same interval.
			if (!pause) {

                foreach (Region r in Game.regions)
                {
                    r.tick();
                }

                election.Go ();
				influence.Reservoir ();

				Support.Calculate ();
				Power.Calculate ();

				revolution.Increase ();

				Protests.instance.Increase ();
				DecisionControl.instance.Increase ();

                WinConditions();         

                Game.Day++;
				Tips.instance.updateValues ();

                date = date.AddDays(1);

                day.text = date.Day.ToString ();
				month.text = date.Month.ToString ();
				year.text = date.Year.ToString ();

				// Logs a summary once per month, on the first day of the month reached by the
				// increment above.
				if (date.Day == 1) {

					float support = Support.SupportAmount * 100;
					float effectiveSupport = Support.SupportAmount * Revolution.instance.Effect * 100;
					float opposition = Support.OppositionGross * 100;
					float power = Power.Total * 100;
					// Effective opposition is gross opposition minus power, in percentage points:
					// opposition 0.4 and power 0.1 give 40 - 10 = 30%.
					float effectiveOpposition = opposition - power;
					float momentum = Revolution.instance.Effect * 100;

					print ("Day: " + Game.Day 
						+ "\nDifficulty: " + Difficulty.setting.ToString ("0") 
						+ "\nMomentum: " + momentum.ToString ("0") + "%" 
						+ "\nSupport: " + support.ToString ("0") + "%"
						+ "\nEffective Support: " + effectiveSupport.ToString("0") + "%"
						+ "\nOpposition: " + opposition.ToString ("0") + "%" 
						+ "\nEffective Opposition: " + effectiveOpposition.ToString("0") + "%"
						+ "\nPower: " + power.ToString ("0") + "%");
				}

			}

			// Waiting through the nested coroutine keeps the interval in real seconds.
			yield return StartCoroutine (WaitForRealSeconds (normal));
		}
	}

    void WinConditions()
    {
        // Test if player has reached the win conditions
        if (Game.Day >= 20 && !prompt)
        {
            // From day 20 on, support at or below 0 or opposition at or above 1 pauses the clock.
            // It then types out the revolution confirmation with only the confirm button shown.
            if (Support.SupportAmount <= 0 || Support.OppositionAmount >= 1)
            {
                pause = true;
                revolution.ConfirmMessage.text = "I’m still here for you\n... but I don’t think\nanyone else is";
                Revolution.instance.confirmButtonText.text = "Let's get this over";
                WriteText.instance.printText(revolution.ConfirmMessage);
                Revolution.instance.declineButton.SetActive(false);
                revolution.PrepRevolution();
                prompt = true;
            }
	    }
    }
}
