/*
 * Builds share links for a message and opens them through Application.OpenURL, and drives two
 * yes/no panels for emailing feedback and rating the app. Body is static so other code can set the
 * shared text before a share button calls in; Start resets it to empty and hides all three panels.
 */
using UnityEngine;

public class Post : MonoBehaviour {

	private const string TWITTER_ADDRESS = "https://twitter.com/intent/tweet";
	private const string TWEET_LANGUAGE = "en";

	private const string FACEBOOK_APP_ID = "YOUR_FACEBOOK_APP_ID";
	private const string FACEBOOK_URL = "http://www.facebook.com/dialog/feed";

	public static string Body;
	private string linkParameter;
	private string nameParameter;
	private string captionParameter;
	private string descriptionParameter;
	private string pictureParameter;
	private string twitterPic;
	public GameObject funPanel;
	public GameObject ratePanel;
	public GameObject emailPanel;

	public static Post instance;

	private string APPLE_ID = "YOUR_APPLE_APP_ID";

	void Awake () {
		instance = this;
	}

	void Start () {
		Body = string.Empty;
		linkParameter = "https://itunes.apple.com/app/idYOUR_APPLE_APP_ID";
		nameParameter = "Breaking News";
		captionParameter = "Unrest across once peaceful democracy";
		pictureParameter = "https://goo.gl/bljtF7";
		twitterPic = "pic.twitter.com/NvyAmBKZhV";

		funPanel.SetActive(false);
		ratePanel.SetActive(false);
		emailPanel.SetActive(false);
	}

	/// <summary>
	/// Logs the tweet intent URL and then opens the same URL, with Body, picture link, store link
	/// and language each URL-escaped.
	/// </summary>
	public void ShareToTwitter () {
		print(TWITTER_ADDRESS + 
		    "?text=" + WWW.EscapeURL(Body) +
            "&amp;url=" + WWW.EscapeURL(twitterPic) +
            "&amp;related" + WWW.EscapeURL(linkParameter) +
		    "&amp;lang=" + WWW.EscapeURL(TWEET_LANGUAGE));
		    
		Application.OpenURL(TWITTER_ADDRESS + 	                
		    "?text=" + WWW.EscapeURL(Body) +
            "&amp;url=" + WWW.EscapeURL(twitterPic) +
            "&amp;related" + WWW.EscapeURL(linkParameter) +
		    "&amp;lang=" + WWW.EscapeURL(TWEET_LANGUAGE));
	}

	/// <summary>
	/// Opens the feed dialog with Body as the post name; the app id is added unescaped.
	/// </summary>
	public void ShareToFacebook () {
        Application.OpenURL(FACEBOOK_URL +
            	    "?app_id=" + FACEBOOK_APP_ID +
                "&link=" + WWW.EscapeURL(linkParameter) +
                "&caption=" + WWW.EscapeURL(captionParameter) +
                "&name=" + WWW.EscapeURL(Body) +
                "&picture=" + WWW.EscapeURL(pictureParameter));
	}

	/// <summary>
	/// Swaps the fun panel for the email prompt; EmailYes opens a mail client and EmailNo only
	/// closes the prompt.
	/// </summary>
	public void Email () {
		funPanel.SetActive(false);
		emailPanel.SetActive(true);
	}

	public void EmailYes () {
		emailPanel.SetActive(false);
		Application.OpenURL("mailto:feedback@studio.example");
	}

	public void EmailNo () {
		emailPanel.SetActive(false);
	}

	public void Rate () {
		funPanel.SetActive(false);
		ratePanel.SetActive(true);
	}

	/// <summary>
	/// Picks the store link by runtime platform; on any platform other than iPhone and Android it
	/// only closes the panel.
	/// </summary>
	public void RateYes () {
		ratePanel.SetActive(false);
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			Application.OpenURL("itms-apps://itunes.apple.com/app/id" + APPLE_ID);
		}
		if (Application.platform == RuntimePlatform.Android) {
			Application.OpenURL("market://details?id=com.example.struggle/");
		}
	}

	public void RateNo () {
		ratePanel.SetActive(false);
	}
}
