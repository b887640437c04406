// Replacement for the GameSparks SDK's Unity platform classes (GameSparks.Platforms) that
// DefaultPlatform and TimerController meet: the platform behaviour, its timer and its socket. The
// socket reaches the backend stand-in in this process, not over a network.
using System;
using System.Collections.Generic;
using GameSparks.Core;
using UnityEngine;

namespace GameSparks.Platforms
{
    public interface IGameSparksTimer
    {
        void Initialize(int interval, Action callback);
        void Stop();
    }

    public interface IControlledTimer
    {
        void Update(long ticks);
    }

    public interface IGameSparksWebSocket
    {
        void Open();
        void Send(string message);
        void Close();
    }

    /// <summary>
    /// The behaviour in the scene that opens the connection when it starts and drives it and its
    /// timers each frame.
    /// </summary>
    public abstract class PlatformBase : MonoBehaviour
    {
        internal readonly TimerController Timers = new TimerController();

        public abstract IGameSparksTimer GetTimer();
        public abstract string MakeHmac(string stringToHmac, string secret);
        public abstract IGameSparksWebSocket GetSocket(string url, Action<string> messageReceived, Action closed, Action opened, Action<string> error);

        void Start()
        {
            Timers.Initialize();
            GS.Initialise(this);
        }

        void Update()
        {
            Timers.Update();
            GS.Update();
        }
    }

    /// <summary>
    /// Calls back every interval (milliseconds) of the platform's timer controller's ticks.
    /// </summary>
    public class GameSparksTimer : IGameSparksTimer, IControlledTimer
    {
        long interval;
        long elapsed;
        Action callback;

        public void Initialize(int interval, Action callback)
        {
            this.interval = interval * TimeSpan.TicksPerMillisecond;
            this.callback = callback;
            GS.Platform.Timers.AddTimer(this);
        }

        public void Stop()
        {
            GS.Platform.Timers.RemoveTimer(this);
        }

        public void Update(long ticks)
        {
            elapsed += ticks;
            if (elapsed >= interval)
            {
                elapsed = 0;
                callback();
            }
        }
    }

    /// <summary>
    /// A socket to a server in this process, found by its URL.
    /// </summary>
    public class GameSparksWebSocket : IGameSparksWebSocket
    {
        static readonly Dictionary<string, Func<GameSparksWebSocket, Action<string>>> servers = new Dictionary<string, Func<GameSparksWebSocket, Action<string>>>();

        string url;
        Action<string> messageReceived;
        Action closed;
        Action opened;
        Action<string> error;
        Action<string> server;
        bool open;

        /// <summary>
        /// A server listens at the URL: it accepts each socket and gives what takes its messages.
        /// </summary>
        public static void Listen(string url, Func<GameSparksWebSocket, Action<string>> accept)
        {
            servers[url] = accept;
        }

        public void Initialize(string url, Action<string> messageReceived, Action closed, Action opened, Action<string> error)
        {
            this.url = url;
            this.messageReceived = messageReceived;
            this.closed = closed;
            this.opened = opened;
            this.error = error;
        }

        public void Open()
        {
            if (!servers.TryGetValue(url, out Func<GameSparksWebSocket, Action<string>> accept))
            {
                error("Nothing listens at " + url);
                return;
            }
            open = true;
            opened();
            server = accept(this);
        }

        public void Send(string message)
        {
            if (open)
            {
                server(message);
            }
        }

        public void Close()
        {
            open = false;
            closed();
        }

        /// <summary>
        /// The server's side: a message to this socket's owner.
        /// </summary>
        public void Receive(string message)
        {
            if (open)
            {
                messageReceived(message);
            }
        }
    }
}
