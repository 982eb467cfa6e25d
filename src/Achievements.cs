/*
 * Shows or hides a row of three trophy images from the matching got flags; AchievementControl
 * fills the flags and calls Render.
 */
using UnityEngine;
using UnityEngine.UI;

public class Achievements : MonoBehaviour {

    public bool[] got;//holds the achement info
    public Image[] trophy;//sets trophy image

    //Render achievements
	public void Render()
    {
        print(name + " render  " + got[0].ToString() + " " + got[1].ToString() + " " + got[2].ToString());
        // Both arrays need at least three entries.
        for (int i = 0; i < 3; i++)
        {
            if (got[i])
            {
                trophy[i].enabled = true;
            }
            else
            {
                trophy[i].enabled = false;
            }
        }
    }
}
