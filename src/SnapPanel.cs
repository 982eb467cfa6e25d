/*
 * Slides one panel between three screens: screen 0 opens the policy view, screen 1 is the map, and
 * screen 2 opens the control (invest) view through TechControl. Each frame, Update calls
 * MoveToScreen, which measures how far the centre marker is from every screen and, when a
 * neighbouring screen comes close enough, calls a ScrollTo method that changes minScreenNum. While
 * the player is not dragging, LerpToScreen eases the panel toward minScreenNum * -screenDistance.
 * Tick.pause and PausePanel are shared with TechControl, whose Close sets MovingToMap so that the
 * next arrival unpauses the game.
 */
using UnityEngine;

public class SnapPanel : MonoBehaviour
{
    public RectTransform panel;
    public GameObject[] screens;
    public RectTransform centre;
    public RectTransform frame;
    Vector2 frameStart;

    /// <summary>
    /// Holds the absolute world-space x distance from the centre marker to each screen. It is sized
    /// to screens.Length in Start and refilled on every MoveToScreen call.
    /// </summary>
    float[] distance;
    public bool dragging;
    /// <summary>
    /// Set once a tech view has been opened at screen 0 or 2, so OpenPolicy and OpenInvest do not
    /// run again every frame; cleared when Close runs back at screen 1.
    /// </summary>
    bool load;

    /// <summary>
    /// Set by the ScrollTo methods and cleared on arrival; while it is true, MoveToScreen will not
    /// switch screens again.
    /// </summary>
    bool autoScroll;

    int screenDistance;
    /// <summary>
    /// Measured in world space rather than in anchored units. If the screens are 1000 world units
    /// apart, the threshold is 900, so dragging about 100 units toward a neighbour makes it the
    /// target.
    /// </summary>
    float thresholdDistance;
    public int minScreenNum;
    TechControl techControl;
    Tips tips;
    public Animator leftAnim;
    public Animator rightAnim;
    public GameObject PausePanel;

    /// <summary>
    /// Assigned in Awake; TechControl.Close reaches this component through it.
    /// </summary>
    public static SnapPanel instance;

    public bool MovingToMap;

    void Awake(){
        instance=this;
    }

    // Use this for initialization
    void Start()
    {
        techControl=GetComponent<TechControl>();
        tips=GetComponent<Tips>();
        int screenLength=screens.Length;
        distance=new float[screenLength];

        // Start reads screens[0] and screens[1], and MoveToScreen reads distance[2], so at least
        // three screens are required. The anchored gap is truncated to an int.
        screenDistance=(int)Mathf.Abs(screens[1].GetComponent<RectTransform>().anchoredPosition.x - screens[0].GetComponent<RectTransform>().anchoredPosition.x);

        thresholdDistance=(screens[1].transform.position.x - screens[0].transform.position.x) * 0.9f;

        // Update's parallax treats -1534 as zero offset, so the frame starts unshifted.
        Vector2 newPosition=new Vector2(-1534f, panel.anchoredPosition.y);
        frameStart=frame.anchoredPosition;
        panel.anchoredPosition=newPosition;

        PausePanel.SetActive(false);

        // country screen first at snapstart
        minScreenNum=1;
        MovingToMap=false;
    }

    // Update is called once per frame
    void Update()
    {
        MoveToScreen();

        // The arrival test compares world positions within 0.1. It holds on every frame while the
        // panel rests on a screen, so the calls below repeat each frame.
        if (Mathf.Abs(centre.transform.position.x - screens[minScreenNum].transform.position.x) <= 0.1f)
        {
            autoScroll=false;
            if(!Tutorial.InProgress){
                if(minScreenNum ==0 || minScreenNum==2)
                {
                    Tick.pause=true;
                    PausePanel.SetActive(true);
                    tips.NationalTips();
                }
            }

            // The left arrow is shown on every screen except 0, and the right arrow on every
            // screen except 2.
            if(!dragging)
            {
                if(minScreenNum ==1 || minScreenNum==2){
                    leftAnim.SetBool("ON",true);
                }
                if(minScreenNum ==1 || minScreenNum==0){
                    rightAnim.SetBool("ON",true);
                }
            }

            // This is cleared on arrival at whichever screen is current, not only at the map.
            if (MovingToMap)
            {
                MovingToMap = false;
                Tick.pause = false;
                PausePanel.SetActive(false);
            }
        }

        if(autoScroll && !Tutorial.InProgress)
        {
            PausePanel.SetActive(true);
        }

        if(dragging)
        {
            leftAnim.SetBool("ON",false);
            rightAnim.SetBool("ON",false);
        }

        if(!dragging)
        {
            LerpToScreen(minScreenNum * -screenDistance);
            // Only the transitions 1→0, 1→2 and back to 1 fire, because load flips on each call.
            if(minScreenNum==0  && !load)
            {
                techControl.OpenPolicy();
                load=true;
            }
            else if(minScreenNum==2 && !load)
            {
                techControl.OpenInvest();
                load=true;
            }
            else if(minScreenNum==1 && load)
            {
                techControl.Close();
                load=false;
            }

        }
            // Parallax: the panel's offset from the map position is scaled by 0.24119948 and by
            // 16/9 times height/width. At 16:9 that factor is 1, so a panel 100 units off gives a
            // frame shift of about -24.1.
            Vector2 newPosition=new Vector2(-(0.24119948f) * (panel.anchoredPosition.x + 1534f) * 16f/9f * (1f* Screen.height/Screen.width), frameStart.y);
            frame.anchoredPosition=newPosition;

    }

