using UnityEngine;
using Steamworks;

/// <summary>
/// One Steam leaderboard, made by SteamData. The board handle arrives through a call result on a later
/// SteamAPI.RunCallbacks, so scores sent before then are not uploaded.
/// </summary>
public class SteamLeaderBoard
{
    string leaderBoardName;
    SteamLeaderboard_t steamLeaderboard;
    bool initialized;

    CallResult<LeaderboardFindResult_t> findResult = new CallResult<LeaderboardFindResult_t>();
    CallResult<LeaderboardScoreUploaded_t> uploadResult = new CallResult<LeaderboardScoreUploaded_t>();

    public void InitSteamLeaderBoard(string name)
    {
        leaderBoardName = name;
        initialized = false;
        if (!SteamManager.Initialized)
        {
            return;
        }
        SteamAPICall_t handle = SteamUserStats.FindOrCreateLeaderboard(name, ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric);
        findResult.Set(handle, OnLeaderboardFindResult);
    }

    public void UpdateScore(int score)
    {
        if (!initialized)
        {
            Debug.Log(leaderBoardName + " Not Loaded");
            return;
        }
        // KeepBest: Steam keeps the higher of the stored and the new score.
        SteamAPICall_t handle = SteamUserStats.UploadLeaderboardScore(steamLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, score, null, 0);
        uploadResult.Set(handle, OnLeaderboardUploadResult);
    }

    void OnLeaderboardFindResult(LeaderboardFindResult_t result, bool failure)
    {
        if (failure || result.m_bLeaderboardFound == 0)
        {
            Debug.Log(leaderBoardName + " Not Found");
            return;
        }
        steamLeaderboard = result.m_hSteamLeaderboard;
        initialized = true;
    }

    void OnLeaderboardUploadResult(LeaderboardScoreUploaded_t result, bool failure)
    {
        Debug.Log(leaderBoardName + " Score " + result.m_nScore + (result.m_bSuccess != 0 && !failure ? " Upload Success" : " Upload Fail"));
    }
}
