/*
 * Plays the game end to end through Launch.Game and its text commands, checking the screen text
 * each command returns and the sounds and service calls written to Launch.log. Time passes only
 * through "wait" commands, so each check of a Play Games answer or an animation first waits long
 * enough for it. The tests preload and read boards under the board id, so it must match the id the
 * game reports to.
 */
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class PlayTests
{
    private const string board = "YOUR_LEADERBOARD_ID";

    //Waits a frame at a time until the incoming tile lines up beside the top tile, then taps; gives back that place
    private static Vector2 TapInLine(Program game)
    {
        Vector2[] sides = new Vector2[] { new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(0f, -1f) };
        // At 0.016 s a frame, 200 frames give the tile about 3.2 s to line up before the test
        // fails.
        for (int frame = 0; frame < 200; frame++)
        {
            foreach (Vector2 side in sides)
            {
                Vector2 offset = game.Incoming().isometricTransform - game.manager.LatestTile.isometricTransform - side;
                if (Mathf.Abs(offset.x) + Mathf.Abs(offset.y) < 0.1f)
                {
                    // The place is read before the tap, because after the tap LatestTile is the
                    // new tile and adding the side again would land one step further.
                    Vector2 place = game.manager.LatestTile.isometricTransform + side;
                    game.Command("tap");
                    return place;
                }
            }
            game.Command("wait 0.016");
        }
        throw new System.Exception("The incoming tile never lined up");
    }

    [Fact]
    public void LaunchOffline()
    {
        // With no player name sign-in fails, so the start screen shows the saved best of 7 without
        // the Leaderboard button.
        Program game = Launch.Game(null, 7);

        // Sign-in answers on a later frame, so 0.1 s is enough to see its result, and one more
        // second clears the loading screen.
        Assert.Contains("Loading: Failed to connect to Google Play Services.", game.Command("wait 0.1"));
        string screen = game.Command("wait 1");
        Assert.DoesNotContain("Loading", screen);
        Assert.Contains("YourBestStart: Your best : 7", screen);
        Assert.Contains("GlobalBestStart: Offline Mode ", screen);
        Assert.Contains("[Play] [Achievements]", screen);
    }

    [Theory]
    [InlineData("Bob", 50)]
    [InlineData(null, 0)]
    public void LaunchSignedIn(string first, long firstScore)
    {
        // Ann signs in with a saved best of 30; the board holds Bob's 50 or starts empty, and the
        // expected global best is that first entry, or 0 with no name.
        Program game = Launch.Game("Ann", 30);
        if (first != null)
        {
            PlayGamesPlatform.Instance.boards[board] = new Dictionary<string, long> { { first, firstScore } };
        }

        Assert.Contains("Loading: Connected", game.Command("wait 0.1"));
        string screen = game.Command("wait 1");
        Assert.Contains("YourBestStart: Your best : 30", screen);
        Assert.Contains("GlobalBestStart: Global best : " + firstScore, screen);
        Assert.Contains("GlobalBestName: " + first, screen);
        Assert.Contains("[Play] [Leaderboard] [Achievements]", screen);
        // The saved best is reported at launch, so Ann's 30 is on the board.
        Assert.Equal(30, PlayGamesPlatform.Instance.boards[board]["Ann"]);
    }

    [Theory]
    [InlineData(0f, 1)]
    [InlineData(1f, 2)]
    public void ATapInLinePlacesTheTileAndScores(float modFrequency, int score)
    {
        Program game = Launch.Game(null, 0);
        // 1.2 s gets past the loading screen; modFrequency is set before play, and the first
        // placed tile is expected to score 1 when it is 0 and 2 when it is 1.
        game.Command("wait 1.2");
        game.manager.modFrequency = modFrequency;

        string screen = game.Command("play");
        Assert.Contains("Score Text: 0", screen);
        // The first top tile starts at (-2, 0).
        Assert.Contains("top: (-2.00, 0.00)  incoming: ", screen);

        Vector2 place = TapInLine(game);
        // The tapped tile becomes LatestTile at the place lined up beside the old top.
        Assert.Equal(place, game.manager.LatestTile.isometricTransform);
        Assert.Contains("Score Text: " + score, game.Screen());
        Assert.Contains("Sound: Tile placed", Launch.log.ToString());
    }

    [Theory]
    [InlineData(null, "tap")]
    [InlineData("Ann", "wait 2")]
    public void AMissOrAnOvershootEndsTheGame(string player, string miss)
    {
        Program game = Launch.Game(player, 0);
        game.Command("wait 1.2");
        game.manager.modFrequency = 0f;
        game.Command("play");
        TapInLine(game);
        game.Command("wait 0.05");

        // Offline, a tap made without lining up ends the game; signed in, letting 2 s pass does;
        // either way Retry shows only after about 1.1 s.
        game.Command(miss);
        Assert.Equal(GameState.Lost, game.manager.CurrentGameState);
        Assert.DoesNotContain("[Retry]", game.Screen());
        string screen = game.Command("wait 1.1");
        Assert.Contains("Score: 1", screen);
        // The score of 1 becomes the saved Highscore and the banner shows; when signed in, the
        // score also reaches the board.
        Assert.Contains("Best Score: Your Best : 1", screen);
        Assert.Contains("[Retry]", screen);
        Assert.Equal(1, PlayerPrefs.GetInt("Highscore"));
        Assert.True(AdManager.Instance.bannerShowing);
        if (player != null)
        {
            Assert.Contains("Global Best: Global best : 1", screen);
            Assert.Equal(1, PlayGamesPlatform.Instance.boards[board][player]);
        }

        // Three seconds later the top tile must lie more than 20 world units below its resting
        // height at level 0.
        game.Command("wait 3");
        MoveTile top = game.manager.LatestTile;
        Assert.True(top.transform.position.y < IsometricTile.IsoToWorldCoordinate(top.isometricTransform, 0f).y - 20f);
    }

    [Fact]
    public void RetryThenBackToTheStartScreenThenQuit()
    {
        Program game = Launch.Game(null, 0);
        game.Command("wait 1.2");
        game.Command("play");
        game.Command("tap");
        game.Command("wait 4");

        // Retry resets the score and puts the top tile back at (-2, 0) at its resting height,
        // although the loss left it fallen.
        string screen = game.Command("retry");
        Assert.Contains("Score Text: 0", screen);
        Assert.Contains("top: (-2.00, 0.00)  incoming: ", screen);
        MoveTile top = game.manager.LatestTile;
        Assert.Equal(IsometricTile.IsoToWorldCoordinate(top.isometricTransform, 0f).y, top.transform.position.y, 3);

        game.Command("tap");
        game.Command("wait 1.2");
        // The first esc leaves the game for the start screen with a menu click, and only a second
        // esc there requests quit.
        screen = game.Command("esc");
        Assert.Contains("Sound: Menu click", Launch.log.ToString());
        Assert.Contains("[Play]", screen);
        Assert.False(Application.quitRequested);
        game.Command("esc");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void LeaderboardAndAchievementsReachPlayGames()
    {
        Program game = Launch.Game(null, 0);
        game.Command("wait 1.2");
        // Offline the Leaderboard button is not on screen, so the command is refused.
        Assert.Contains("The Leaderboard button is not on screen.", game.Command("leaderboard"));

        // A second launch resets the platform, state and log; Ann's saved 4 is reported at launch,
        // so the printed board lists her with 4.
        game = Launch.Game("Ann", 4);
        game.Command("wait 1.2");
        game.Command("leaderboard");
        game.Command("achievements");
        Assert.Contains("Leaderboard " + board + ":\n  Ann 4", Launch.log.ToString());
        Assert.Contains("Achievements: none unlocked", Launch.log.ToString());
    }
}
