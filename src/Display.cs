/*
 * Fills four button ColorBlocks and two text colours in Awake for other components to read,
 * replacing any values set in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class Display : MonoBehaviour
{

	public ColorBlock boughtColors;
	public ColorBlock buyableColors;
	public ColorBlock highlightColors;
	public ColorBlock lockedColors;
	public Color32 normalText;
	public Color32 paleText;

	void Awake()
	{
		//unlocked normally
		boughtColors.normalColor = Color.black;
		boughtColors.highlightedColor = Color.black;
		boughtColors.pressedColor = Color.black;
		boughtColors.colorMultiplier = 1f;
		
		//When new
		buyableColors.normalColor = new Color32(255,255,255,255);
		buyableColors.highlightedColor = new Color32(255,255,255,255);
		buyableColors.pressedColor = new Color32(255,255,255,255);
		buyableColors.disabledColor = new Color32(255,255,255,255);
		buyableColors.colorMultiplier = 1f;
		
		//when you cant afford it
		highlightColors.normalColor = new Color32(179, 19, 19, 255);
		highlightColors.pressedColor = new Color32(179, 19, 19, 255);
		highlightColors.highlightedColor = new Color32(179, 19, 19, 255);
		highlightColors.disabledColor = new Color32(179, 19, 19, 255);
		highlightColors.colorMultiplier = 1f;
		
		//locked normally
		lockedColors = buyableColors;
		
		normalText =  Color.black;
		// Dark grey at 179/255 alpha, about 70% opacity.
		paleText = new Color32(50, 50, 50, 179);
	}
}
