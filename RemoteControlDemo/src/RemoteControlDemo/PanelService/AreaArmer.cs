/*
 * Arms areas on a schedule. AddToSchedule keeps one arming time per area id, a 200 ms timer polls
 * the schedule, and each due entry is raised through ArmArea and then removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;

namespace RemoteControlDemo.PanelService
{
    public class AreaArmer
    {
        public event Action<int> ArmArea;

        readonly Dictionary<int, DateTime> _armSchedule = new Dictionary<int, DateTime>();
        readonly Timer _timer = new Timer(200);
        readonly object _locker = new object();

        public AreaArmer()
        {
            _timer.Elapsed += TimerElapsed;
            _timer.Start();
        }

        void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            var areasToArm = new List<int>();
            lock (_locker)
            {
                // While ArmArea has no handler nothing is collected, so due entries stay scheduled
                // until one is attached.
                areasToArm.AddRange(_armSchedule.Where(schedule => ArmArea != null && schedule.Value < DateTime.Now).Select(schedule => schedule.Key));
                foreach (int area in areasToArm)
                {
                    ArmArea(area);
                    _armSchedule.Remove(area);
                }
            }
        }

        public void AddToSchedule(int areaId, DateTime timeToArm)
        {
            lock (_locker)
            {
                // Clearing first lets a repeat call replace the time instead of making Add throw
                // on a duplicate key.
                CancelArming(areaId);
                _armSchedule.Add(areaId, timeToArm);
            }
        }

        public void CancelArming(int areaId)
        {
            lock (_locker)
            { 
                if (_armSchedule.ContainsKey(areaId))
                    _armSchedule.Remove(areaId);
            }
        }
    }
}
