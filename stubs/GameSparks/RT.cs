// Replacement for the GameSparks SDK's real-time classes (GameSparks.RT), which no registry
// serves: the packet data and the session that connects to the real-time stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameSparks.RT
{
    public static class GameSparksRT
    {
        public enum DeliveryIntent
        {
            RELIABLE,
            UNRELIABLE,
            UNRELIABLE_SEQUENCED
        }
    }

    /// <summary>
    /// A packet's values by key.
    /// </summary>
    public class RTData : IDisposable
    {
        internal readonly Dictionary<uint, object> values = new Dictionary<uint, object>();

        public static RTData Get()
        {
            return new RTData();
        }

        public RTData SetInt(uint index, int value)
        {
            values[index] = value;
            return this;
        }

        public RTData SetString(uint index, string value)
        {
            values[index] = value;
            return this;
        }

        public int? GetInt(uint index)
        {
            return values.TryGetValue(index, out object value) ? value as int? : null;
        }

        public string GetString(uint index)
        {
            return values.TryGetValue(index, out object value) ? value as string : null;
        }

        public void Dispose()
        {
            values.Clear();
        }
    }

    public class RTPacket
    {
        public int OpCode;
        public int Sender;
        public RTData Data;
    }

    /// <summary>
    /// A real-time session: joins the match's room with its access token and exchanges packets
    /// with the other peers.
    /// </summary>
    public class GameSparksRTUnity : MonoBehaviour
    {
        string host;
        int port;
        string accessToken;
        Action<RTPacket> onPacketReceived;

        public int? PeerId { get; private set; }

        public void Configure(string host, int port, string accessToken, Action<RTPacket> onPacketReceived)
        {
            this.host = host;
            this.port = port;
            this.accessToken = accessToken;
            this.onPacketReceived = onPacketReceived;
        }

        public void Connect()
        {
            PeerId = GameSparks.Backend.RealTimeServer.Join(host, port, accessToken, onPacketReceived);
        }

        public void SendData(int opCode, GameSparksRT.DeliveryIntent intent, RTData data)
        {
            GameSparks.Backend.RealTimeServer.Send(host, port, PeerId.Value, opCode, data);
        }
    }
}
