/*
 * Signs in to Google Play Games on Awake, loads the all-time leaderboard into static fields that
 * UIHandler reads, and then resumes the menu flow. GetLeaderboardData takes the name of a
 * coroutine on this component and starts it when loading ends: FirstLoad after sign-in, and
 * Refresh after UIHandler reports a score. A failed sign-in skips the leaderboard and goes to
 * WaitAndStart. Both paths show a status in loadingText for one second and then call
 * UIHandler.PostAuthenticateStart.
 */
using GooglePlayGames;
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using GooglePlayGames.BasicApi;

public class GooglePlayIntegration : MonoBehaviour
{
    public Text startScreenGlobal;
    public Text endScreenBlobal;
    public Text loadingText;
    public Text startScreenBestName;
    public GameObject ldbrdBtn;

    public UIHandler uiHandler;

    /// <summary>
    /// UIHandler shows online scores only when both flags are true: authenticated records the
    /// sign-in result, and connected records the last leaderboard load.
    /// </summary>
    public static bool authenticated = false;
    public static bool connected = false;

    public static long bestScore = 0;
    public static long globalBestScore = 0;

    public static string bestName;

    public static GooglePlayIntegration Instance;

    //Make instance, initialize Google services and log in
    void Awake()
    {
        Instance = this;
        PlayGamesPlatform.Activate();
       
        //Try to log in, onAuthentication success will call FirstLoad()
        Social.localUser.Authenticate(success =>
        {
            if (success)
                GetLeaderboardData("FirstLoad"); //Will collect required data for leaderboard
            else
            {
                loadingText.text = "Failed to connect to Google Play Services.";
                StartCoroutine("WaitAndStart");
            }

            authenticated = success;
        });
    }

    IEnumerator WaitAndStart()
    {
        yield return new WaitForSeconds(1f);
        loadingText.enabled = false;
        uiHandler.PostAuthenticateStart();
    }

    IEnumerator FirstLoad()
    {
        if (connected)
        {
            loadingText.text = "Connected";
        }
        else
        {
            loadingText.text = "Failed to connect to Google Play Services.";
        }
        yield return new WaitForSeconds(1f);
        loadingText.enabled = false;
        uiHandler.PostAuthenticateStart();
    }
    IEnumerator Refresh()
    {
        // Switches the start screen between the offline text with a smaller font and the online
        // layout with the leaderboard button.
        if (!connected)
        {
            startScreenGlobal.text = "Offline Mode ";
            startScreenGlobal.fontSize = 35;
            startScreenBestName.text = string.Empty;
            ldbrdBtn.SetActive(false);
        }
        else
        {
            ldbrdBtn.SetActive(true);
            startScreenGlobal.fontSize = 53;
        }
        yield return new WaitForSeconds(1f);

    }

    //Collects leaderboard data, calls callback when done
    public void GetLeaderboardData(string callback)
    {
        
        // callback must name an IEnumerator method of this class, because it is passed to
        // StartCoroutine by name.
        var lb = PlayGamesPlatform.Instance.CreateLeaderboard();
        lb.id = "YOUR_LEADERBOARD_ID";
        lb.timeScope = TimeScope.AllTime;

        lb.LoadScores(ok =>
        {
            if (ok){
                //Global best
                IScore[] scores = lb.scores;
                // Entry 0 is taken as the global best, and an empty board gives 0.
                globalBestScore = scores.Length > 0 ? scores[0].value : 0;

                //Local score
                bestScore = lb.localUserScore.value;

                // A higher local PlayerPrefs best wins: with 40 on the leaderboard and 55 stored
                // locally, 55 is reported and shown.
                if (bestScore < PlayerPrefs.GetInt("Highscore", 0))
                {
                    SendNewScore(PlayerPrefs.GetInt("Highscore", 0));
                    bestScore = PlayerPrefs.GetInt("Highscore", 0);
                }

                //First place Name
                if (scores.Length == 0)
                {
                    //No one on the board yet
                    connected = ok;
                    // connected is set just before this call because the started coroutine runs up
                    // to its first yield at once and reads it.
                    StartCoroutine(callback);
                    return;
                }
                // The first-place name needs a second lookup, and the callback starts only after
                // that profile has loaded.
                Social.LoadUsers(new string[] { scores[0].userID }, profiles => {
                    bestName = profiles[0].userName;
                    StartCoroutine(callback);
                });
                
            }
            else
            {
                //Failed, abort
                StartCoroutine(callback);
            }
            connected = ok;
        });
    }
    

    //Issues leaderboard score update
    public static bool SendNewScore(long score)
    {
        bool success = false;
        Social.ReportScore(score, /*leaderboardID*/"YOUR_LEADERBOARD_ID", (s) =>{ success = s; });

        return success;
    }

    public static void ShowLeaderboards()
    {
        Social.ShowLeaderboardUI();
    }

    public static void ShowAchievements()
    {
        Social.ShowAchievementsUI();
    }
}
