using System.IO;
using GooglePlayGames;
using UnityEngine;
using Xunit;

//The engine stand-in and the game keep static state: the tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Launch
{
    public static StringWriter log;

    //Starts the game as play does, from an empty scene, with that player (none: offline) and a saved best score
    public static Program Game(string player, int savedBest)
    {
        // The whole run shares static state, so each launch resets everything an earlier test may
        // have left behind.
        Engine.Reset();
        MoveTile.TileCollection.Clear();
        GooglePlayIntegration.authenticated = false;
        GooglePlayIntegration.connected = false;
        Application.quitRequested = false;
        PlayGamesPlatform.Instance = new PlayGamesPlatform();
        PlayGamesPlatform.Instance.playerName = player;
        PlayerPrefs.SetInt("Highscore", savedBest);
        log = new StringWriter();
        // Console output is captured so tests can find the logged sounds and leaderboard lines.
        System.Console.SetOut(log);
        return new Program();
    }
}
