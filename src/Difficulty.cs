/*
 * Keeps the chosen difficulty in the static setting and redraws the toggle row to match. Reset
 * highlights the chosen entry's sprite and label, then shows or locks the medium and hard toggles
 * from Game.mediumLocked and Game.hardLocked. Each click handler sets the value, plays the click
 * sound and then calls Reset.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class Difficulty : MonoBehaviour
{
	public Toggle easyToggle;
	public Toggle mediumToggle;
	public Toggle hardToggle;
	public Text easyText;
	public Text mediumText;
	public Text hardText;
	public Image mediumLock;
	public Image hardLock;
	public Image mediumIcon;
	public Image hardIcon;
	public Sprite defaultSprite;
	public Sprite easySprite;
	public Sprite mediumSprite;
	public Sprite hardSprite;

	public Image easyImage;
	public Image mediumImage;
	public Image hardImage;

	public AudioSource buttonClick;
	
	/// <summary>
	/// 0, 1 and 2 stand for easy, medium and hard. Being static, the value is shared by every
	/// instance and read without one.
	/// </summary>
	public static int setting;

	public static Difficulty instance;

	void Awake()
	{
		instance = this;
	}
	
	public void Reset()
	{
		
			print ("setting: " + setting);

			// A value outside 0 to 2 leaves the sprites and labels as they were; the lock states
			// below are updated in every case.
			if(setting==0)
			{
				easyImage.sprite = easySprite;
				mediumImage.sprite = defaultSprite;
				hardImage.sprite = defaultSprite;

				easyText.enabled = true;
				mediumText.enabled = false;
				hardText.enabled = false;
			}
			else if(setting==1)
			{
				easyText.enabled = false;
				mediumText.enabled = true;
				hardText.enabled = false;

				easyImage.sprite = defaultSprite;
				mediumImage.sprite = mediumSprite;
				hardImage.sprite = defaultSprite;
			}
			else if(setting==2)
			{
				mediumText.enabled = false;
				easyText.enabled = false;
				hardText.enabled = true;
				
				easyImage.sprite = defaultSprite;
				mediumImage.sprite = defaultSprite;
				hardImage.sprite = hardSprite;
			}
			
			
		// A locked level shows its lock image, hides its icon and makes its toggle
		// non-interactable.
		if(!Game.mediumLocked)
		{
			mediumLock.enabled = false;
			mediumToggle.interactable = true;
			mediumIcon.enabled = true;
		}
		else
		{
			mediumLock.enabled = true;
			mediumToggle.interactable = false;
			mediumIcon.enabled = false;

		}
		
		if(!Game.hardLocked)
		{
			hardLock.enabled = false;
			hardToggle.interactable = true;
			hardIcon.enabled = true;
		}
		else
		{
			hardLock.enabled = true;
			hardToggle.interactable = false;
			hardIcon.enabled = false;
		}
	
	}
	
	public void clickEasy()
	{
		setting = 0;
		buttonClick.Play();
		
		Reset();
	}

	public void clickMedium()
	{
		setting = 1;
		buttonClick.Play();
		Reset();
	}

	public void clickHard()
	{
		setting = 2;
		buttonClick.Play();
		Reset();
	}

}
