/*
 * A map pin for a pending decision. It keeps its base in place while the animator scales it,
 * starts a jump animation four days after it appears, removes itself after eight, and on click
 * opens decision i through DecisionControl.
 */
using UnityEngine;

public class Decision : MonoBehaviour {

    private Canvas canvas;
    private DecisionControl decisionControl;
    public Region region;
    private int startTime;
    private Animator Anim;
    private float y_scale;
    private float myHeight;
    private RectTransform rt;

    private Vector2 startPinPosition;
    private Vector2 newPinPosition;

    public GameObject myPin;

    private float AnimSpeed;

    public int i;

    void Start()
    {
        canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        decisionControl = canvas.GetComponent<DecisionControl>();
        Anim = GetComponent<Animator>();

        myPin = gameObject;
        startPinPosition = new Vector2(myPin.transform.localPosition.x, myPin.transform.localPosition.y);
        newPinPosition = startPinPosition;


        rt = myPin.GetComponent<RectTransform>();

        myHeight = rt.sizeDelta.y  - 45;

        startTime = Game.Day;
    }

    void Update()
    {
        y_scale = rt.localScale.y;

        // Offsets the pin by the growth in height. With sizeDelta.y 145 and scale 1.2, myHeight is
        // 100 and the pin moves up 20.
        float change = (y_scale - 1) * myHeight;

        newPinPosition = startPinPosition;
        newPinPosition.y += change;
        myPin.transform.localPosition = newPinPosition;
            



        if(startTime + 4 == Game.Day)
        {
            Anim.SetBool("Jump", true);
            if(!Tick.pause)
            {
                // Accumulates only while the game is unpaused, so the jump speeds up over time and
                // holds its speed during a pause.
                AnimSpeed += Time.deltaTime;
            }
            Anim.speed = AnimSpeed/2;
        }
        if(startTime + 8 == Game.Day)
        {
            Destroy(gameObject);
        }
    }
    public void Click()
    {

        decisionControl.Create(i);
        decisionControl.decisionTriggered[i] = true;
        Destroy(gameObject);
    }
}
