/*
 * A settings panel that pauses the game tick while it is open and unpauses it on Resume.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour {

	public Button SetButton;
	public Button ResumeButton;
	public Button RestartButton;
	public Button GameCentreButton;
	public GameObject SettingsPanel;

	public static Settings instance;

	void Awake () {
		instance = this;
	}

	void Start () {
		SettingsPanel.SetActive(false);
	}

	public void Open () {
		SettingsPanel.SetActive(true);
		print("settings");
		Tick.pause = true;
	}

	public void Resume () {
		SettingsPanel.SetActive(false);
		Tick.pause = false;
	}

	/// <summary>
	/// Closes the panel without clearing Tick.pause, unlike Resume.
	/// </summary>
	public void Reset () {
		Load.instance.reset();
		Load.instance.EndGame();
		SettingsPanel.SetActive(false);
		Game.SaveGame();
	}
}
