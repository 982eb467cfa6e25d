/*
 * Types text into a UI Text one character per tick and tracks progress in the static `printing`
 * flag. printObject and printText take the text already in a component, clear it, and retype it
 * through printString, which shows WritePanel while typing. quickText types the same way without
 * the panel. Stop ends all typing on this component, hides the panel and puts the full string
 * back. Literal backslash-n pairs inside the text are dropped as characters are typed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class WriteText : MonoBehaviour {

    public static WriteText instance;
    /// <summary>
    /// Tutorial reads this to decide whether a tap finishes typing or advances.
    /// </summary>
    public static bool printing;
    public GameObject WritePanel;

    int myLength;
    string myString;
    string currentText;
    string checkCharactersForwards;
    string checkCharactersBack;
    /// <summary>
    /// 0.025 s of scaled game time per character, so a 40-character text takes about one second.
    /// </summary>
    private float delayPerTick = 0.025f;
    private Text myText;
    int startItalics;
    int stopItalics;

    void Awake (){
        instance = this;
        printing = false;
    }

    /// <summary>
    /// Uses the first Text found on the object or its children.
    /// </summary>
    public void printObject (GameObject g){
        myText = g.GetComponentInChildren<Text> ();
        myString = myText.text;
        StartCoroutine (printString (myString, myText));
    }

    public void printText (Text t){
        myText = t;
        myString = myText.text;
        StartCoroutine (printString (myString, myText));
    }

    /// <summary>
    /// An empty string runs to the end at once: the panel is shown and hidden in the same call, and
    /// printing ends false.
    /// </summary>
    public IEnumerator printString(string S, Text T) {
        WritePanel.SetActive(true);

        myString = S;
        myText = T;
        currentText = string.Empty;
        myText.text = currentText;
        myLength = myString.Length;
        printing = true;

        // Each pass adds at most one character and redraws. The first and last characters skip the
        // pair check and are always added.
        for (int i = 0; i < myLength; i++)
        {

            // This is to check if a character plus the next is \n and then ignore
            if (i < myLength - 1 && i != 0)
            {

                checkCharactersForwards = string.Empty;
                checkCharactersBack = string.Empty;

                // The two characters are joined as text, so a backslash and an n are both left out.
                checkCharactersForwards += myString[i].ToString() + myString[i + 1];

                checkCharactersBack += myString[i - 1].ToString() + myString[i];

                // Example: "a", backslash, "n", "b" types as "ab". The backslash fails the forward
                // check and the "n" fails the back check.
                if (checkCharactersForwards != "\\n" && checkCharactersBack != "\\n")
                {
                    currentText += myString[i];
                }

            }

            else
            {

                currentText += myString[i];

            }

            myText.text = currentText;
            yield return new WaitForSeconds(delayPerTick);

        }

        WritePanel.SetActive(false);
        printing = false;

    }

    /// <summary>
    /// Same typing as printString, applied to a Text's current content, but WritePanel is left as
    /// it is.
    /// </summary>
    public IEnumerator quickText(Text T)
    {

        myText = T;
        myString = myText.text;
        currentText = string.Empty;
        myText.text = currentText;
        myLength = myString.Length;

        printing = true;

        for (int i = 0; i < myLength; i++)
        {

            // This is to check if a character plus the next is \n and then ignore
            if (i < myLength - 1 && i != 0)
            {

                checkCharactersForwards = string.Empty;
                checkCharactersBack = string.Empty;

                checkCharactersForwards += myString[i].ToString() + myString[i + 1];

                checkCharactersBack += myString[i - 1].ToString() + myString[i];

                if (checkCharactersForwards != "\\n" && checkCharactersBack != "\\n")
                {
                    currentText += myString[i];
                }

            }

            else
            {

                currentText += myString[i];

            }

            myText.text = currentText;
            yield return new WaitForSeconds(delayPerTick);

        }
        printing = false;

    }

    /// <summary>
    /// Tutorial.nextStep calls this to finish typing on a tap. StopAllCoroutines halts every
    /// coroutine on this component, and the Text gets the stored string back in full.
    /// </summary>
    public void Stop(){
        WritePanel.SetActive (false);
        StopAllCoroutines();

        if (myText)
        {
            myText.text = myString;
        }

        printing = false;
    }
}
