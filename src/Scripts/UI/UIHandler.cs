/*
 * Switches between the start screen, the in-game score and the lose screen. Best-score texts come
 * from GooglePlayIntegration's static fields when both authenticated and connected are true, and
 * otherwise from the local PlayerPrefs "Highscore". GameManagerV2 calls UpdateScore after each
 * connect and ShowUI on a loss, and StartOnClick begins a run. ShowUI saves and reports the score
 * at once, but the lose screen appears only after the delay and only if the game is still Lost.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIHandler : MonoBehaviour
{
    public Text scoreTxt;
    public GameObject blackBackdrop;
    public GameObject loseScreen;
    public GameObject startScreen;
    public GameObject leaderboardBtn;

    public GameManagerV2 manager;
    public AudioHandler audioHandler;

    public void PostAuthenticateStart()
    {
        AdManager.Instance.HideBanner();
        blackBackdrop.SetActive(true);
        startScreen.SetActive(true);
        loseScreen.SetActive(false);
        scoreTxt.gameObject.SetActive(false);

        // Without both flags, the screen shows the offline text in a smaller font and the local
        // highscore.
        if (GooglePlayIntegration.connected && GooglePlayIntegration.authenticated)
        {
            startScreen.transform.FindChild("YourBestStart").GetComponent<Text>().text = "Your best : " + GooglePlayIntegration.bestScore;
            startScreen.transform.FindChild("GlobalBestStart").GetComponent<Text>().text = "Global best : " + GooglePlayIntegration.globalBestScore;
            startScreen.transform.FindChild("GlobalBestName").GetComponent<Text>().text = GooglePlayIntegration.bestName;
            leaderboardBtn.SetActive(true);
        }
        else
        {
            startScreen.transform.FindChild("YourBestStart").GetComponent<Text>().text = "Your best : " + PlayerPrefs.GetInt("Highscore", 0);
            startScreen.transform.FindChild("GlobalBestStart").GetComponent<Text>().text = "Offline Mode ";
            startScreen.transform.FindChild("GlobalBestStart").GetComponent<Text>().fontSize = 35;
            startScreen.transform.FindChild("GlobalBestName").GetComponent<Text>().text = string.Empty;
            leaderboardBtn.SetActive(false);
        }
    }

    protected void Update()
    {
    }

    public void MenuSoundPlay()
    {
        audioHandler.PlayMenuClick();
    }

    public void StartOnClick()
    {
        // Cancels a pending C_ShowUI so a lose screen from the last run cannot appear over the new
        // one.
        StopAllCoroutines();
        manager.StartGame();
        blackBackdrop.SetActive(false);
        startScreen.SetActive(false);
        loseScreen.SetActive(false);
        scoreTxt.gameObject.SetActive(true);

        scoreTxt.text = "0";

        Background.instance.ResetColor();
    }

    public void UpdateScore()
    {
        scoreTxt.text = manager.Score.ToString();
    }

    public void ShowUI()
    {
        ShowUI(0f);
    }

    public void ShowUI(float delay)
    {
        // Score is a long but PlayerPrefs stores an int, hence the cast when saving.
        if(PlayerPrefs.GetInt("Highscore", 0) < manager.Score)
        {
            PlayerPrefs.SetInt("Highscore", (int)manager.Score);
        }

        if (GooglePlayIntegration.authenticated && GooglePlayIntegration.connected)
        {
            GooglePlayIntegration.SendNewScore(manager.Score);
            // Reloads leaderboard data and then runs GooglePlayIntegration's Refresh coroutine to
            // update the start screen.
            GooglePlayIntegration.Instance.GetLeaderboardData("Refresh");
        }
        StartCoroutine(C_ShowUI(delay));
    }

    public IEnumerator C_ShowUI(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Checked again after the wait because the state can leave Lost during the delay.
        if (manager.CurrentGameState == GameState.Lost)
        {
            if (!blackBackdrop.activeSelf)
            {
                blackBackdrop.SetActive(true);
            }

            // The activeSelf check means the lose screen is filled and the banner shown only once
            // per loss.
            if (!loseScreen.activeSelf)
            {
                scoreTxt.gameObject.SetActive(false);
                loseScreen.SetActive(true);

                // Copies the displayed score text, which UpdateScore last set from manager.Score.
                loseScreen.transform.FindChild("Score").GetComponent<Text>().text = scoreTxt.text;

                if (GooglePlayIntegration.authenticated && GooglePlayIntegration.connected)
                {
                    loseScreen.transform.FindChild("Global Best").GetComponent<Text>().text = "Global best : "+ GooglePlayIntegration.globalBestScore;
                    loseScreen.transform.FindChild("Best Score").GetComponent<Text>().text = "Your Best : " + GooglePlayIntegration.bestScore;
                }
                else
                {
                    loseScreen.transform.FindChild("Best Score").GetComponent<Text>().text = "Your Best : " + PlayerPrefs.GetInt("Highscore").ToString();
                    loseScreen.transform.FindChild("Global Best").GetComponent<Text>().text = "Offline Mode";
                    loseScreen.transform.FindChild("Global Best").GetComponent<Text>().fontSize = 35;
                }

                AdManager.Instance.ShowBanner();
            }
        }
    }

    public void ShowLeaderboards()
    {
        GooglePlayIntegration.ShowLeaderboards();
    }

    public void ShowAchievements()
    {
        GooglePlayIntegration.ShowAchievements();
    }
}
