using GameSparks.RT;
using UnityEngine;

/// <summary>
/// Keeps the real-time session of the match that matchmaking found.
/// </summary>
public class GameSparksManager : MonoBehaviour
{
    static GameSparksManager instance;
    private GameSparksRTUnity gameSparksRTUnity;

    public static GameSparksManager Instance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    public GameSparksRTUnity GetRTSession()
    {
        return gameSparksRTUnity;
    }

    /// <summary>
    /// Joins the match's real-time room with its host, port and access token.
    /// </summary>
    public void StartNewRTSession(RTSessionInfo _info)
    {
        Debug.Log("GSM| Creating New RT Session Instance...");
        if (gameSparksRTUnity == null)
        {
            gameSparksRTUnity = gameObject.AddComponent<GameSparksRTUnity>();
        }
        gameSparksRTUnity.Configure(_info.HostURL, _info.PortID, _info.AccessToken, (packet) =>
        {
            Debug.Log("GSM| Packet " + packet.OpCode + " from peer " + packet.Sender);
        });
        gameSparksRTUnity.Connect();
    }
}
