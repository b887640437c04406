/*
 * Supplies the GameSparks core with a timer, an HMAC helper and a web socket, each by creating a
 * new object or delegating to a shared utility.
 */
using System;
using GameSparks.Core;

namespace GameSparks.Platforms
{
    public class DefaultPlatform : PlatformBase
    {
        public override IGameSparksTimer GetTimer()
        {
            return new GameSparksTimer();
        }

        public override string MakeHmac(string stringToHmac, string secret)
        {
            return GameSparksUtil.MakeHmac(stringToHmac, secret);
        }

        public override IGameSparksWebSocket GetSocket (string url, Action<string> messageReceived, Action closed, Action opened, Action<string> error)
        {
			// Initialize receives all four callbacks before the socket is handed back to the
			// caller.
			var webSocket = new GameSparksWebSocket ();
			webSocket.Initialize(url, messageReceived, closed, opened, error);
			return webSocket;
		}
    }
}
