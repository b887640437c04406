/*
 * Feeds elapsed time to registered timers: each Update measures the UTC ticks since the previous
 * Update (or since Initialize) and passes that same delta to every registered timer.
 */
using System;
using System.Collections.Generic;

namespace GameSparks.Platforms
{
    public class TimerController
    {
        private long timeOfLastUpdate;
        private List<IControlledTimer> timers = new List<IControlledTimer>();

        public void Initialize()
        {
            // Without this call the base stays zero, so the first Update would pass the whole
            // current tick count as its delta.
            timeOfLastUpdate = DateTime.UtcNow.Ticks;
        }

        public void Update()
        {
            // One tick is 100 nanoseconds, so a 16 ms gap between calls gives a delta of about
            // 160000.
            var timeDelta = DateTime.UtcNow.Ticks - timeOfLastUpdate;
            timeOfLastUpdate += timeDelta;

            foreach (var timer in this.timers)
            {
                timer.Update(timeDelta);
            }
        }

        public void AddTimer(IControlledTimer timer)
        {
            this.timers.Add(timer);
        }

        public void RemoveTimer(IControlledTimer timer)
        {
            this.timers.Remove(timer);
        }
    }
}
