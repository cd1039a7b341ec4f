using System.Collections.Generic;
using System.Diagnostics;

namespace Autodesk.Takeoff.Utilities.Diagnostics
{
    /// <summary>A named span of time that the metric monitor measures.</summary>
    public class MonitorItemTimer
    {
        private readonly Stopwatch mWatch = new Stopwatch();

        /// <summary>Creates the span.</summary>
        public MonitorItemTimer(string name)
        {
            Name = name;
        }

        /// <summary>The name of the span.</summary>
        public string Name { get; private set; }

        internal Stopwatch Watch
        {
            get { return mWatch; }
        }
    }

    /// <summary>Writes timings and notes of the program to the trace.</summary>
    public class MetricMonitor
    {
        private static readonly MetricMonitor mInstance = new MetricMonitor();
        private readonly Stack<MonitorItemTimer> mTimers = new Stack<MonitorItemTimer>();

        /// <summary>The monitor of the program.</summary>
        public static MetricMonitor Instance
        {
            get { return mInstance; }
        }

        /// <summary>Writes a note.</summary>
        public void WriteInfo(string text)
        {
            Trace.WriteLine(text, "Metric");
        }

        /// <summary>Starts measuring a span.</summary>
        public void Push(MonitorItemTimer timer)
        {
            timer.Watch.Start();
            mTimers.Push(timer);
        }

        /// <summary>Ends the span started last and writes how long it took.</summary>
        public void Pop()
        {
            if (mTimers.Count > 0)
            {
                MonitorItemTimer timer = mTimers.Pop();
                timer.Watch.Stop();
                WriteInfo(timer.Name + ": " + timer.Watch.ElapsedMilliseconds + " ms");
            }
        }
    }
}
