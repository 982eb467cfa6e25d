/*
 * Shows a full-screen fade image and brings its alpha back to zero. FadeIn makes it opaque at
 * once, FadeOut lowers the alpha each frame and hides the panel, and Fade runs the two in
 * sequence.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Effects : MonoBehaviour
{
	public GameObject fadePanel;
	public Image fadeImage;
	public static Effects instance;
	Color fadeState;


	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		// Keeps the image's own colour, so fades change only its alpha.
		fadeState = fadeImage.color;
		fadePanel.SetActive(false);
	}

	public void FadeIn()
	{
		fadePanel.SetActive(true);
		fadeState.a=1;
		fadeImage.color = fadeState;
	}

	public void Fade()
	{
		FadeIn();
		StartCoroutine(FadeOut());
	}

	public void FadeOutFunction()
	{
		StartCoroutine(FadeOut());
	}

	public IEnumerator FadeOut()
	{

		while(fadeImage.color.a>0){

			// Alpha drops by the frame time on each frame, so a fade from 1 takes about one
			// second.
			fadeState.a -= Time.deltaTime;
			fadeImage.color = fadeState;

			// The panel hides once alpha reaches zero, also when it lands exactly on 0.
			if(fadeImage.color.a<=0)
			{
				fadePanel.SetActive(false);
			}
			yield return null;
		}
	}
}
