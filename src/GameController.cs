using GameSparks.RT;
using UnityEngine;

/// <summary>
/// Sends the match's packets through GameSparksManager's real-time session.
/// </summary>
public class GameController : MonoBehaviour
{
    static GameController instance;

    public static GameController Instance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    public void SendRTData(int opCode, GameSparksRT.DeliveryIntent intent, RTData data)
    {
        GameSparksManager.Instance().GetRTSession().SendData(opCode, intent, data);
    }
}
