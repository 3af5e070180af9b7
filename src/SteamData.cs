/*
 * Builds two Steam leaderboard wrappers, with "Gold Rank" at index 0 and "Campaign Rank" at index
 * 1.
 */
using UnityEngine;
public class SteamData : Singleton<SteamData>
{
    string[] leaderBoardNames = new string[] { "Gold Rank", "Campaign Rank" };
    internal SteamLeaderBoard[] steamLeaderBoards;
    public void SetSteamLeaderBoard()
    {
        // Calling this again replaces both wrappers.
        steamLeaderBoards = new SteamLeaderBoard[2];
        for (int j = 0; j < 2; j++)
        {
            steamLeaderBoards[j] = new SteamLeaderBoard();
            steamLeaderBoards[j].InitSteamLeaderBoard(leaderBoardNames[j]);
        }
    }
}
