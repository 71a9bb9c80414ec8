/*
 * Tells a caller when a job is due. ShouldExecute turns true once more than Interval milliseconds
 * have passed since construction or the last Reset, or once it was forced true, and never while
 * disabled.
 */
using System;
using UnityEngine;

namespace ExitGames.Client.DemoParticle
{
    public class TimeKeeper
    {
        public int Interval { get; set; }
        public bool IsEnabled { get; set; }

        public bool ShouldExecute
        {
            // With Interval 100, reading this 150 ms after Reset returns true, and it stays true
            // until Reset is called.
            get { return this.IsEnabled && (this.shouldExecute || Environment.TickCount - this.lastExecutionTime > this.Interval); }
            set { this.shouldExecute = value; }
        }

        private int lastExecutionTime = Environment.TickCount;

        private bool shouldExecute;

        public TimeKeeper(int interval)
        {
            this.IsEnabled = true;
            this.Interval = interval;
        }

        public void Reset()
        {
            this.shouldExecute = false;
            this.lastExecutionTime = Environment.TickCount;
        }
    }
}
