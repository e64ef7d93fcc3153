using System;

namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// A countdown run by TimerManager on the frame loop: the value (seconds) moves by step once
    /// every interval milliseconds; each tick raises OnUpdate with the new value, and reaching zero
    /// raises OnComplete (after loop rounds). A finished or stopped clock stays in TimerManager with
    /// IsRunning false until it is removed.
    /// </summary>
    public class TimerClock
    {
        public event Action<float> OnUpdate;

        public event Action OnComplete;

        private double startTime;
        private double value;
        private double step;
        private int loop;
        private float elapsedMs;

        public TimerClock(string name)
        {
            Name = name;
            Interval = 1000;
        }

        public string Name { get; private set; }

        /// <summary>Milliseconds between two ticks.</summary>
        public int Interval { get; set; }

        public bool IsRunning { get; private set; }

        /// <summary>Time left in milliseconds, as DataTypeHelper.formatDay takes it.</summary>
        public long LeftTime
        {
            get { return value > 0 ? (long)System.Math.Round(value * 1000) : 0L; }
        }

        /// <summary>Time left as "HH:MM:SS", hours always shown (3725 s gives "01:02:05").</summary>
        public string LeftTimeString
        {
            get
            {
                long seconds = LeftTime / 1000;
                return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
            }
        }

        /// <summary>
        /// Restarts the clock at time seconds; handlers already attached stay.
        /// </summary>
        public void Start(double time, double step = -1, int loop = 1)
        {
            startTime = time;
            value = time;
            this.step = step;
            this.loop = loop;
            elapsedMs = 0;
            IsRunning = true;
        }

        public void Stop()
        {
            IsRunning = false;
        }

        /// <summary>Called by TimerManager each frame with the real seconds since the last frame.</summary>
        public void Update(float deltaTime)
        {
            if (!IsRunning)
            {
                return;
            }
            elapsedMs += deltaTime * 1000f;
            while (IsRunning && (value <= 0 || elapsedMs >= Interval))
            {
                if (value > 0)
                {
                    elapsedMs -= Interval;
                    value += step;
                    if (OnUpdate != null)
                    {
                        OnUpdate((float)System.Math.Max(value, 0));
                    }
                }
                if (IsRunning && value <= 0)
                {
                    value = 0;
                    if (--loop > 0)
                    {
                        value = startTime;
                    }
                    else
                    {
                        IsRunning = false;
                    }
                    if (OnComplete != null)
                    {
                        OnComplete();
                    }
                }
            }
        }
    }
}
