/*
 * Reports match results to GameSparks and reads the ranking back. winMatch and loseMatch send the
 * same SUBMIT_RATIO event, with WIN and LOSE set to the strings "1"/"0" or "0"/"1".
 * getLeaderboards requests RATIO_LEADERBOARD and logs each entry's rank, user name and RATIO
 * value. The three methods share no state, and each only logs the outcome of its request.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateLeaderboards : MonoBehaviour
{
    public void winMatch()
    {
        new GameSparks.Api.Requests.LogEventRequest().SetEventKey("SUBMIT_RATIO")
            .SetEventAttribute("WIN", "1")
            .SetEventAttribute("LOSE", "0")
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    Debug.Log("Score Posted Successfully...");
                }
                else
                {
                    Debug.Log("Error Posting Score...");
                }
            }
        );
    }

    public void loseMatch()
    {
        new GameSparks.Api.Requests.LogEventRequest().SetEventKey("SUBMIT_RATIO")
            .SetEventAttribute("WIN", "0")
            .SetEventAttribute("LOSE", "1")
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    Debug.Log("Score Posted Successfully...");
                }
                else
                {
                    Debug.Log("Error Posting Score...");
                }
            }
        );
    }

    public void getLeaderboards()
    {
        Debug.Log("Fetching Leaderboard Data...");

        // SetEntryCount(100) limits the reply to at most 100 leaderboard entries.
        new GameSparks.Api.Requests.LeaderboardDataRequest().SetLeaderboardShortCode("RATIO_LEADERBOARD").SetEntryCount(100).Send((response) =>
        {
            if (!response.HasErrors)
            {
                Debug.Log("Found Leaderboard Data...");
                foreach (GameSparks.Api.Responses.LeaderboardDataResponse._LeaderboardData entry in response.Data)
                {
                    int rank = (int)entry.Rank;
                    string userName = entry.UserName;
                    // RATIO is read from the entry's JSON data and is only turned into text for
                    // the log.
                    string ratio = entry.JSONData["RATIO"].ToString();

                    Debug.Log("Rank:" + rank + " Name:" + userName + " \n Ratio:" + ratio);
                }
            }
            else
            {
                Debug.Log("Error Retrieving Leaderboard Data...");
            }
        });
    }
}