    /// <summary>
    /// From screen 0 or 2 it can only go to the map. From screen 1 it checks policy before control,
    /// and control is allowed only while the tutorial's controlPanelIcon is enabled. The first
    /// match returns, so at most one switch happens per call.
    /// </summary>
    void MoveToScreen()
    {
        for(int i=0; i<screens.Length; i++)
        {
            distance[i]=Mathf.Abs(centre.transform.position.x - screens[i].transform.position.x);
        }

        if(!autoScroll)
        {
            for(int ii=0; ii<screens.Length; ii++)
            {
                if(minScreenNum==0 && distance[1]<= thresholdDistance )
                {
                    ScrollToMap();
                    return;
                }
                else
                if(minScreenNum==1 && distance[0]<= thresholdDistance )
                {
                    ScrollToPolicy();
                    return;
                }
                else
                if(minScreenNum==1 && distance[2]<= thresholdDistance)
                {
                    if(Tutorial.instance.controlPanelIcon.enabled){
                        ScrollToControl();
                        return;
                    }
                }
                else
                if(minScreenNum==2 && distance[1]<= thresholdDistance )
                {
                    ScrollToMap();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Moves 10·deltaTime of the remaining gap each frame. At 60 fps that is about 0.167, so a
    /// 600-unit gap shrinks by about 100. If deltaTime reaches 0.1, Mathf.Lerp clamps t to 1 and
    /// the panel snaps to the target.
    /// </summary>
    void LerpToScreen(int position)
    {
        float newPosition=Mathf.Lerp(panel.anchoredPosition.x, position, Time.deltaTime * 10f);
        Vector2 newPositionSlide=new Vector2(newPosition, panel.anchoredPosition.y);
        panel.anchoredPosition=newPositionSlide;
    }

    /// <summary>
    /// The game clock stays paused for the whole drag.
    /// </summary>
    public void StartDrag()
    {
        dragging=true;
        Tick.pause=true;
    }

    /// <summary>
    /// PausePanel is hidden here, but arriving at screen 0 or 2 shows it again.
    /// </summary>
    public void EndDrag()
    {
        dragging=false;
        Tick.pause=false;
        PausePanel.SetActive(false);
    }

    /// <summary>
    /// The bark and the Close of the previous view happen only when the screen actually changes.
    /// minScreenNum is set before OpenPolicy runs.
    /// </summary>
    public void ScrollToPolicy()
    {
        autoScroll=true;
        PausePanel.SetActive(true);

        if(!Tutorial.InProgress && minScreenNum!=0)
        {
            Barks.instance.Talk("Policy");
        }

        if(minScreenNum!=0)
        {
            techControl.Close();
        }

        minScreenNum=0;
        techControl.OpenPolicy();

        leftAnim.SetBool("ON",false);
        rightAnim.SetBool("ON",false);

    }

    /// <summary>
    /// No pause panel is shown here. Close runs only when leaving screen 0 or 2, and outside the
    /// tutorial it sets MovingToMap.
    /// </summary>
    public void ScrollToMap()
    {
        autoScroll=true;

        if(minScreenNum!=1)
        {
            techControl.Close();
        }
        minScreenNum=1;

        leftAnim.SetBool("ON",false);
        rightAnim.SetBool("ON",false);
        Ideology.instance.nameChange();
    }

    public void ScrollToControl()
    {
        autoScroll=true;
        PausePanel.SetActive(true);

        if(!Tutorial.InProgress && minScreenNum!=2)
        {
            Barks.instance.Talk("Control");
        }

        if(minScreenNum!=2)
        {
            techControl.Close();
        }

        minScreenNum=2;
        techControl.OpenInvest();

        leftAnim.SetBool("ON",false);
        rightAnim.SetBool("ON",false);
        Ideology.instance.nameChange();
    }


}
