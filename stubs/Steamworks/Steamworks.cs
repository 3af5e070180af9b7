// Stand-in for the Steamworks.NET API, written from what src/ calls (and what SteamManager and SteamLeaderBoard
// call). It acts as a Steam client running on this machine: achievements and leaderboard scores are kept in
// memory for the session that SteamAPI.Init starts; nothing goes over the network. As in Steamworks.NET, calls
// made while the API is not initialized throw InvalidOperationException("Steamworks is not initialized.").
// Call results (CallResult<T>) are delivered by SteamAPI.RunCallbacks, as Steam does.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamAPI
    {
        internal static bool initialized;
        internal static ulong nextCall;
        internal static readonly Dictionary<ulong, object> finishedCalls = new Dictionary<ulong, object>();
        internal static readonly Dictionary<ulong, Action<object>> waitingCalls = new Dictionary<ulong, Action<object>>();

        // A new session starts with no achievements and no leaderboards.
        public static bool Init()
        {
            if (initialized) return true;
            SteamUserStats.achievements.Clear();
            SteamUserStats.boards.Clear();
            finishedCalls.Clear();
            waitingCalls.Clear();
            initialized = true;
            return true;
        }

        public static void Shutdown() { initialized = false; }

        // Hands every finished call to the CallResult waiting for it, in the order the calls were made.
        public static void RunCallbacks()
        {
            TestIfAvailable();
            List<ulong> calls = new List<ulong>(waitingCalls.Keys);
            calls.Sort();
            foreach (ulong call in calls)
            {
                object result;
                Action<object> deliver;
                if (!finishedCalls.TryGetValue(call, out result) || !waitingCalls.TryGetValue(call, out deliver)) continue;
                finishedCalls.Remove(call);
                waitingCalls.Remove(call);
                deliver(result);
            }
        }

        internal static void TestIfAvailable()
        {
            if (!initialized) throw new InvalidOperationException("Steamworks is not initialized.");
        }

        internal static SteamAPICall_t Finish(object result)
        {
            SteamAPICall_t call = new SteamAPICall_t(++nextCall);
            finishedCalls[call.m_SteamAPICall] = result;
            return call;
        }
    }

    public static class SteamUtils
    {
        // 480 is Valve's public test app id; the stand-in client runs every game under it.
        public static AppId_t GetAppID()
        {
            SteamAPI.TestIfAvailable();
            return new AppId_t(480);
        }
    }

    public static class SteamUserStats
    {
        internal class Board
        {
            public string name;
            public ELeaderboardSortMethod sortMethod;
            public bool hasScore;
            public int score;
        }

        internal static readonly Dictionary<string, bool> achievements = new Dictionary<string, bool>();
        internal static readonly List<Board> boards = new List<Board>();

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            SteamAPI.TestIfAvailable();
            achievements.TryGetValue(pchName, out pbAchieved);
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            SteamAPI.TestIfAvailable();
            achievements[pchName] = true;
            return true;
        }

        public static bool StoreStats()
        {
            SteamAPI.TestIfAvailable();
            return true;
        }

        static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
        {
            SteamAPI.TestIfAvailable();
            int index = boards.FindIndex(b => b.name == pchLeaderboardName);
            return SteamAPI.Finish(new LeaderboardFindResult_t
            {
                m_hSteamLeaderboard = new SteamLeaderboard_t(index < 0 ? 0UL : (ulong)index + 1),
                m_bLeaderboardFound = (byte)(index < 0 ? 0 : 1)
            });
        }

        public static SteamAPICall_t FindOrCreateLeaderboard(string pchLeaderboardName, ELeaderboardSortMethod eLeaderboardSortMethod, ELeaderboardDisplayType eLeaderboardDisplayType)
        {
            SteamAPI.TestIfAvailable();
            if (!boards.Exists(b => b.name == pchLeaderboardName))
                boards.Add(new Board { name = pchLeaderboardName, sortMethod = eLeaderboardSortMethod });
            return FindLeaderboard(pchLeaderboardName);
        }

        // KeepBest keeps the old score unless the new one is better by the board's sort method; ForceUpdate always
        // replaces it. This machine's user is the board's only entry, so the rank is 1.
        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
        {
            SteamAPI.TestIfAvailable();
            Board board = GetBoard(hSteamLeaderboard);
            if (board == null)
                return SteamAPI.Finish(new LeaderboardScoreUploaded_t { m_hSteamLeaderboard = hSteamLeaderboard, m_nScore = nScore });
            bool had = board.hasScore;
            bool better = board.sortMethod == ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending ? nScore < board.score : nScore > board.score;
            bool changed = !had || (eLeaderboardUploadScoreMethod == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate ? nScore != board.score : better);
            if (changed)
            {
                board.score = nScore;
                board.hasScore = true;
            }
            return SteamAPI.Finish(new LeaderboardScoreUploaded_t
            {
                m_bSuccess = 1,
                m_hSteamLeaderboard = hSteamLeaderboard,
                m_nScore = nScore,
                m_bScoreChanged = (byte)(changed ? 1 : 0),
                m_nGlobalRankNew = 1,
                m_nGlobalRankPrevious = had ? 1 : 0
            });
        }

        static Board GetBoard(SteamLeaderboard_t handle)
        {
            ulong i = handle.m_SteamLeaderboard;
            return i >= 1 && i <= (ulong)boards.Count ? boards[(int)i - 1] : null;
        }
    }

    public sealed class CallResult<T>
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);

        APIDispatchDelegate m_Func;
        ulong m_hAPICall;

        public CallResult(APIDispatchDelegate func = null) { m_Func = func; }

        public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
        {
            if (func != null) m_Func = func;
            Cancel();
            m_hAPICall = hAPICall.m_SteamAPICall;
            if (m_hAPICall == 0) return;
            SteamAPI.waitingCalls[m_hAPICall] = result =>
            {
                m_hAPICall = 0;
                if (m_Func != null) m_Func((T)result, false);
            };
        }

        // A CallResult waits for one call at a time: setting a new call drops the old one's result.
        public void Cancel()
        {
            if (m_hAPICall != 0) SteamAPI.waitingCalls.Remove(m_hAPICall);
            m_hAPICall = 0;
        }
    }

    public struct AppId_t
    {
        public uint m_AppId;
        public AppId_t(uint value) { m_AppId = value; }
        public override string ToString() { return m_AppId.ToString(); }
    }

    // A game id made from an app id, as Steam builds it (the app id in the low 24 bits, type "app").
    public struct CGameID
    {
        public ulong m_GameID;
        public CGameID(AppId_t nAppID) { m_GameID = nAppID.m_AppId & 0xFFFFFFUL; }
        public override string ToString() { return m_GameID.ToString(); }
    }

    public struct SteamAPICall_t
    {
        public ulong m_SteamAPICall;
        public SteamAPICall_t(ulong value) { m_SteamAPICall = value; }
        public override string ToString() { return m_SteamAPICall.ToString(); }
    }

    public struct SteamLeaderboard_t
    {
        public ulong m_SteamLeaderboard;
        public SteamLeaderboard_t(ulong value) { m_SteamLeaderboard = value; }
        public override string ToString() { return m_SteamLeaderboard.ToString(); }
    }

    public struct LeaderboardFindResult_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public byte m_bLeaderboardFound;
    }

    public struct LeaderboardScoreUploaded_t
    {
        public byte m_bSuccess;
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public int m_nScore;
        public byte m_bScoreChanged;
        public int m_nGlobalRankNew;
        public int m_nGlobalRankPrevious;
    }

    public enum ELeaderboardSortMethod
    {
        k_ELeaderboardSortMethodNone = 0,
        k_ELeaderboardSortMethodAscending = 1,
        k_ELeaderboardSortMethodDescending = 2
    }

    public enum ELeaderboardDisplayType
    {
        k_ELeaderboardDisplayTypeNone = 0,
        k_ELeaderboardDisplayTypeNumeric = 1,
        k_ELeaderboardDisplayTypeTimeSeconds = 2,
        k_ELeaderboardDisplayTypeTimeMilliSeconds = 3
    }

    public enum ELeaderboardUploadScoreMethod
    {
        k_ELeaderboardUploadScoreMethodNone = 0,
        k_ELeaderboardUploadScoreMethodKeepBest = 1,
        k_ELeaderboardUploadScoreMethodForceUpdate = 2
    }
}
