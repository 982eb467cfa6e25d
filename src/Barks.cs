/*
 * Shows a random line from the Talk array of the Fox JSON resource in one of two speech panels,
 * typed out by WriteText's quickText coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class Barks : MonoBehaviour {

    private string jsonString;
    private JsonData barkData;

    private int barkNum;

    public GameObject foxGroupPolicy;
    public GameObject foxGroupControl;
    public Text barkTextPolicy;
    public Text barkTextControl;
    public static Barks instance;

    void Awake()
    {
        instance = this;
    }

    public void Start()
    {
        jsonString = Resources.Load<TextAsset>("Fox").text;
        barkData = JsonMapper.ToObject(jsonString);
        // Random.Range with ints excludes the upper bound, so picks run from 0 to barkNum - 1; the
        // array needs at least one entry.
        barkNum = barkData["Talk"].Count;

        foxGroupPolicy.SetActive(false);
        foxGroupControl.SetActive(false);
    }

    //talk
    public void Talk(string menu)
    {
        // Stops any line still being typed, so it does not keep running alongside the new one.
        StopAllCoroutines();
        if (menu == "Policy")
        {
            barkTextPolicy.text = barkData["Talk"][Random.Range(0, barkNum)].ToString();
            StartCoroutine(WriteText.instance.quickText(barkTextPolicy));
            foxGroupPolicy.SetActive(true);
        }
        else
        {
            // Any menu other than "Policy" uses the control panel.
            barkTextControl.text = barkData["Talk"][Random.Range(0, barkNum)].ToString();
            StartCoroutine(WriteText.instance.quickText(barkTextControl));
            foxGroupControl.SetActive(true);
        }
    }

    //stop
    public void Stop()
    {
        foxGroupPolicy.SetActive(false);
        foxGroupControl.SetActive(false);
    }
}
