/*
 * Keeps a three-slot set of achievements, one slot per difficulty setting, in step between memory,
 * PlayerPrefs and the platform's Social service. On Start the player is signed in. On success, the
 * service's completed list overwrites the local flags; on failure, the flags are read back from
 * PlayerPrefs instead. After a won game, check tests each achievement's condition against static
 * game counters, and ReportThisAchievement marks and reports the slot for the current difficulty.
 * Service ids and PlayerPrefs keys are both built from the achievement's GameObject name plus the
 * slot index.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class AchievementControl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; CalcEnding and ReportThisAchievement reach this component through it.
    /// </summary>
    public static AchievementControl instance;
    /// <summary>
    /// Each entry needs at least three got flags and three trophy images, indexed by difficulty.
    /// </summary>
    public Achievements[] achievements;
    /// <summary>
    /// True only after a successful sign-in; CalcEnding skips the achievement check while it is
    /// false.
    /// </summary>
    public bool LoggedIn;
    /// <summary>
    /// Scratch field shared by ProcessLoadedAchievements and ReportThisAchievement; it holds the
    /// last id built, not a per-call value.
    /// </summary>
    private string achievementID;

    // Use this for initialization
    void Awake()
    {
        instance = this;
        LoggedIn = false;


    }

    // Use this for initialization
    void Start()
    {
        print("Start Achievements");
		
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// Lets Game Center show its own banner when an achievement completes, on iPhone builds
			// only.
			GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
		}

        // Sign-in is asynchronous; ProcessAuthentication decides whether the flags come from the
        // service or from PlayerPrefs.
        Social.localUser.Authenticate(ProcessAuthentication);
    }

    void localLoad()
    {
        foreach (Achievements achieve in instance.achievements)
        {
            for (int i = 0; i < 3; i++)
            {
                // Reads the key name plus slot, for example "Big Brother2". A stored 1 means
                // earned; any other value, including a missing key, means not earned. Trophy
                // images are not touched here, since render updates them.
                bool got = PlayerPrefs.GetInt(achieve.name + i) == 1 ? true : false;
                achieve.got[i] = got;
            }
        }
    }

    void ProcessAuthentication(bool success)
    {
        print("Authenticate");
        if (success)
        {
            Debug.Log("Authenticated, checking achievements");
            // Set before the load answers, so the game counts as signed in even if the load
            // returns nothing.
            LoggedIn = true;

            // Request loaded achievements, and register a callback to process them
            Social.LoadAchievements(ProcessLoadedAchievements);

        }
        else
        {
            Debug.Log("Failed to authenticate");
            // Without the service, the flags last written to PlayerPrefs are used instead.
            localLoad();
        }
    }

    /// <summary>
    /// Cloud data overwrites local data: each slot is cleared, both in memory and in PlayerPrefs,
    /// and then set again only if the service lists a matching id as completed.
    /// </summary>
    void ProcessLoadedAchievements(IAchievement[] cloudAchievements)
    {
        // Games can use these values to update the GUI, unlock features, etc.
        if (cloudAchievements.Length == 0)
        {
            // An empty list leaves every local flag and PlayerPrefs key as it was.
            Debug.Log("Error: no achievements found");
        } else
        {
            Debug.Log("Got " + cloudAchievements.Length + " achievements");

            for (int j = 0; j < achievements.Length; j++)
            {
                // The service id is the name with apostrophes and spaces removed, plus the slot
                // appended below: "God's Emissary" slot 1 becomes "GodsEmissary1".
                achievementID = achievements[j].name.Replace("\'", string.Empty);
                achievementID = achievementID.Replace(" ", string.Empty);

                for (int i = 0; i < 3; i++)
                {
                    achievements[j].got[i] = false;
                    achievements[j].trophy[i].enabled = false;
                    PlayerPrefs.SetInt(achievements[j].name + i, 0);

                    string thisachieveID = achievementID + i.ToString();

                    foreach (IAchievement achieve in cloudAchievements)
                    {

                        // Every cloud entry is scanned for each slot, and only an entry that both
                        // matches and is completed sets the slot again.
                        if (achieve.id.ToString() == thisachieveID && achieve.completed)
                        {
                            achievements[j].got[i] = true;
                            achievements[j].trophy[i].enabled = true;
                            PlayerPrefs.SetInt(achievements[j].name + i, 1);
                            print(achieve.id.ToString() + " " + thisachieveID + " true");
                            print(achievements[j].ToString() + achievements[j].got[i].ToString());
                        }
                    }
                }
            }
        }
    }


    public void ShowLeaderboard()
    {
        // Opens the platform's achievements screen.
        Social.ShowAchievementsUI();
    }

    public void Achievement(string achievementID)
    {
        // A progress of 100 marks the achievement as completed on the service.
        ReportAchievement(achievementID, 100.0);
    }

    // Report an achievement to the game center service
    void ReportAchievement(string achievementId, double progress)
    {


        // Report the progress to the service
        Social.ReportProgress(achievementId, progress, (bool result) => 
        {
            // Runs when the service answers. The outcome is only logged, and the local flag
            // already set by ReportThisAchievement stays set either way.
            Debug.Log(result ? string.Format("Successfully reported achievement {0}", achievementId)
                : string.Format("Failed to report achievement {0}", achievementId));
        });

    }

    public void resetAchievements ()
    {
        // Signs in again so that reset runs on a fresh result, whatever an earlier sign-in
        // returned.
        Social.localUser.Authenticate(reset);
    }

    /// <summary>
    /// Callback for resetAchievements; the service reset only runs on iPhone, and there the local
    /// flags and their PlayerPrefs are cleared with it. They are only reloaded when sign-in fails.
    /// </summary>
    public void reset(bool success)
    {
        print("Authenticate");
        if (success)
        {
            Debug.Log("Authenticated, reseting achievements");
            LoggedIn = true;          


                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    // The service reset answers asynchronously; the local flags below are cleared
                    // straight away, without waiting for its result.
                    GameCenterPlatform.ResetAllAchievements((bool resetResult) =>
                {
                    Debug.Log(resetResult
                        ? "Achievements have been Reset"
                        : "Achievement reset failure.");
                });
                    // The service forgets them, so they can be earned and reported again.
                    foreach (Achievements a in achievements)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            a.got[i] = false;
                            PlayerPrefs.SetInt(a.name + i, 0);
                        }
                    }
                }

        }
        else
        {
            Debug.Log("Failed to authenticate");
            localLoad();
        }
        // Runs after both branches so the trophy images match whatever flags the branch left.
        render();
    }

    //loads achievements after testing them
    public void render()
    {
        foreach(Achievements a in achievements)
        {
            a.Render();
        }
    }

    //Checks the requiorements for the achievements
    public void check()
    {
        // The conditions are independent, so one call can report several achievements. A slot that
        // is already earned is skipped by ReportThisAchievement, so repeated calls do not report
        // it again.
        foreach (Achievements a in achievements)
        {
            print("checking " + a.name.ToString());
            if (a.name == "Beloved Comrade" && Ideology.socialismCount >= 12)
            {
                ReportThisAchievement(a);
            }
            if (a.name == "Great Again" && Ideology.nationalismCount >= 12)
            {
                ReportThisAchievement(a);
            }
            if (a.name == "The Invisible Hand" && Ideology.capitalismCount >= 12)
            {
                ReportThisAchievement(a);
            }
            if (a.name == "God's Emissary" && TechControl.churchControl >= 6)
            {
                ReportThisAchievement(a);
            }
            if (a.name == "Media Baron" && TechControl.mediaControl >= 6)
            {
                ReportThisAchievement(a);
            }
            if (a.name == "General Lee Speaking" && TechControl.armyControl >= 6)
            {
                ReportThisAchievement(a);
            }
            if (a.name == "Big Brother" && TechControl.securityControl >= 6)
            {
                ReportThisAchievement(a);
            }
            if (a.name == "Friend of the Force" && TechControl.policeControl >= 6)
            {
                ReportThisAchievement(a);
            }
            if (a.name == "A Friend of Ours" && TechControl.criminalControl >= 6)
            {
                ReportThisAchievement(a);
            }
            if (a.name == "Peaceful Revolution" && TechControl.ControlCount < 4)
            {
                ReportThisAchievement(a);
            }
            if (a.name == "Realpolitkian" && Ideology.capitalismCount >= 4 && Ideology.socialismCount >= 4 && Ideology.nationalismCount >= 4)
            {
                ReportThisAchievement(a);
            }
            if (a.name == "Bloodless Coup" && TechControl.churchControl >= 6 && TechControl.mediaControl >= 6)
            {
                ReportThisAchievement(a);
            }
            if (a.name == "Cloak and Dagger" && TechControl.securityControl >= 6 && TechControl.criminalControl >= 6)
            {
                ReportThisAchievement(a);
            }
            if (a.name == "Local Hero" && Support.minOpposition <= 0)
            {
                ReportThisAchievement(a);
            }
            if (a.name == "Unstoppable Force" && Election.instance.level >= 4)
            {
                ReportThisAchievement(a);
            }
            if (a.name == "Machiavelli's Protege" && Support.SupportAmount < Support.Control)
            {
                ReportThisAchievement(a);
            }
            if (a.name == "Lightning Coup" && Game.Day <= 600)
            {
                ReportThisAchievement(a);
            }
            if (a.name == "Capital Fellow")
            {
                // Each region with this name and full local support reports. After the first, the
                // slot is already marked, so later matches change nothing.
                foreach (Region r in Game.regions)
                {
                    if (r.name == "Beltway Capital District" && r.localSupport >= 1)
                    {
                        ReportThisAchievement(a);
                    }
                }
            }
            if (a.name == "Dictator for Life" && Game.gamesWon[Difficulty.setting] >= 10)
            {
                ReportThisAchievement(a);
            }
            // CalcEnding.Result increments gamesWon before calling check, so the first win at a
            // difficulty already counts here.
            if (a.name == "Keys to the Country" && Game.gamesWon[Difficulty.setting] >= 1)
            {
                ReportThisAchievement(a);
            }

        }

        Game.SaveGame();
    }

    //Unlocks and reports an achievement for the current difficulty
    private void ReportThisAchievement(Achievements a)
    {
        print("report " + a.name.ToString());
        // Only the slot equal to Difficulty.setting can change. For example, setting 2 on an
        // unearned entry sets got[2], shows trophy[2] and reports "BigBrother2".
        for (int i = 0; i < 3; i++)
        {
            if (!a.got[i] && Difficulty.setting == i)
            {
                a.got[i] = true;
                a.trophy[i].enabled = true;

                achievementID = a.name.Replace("\'", string.Empty);
                achievementID = achievementID.Replace(" ", string.Empty) + i;


                print("achievementID: " + achievementID);
                // The local flag and trophy are set before the service replies, so they show at
                // once.
                instance.Achievement(achievementID);
            }
        }
    }
}
