// Stand-in for the publisher's lygame SDK (ads, analytics, leaderboard, promotion, store review).
// There is no server: the signature check always refuses; ads show at once and reward unless a test
// sets no fill; the leaderboard is an in-memory board that stores what is submitted and ranks it.
// SdkHost is the host side: what the game asked of the SDK, and the switches a test may set.
using System;
using System.Collections.Generic;
using System.Linq;

namespace lygame
{
    public delegate void OpenAdResultCallback(bool isSuccess);

    public delegate void OnAdCloseCallback(bool isReward);

    public interface IPromoteAppData
    {
        bool open();
        string getIconPath();
    }

    public class GameUserInfo
    {
        public string user_name = "";
        public int sex;
        public string head_id = "0";
        public string score = "0";
        public string score_week = "0";
    }

    public class GameRankUserInfo
    {
        public string user_name;
        public string score;
        public int rank_id;
    }

    public static class SdkHost
    {
        public static readonly List<string> Toasts = new List<string>();
        public static readonly List<string> Events = new List<string>();
        public static readonly List<string> Ads = new List<string>();
        public static bool Initialised, AdFill = true, PromoData = true, PromoOpens = true;
        /// <summary>What the leaderboard answers: 0 success, -1 a network error.</summary>
        public static int RankCode;
        public static Action AwakenListener;
        internal static GameUserInfo self = new GameUserInfo();
        internal static bool named, ranked;
        internal static readonly List<GameRankUserInfo> others = new List<GameRankUserInfo>();

        /// <summary>Another player's score on the board.</summary>
        public static void AddRankEntry(string userName, int score)
        {
            others.Add(new GameRankUserInfo { user_name = userName, score = score + "" });
        }

        public static void Reset()
        {
            Toasts.Clear();
            Events.Clear();
            Ads.Clear();
            others.Clear();
            Initialised = named = ranked = false;
            AdFill = PromoData = PromoOpens = true;
            RankCode = 0;
            AwakenListener = null;
            self = new GameUserInfo();
        }
    }

    public static class LyGames
    {
        static readonly string[] badWords = { "fuck", "shit", "傻逼" };

        /// <summary>Like a licence check: the stand-in always refuses.</summary>
        public static bool checkSignature()
        {
            return false;
        }

        public static void showToast(string message)
        {
            Console.WriteLine("[toast] " + message);
            SdkHost.Toasts.Add(message);
        }

        public static bool isBadWord(string text)
        {
            return badWords.Any(w => text.IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        public static bool isComment()
        {
            return true;
        }

        /// <summary>Opens the store review; the stand-in reports it done at once.</summary>
        public static void openComment(Action onDone)
        {
            SdkHost.Events.Add("openComment");
            onDone();
        }

        /// <summary>The exit dialog; the stand-in's player confirms.</summary>
        public static void openExitGame(Action<bool> onResult)
        {
            SdkHost.Events.Add("openExitGame");
            onResult(true);
        }

        public static void setOnAwakenListener(Action listener)
        {
            SdkHost.AwakenListener = listener;
        }

        /// <summary>Promotion data for slots "1" and "2" while the SDK has some.</summary>
        public static IPromoteAppData fetchPromotAppData(string slot)
        {
            return SdkHost.PromoData && (slot == "1" || slot == "2") ? new PromoteAppData(slot) : null;
        }

        class PromoteAppData : IPromoteAppData
        {
            readonly string slot;

            public PromoteAppData(string slot)
            {
                this.slot = slot;
            }

            public bool open()
            {
                SdkHost.Events.Add("open promoted app " + slot);
                return SdkHost.PromoOpens;
            }

            public string getIconPath()
            {
                return "promote/icon_" + slot + ".png";
            }
        }
    }

    public static class SdkLoader
    {
        public static void init()
        {
            SdkHost.Initialised = true;
        }
    }

    /// <summary>Each event is logged and written to SdkHost.Events, as "name key=value,...".</summary>
    public static class LyAnalytics
    {
        public static void eventNum(string name, Dictionary<string, string> map = null)
        {
            string line = map == null ? name : name + " " + string.Join(",", map.Select(p => p.Key + "=" + p.Value));
            Console.WriteLine("[analytics] " + line);
            SdkHost.Events.Add(line);
        }

        public static void startLevel(string level)
        {
            eventNum("startLevel " + level);
        }

        public static void finishLevel(string level, string info)
        {
            eventNum("finishLevel " + level);
        }

        public static void failLevel(string level, string info)
        {
            eventNum("failLevel " + level);
        }
    }

    public static class LyAds
    {
        /// <summary>The ad shows at once and, when closed, rewards; with no fill it fails.</summary>
        public static void openAd(string name, OpenAdResultCallback onResult, OnAdCloseCallback onClose = null)
        {
            SdkHost.Ads.Add(name);
            onResult?.Invoke(SdkHost.AdFill);
            if (SdkHost.AdFill)
            {
                onClose?.Invoke(true);
            }
        }

        public static bool isAdReady(string name)
        {
            return SdkHost.AdFill;
        }
    }

    /// <summary>An in-memory board of this player and any others a test adds, ranked by score.</summary>
    public static class LyGameRank
    {
        public delegate void SubmitUserInfoCallback(int retCode);

        /// <summary>Sets the player's info unless the player has set one.</summary>
        public static void setDefaultUserInfo(string mode_id, GameUserInfo info)
        {
            if (!SdkHost.named)
            {
                SdkHost.self = info;
            }
        }

        public static void updateRankInfo(string mode_id, string range, Action<int> onResult)
        {
            SdkHost.Events.Add("updateRankInfo");
            onResult(SdkHost.RankCode);
        }

        public static void submitUserInfo(string mode_id, GameUserInfo info, SubmitUserInfoCallback onResult)
        {
            if (SdkHost.RankCode == 0)
            {
                SdkHost.self = info;
                SdkHost.named = true;
            }
            onResult(SdkHost.RankCode);
        }

        public static void submitRankScore(string mode_id, string score, Action<int> onResult)
        {
            if (SdkHost.RankCode == 0)
            {
                SdkHost.self.score = SdkHost.self.score_week = score;
                SdkHost.ranked = true;
            }
            onResult(SdkHost.RankCode);
        }

        public static GameUserInfo getSelfInfo(string mode_id)
        {
            return SdkHost.self;
        }

        /// <summary>The player's place on the board from 1, or 0 before a score is submitted.</summary>
        public static int getSelfRankId(string mode_id, string range)
        {
            return SdkHost.ranked ? 1 + SdkHost.others.Count(o => int.Parse(o.score) > int.Parse(SdkHost.self.score)) : 0;
        }

        public static string getSelfRankScore(string mode_id, string range)
        {
            return SdkHost.self.score;
        }

        public static List<GameRankUserInfo> getWeekRankList(string mode_id)
        {
            List<GameRankUserInfo> board = new List<GameRankUserInfo>();
            if (SdkHost.ranked)
            {
                board.Add(new GameRankUserInfo { user_name = SdkHost.self.user_name, score = SdkHost.self.score_week });
            }
            board = board.Concat(SdkHost.others).OrderByDescending(r => int.Parse(r.score)).ToList();
            for (int i = 0; i < board.Count; i++)
            {
                board[i].rank_id = i + 1;
            }
            return board;
        }
    }
}
