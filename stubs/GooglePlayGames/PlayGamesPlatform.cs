// Stand-in for Google Play Games services: the service is not rebuilt. Sign-in succeeds only when
// the host has set a player name (players are known by their names, which serve as their ids).
// Scores are kept in memory for the run, per leaderboard id, each player's best. Every answer
// comes on a later frame, never inside the call, as the real service answers.
using System;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static PlayGamesPlatform Instance = new PlayGamesPlatform();

        //The player who signs in; none means sign-in fails
        public string playerName;
        public Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();
        internal bool signedIn;
        private static Answers answers;

        public static void Activate()
        {
            Social.Active = Instance;
        }

        public ILocalUser localUser
        {
            get { return this; }
        }

        public void Authenticate(Action<bool> callback)
        {
            Answer(delegate
            {
                signedIn = playerName != null;
                callback(signedIn);
            });
        }

        public PlayGamesLeaderboard CreateLeaderboard()
        {
            return new PlayGamesLeaderboard(this);
        }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            Answer(delegate
            {
                callback(Array.ConvertAll(userIDs, id => (IUserProfile)new PlayGamesUserProfile(id)));
            });
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Answer(delegate
            {
                if (signedIn)
                {
                    Board(board)[playerName] = Math.Max(Best(board), score);
                }
                callback(signedIn);
            });
        }

        /// <summary>
        /// Logs each board with its scores best first, where the real platform opens its
        /// leaderboard screen.
        /// </summary>
        public void ShowLeaderboardUI()
        {
            foreach (KeyValuePair<string, Dictionary<string, long>> board in boards)
            {
                Debug.Log("Leaderboard " + board.Key + ":");
                foreach (IScore score in Sorted(board.Value))
                {
                    Debug.Log("  " + score.userID + " " + score.value);
                }
            }
        }

        /// <summary>
        /// Always logs that none are unlocked, where the real platform opens its achievements
        /// screen.
        /// </summary>
        public void ShowAchievementsUI()
        {
            Debug.Log("Achievements: none unlocked");
        }

        //The board with that id; a player stands on it once a score is reported
        internal Dictionary<string, long> Board(string id)
        {
            if (!boards.ContainsKey(id))
            {
                boards[id] = new Dictionary<string, long>();
            }
            return boards[id];
        }

        //The player's best on that board, 0 until a score is reported
        internal long Best(string id)
        {
            long best;
            Board(id).TryGetValue(playerName, out best);
            return best;
        }

        internal static IScore[] Sorted(Dictionary<string, long> board)
        {
            List<IScore> scores = new List<IScore>();
            foreach (KeyValuePair<string, long> score in board)
            {
                scores.Add(new PlayGamesScore(score.Key, score.Value));
            }
            scores.Sort((a, b) => b.value.CompareTo(a.value));
            return scores.ToArray();
        }

        internal static void Answer(Action answer)
        {
            if (!answers)
            {
                answers = new GameObject("Play Games").AddComponent<Answers>();
            }
            answers.StartCoroutine(Answers.Later(answer));
        }

        private class Answers : MonoBehaviour
        {
            public static IEnumerator Later(Action answer)
            {
                yield return null;
                answer();
            }
        }
    }

    public class PlayGamesLeaderboard
    {
        public string id;
        public TimeScope timeScope;
        public IScore[] scores = new IScore[0];
        public IScore localUserScore;
        private PlayGamesPlatform platform;

        public PlayGamesLeaderboard(PlayGamesPlatform platform)
        {
            this.platform = platform;
        }

        //Answers ok with the scores best first, when the player is signed in
        public void LoadScores(Action<bool> callback)
        {
            PlayGamesPlatform.Answer(delegate
            {
                if (platform.signedIn)
                {
                    scores = PlayGamesPlatform.Sorted(platform.Board(id));
                    localUserScore = new PlayGamesScore(platform.playerName, platform.Best(id));
                }
                callback(platform.signedIn);
            });
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesScore : IScore
    {
        public long value { get; private set; }
        public string userID { get; private set; }

        public PlayGamesScore(string userID, long value)
        {
            this.userID = userID;
            this.value = value;
        }
    }

    public class PlayGamesUserProfile : IUserProfile
    {
        public string userName { get; private set; }

        public PlayGamesUserProfile(string userName)
        {
            this.userName = userName;
        }
    }
}
