// Stand-in for the wall clock (System.DateTime) as src/ reads it: Now, DayOfYear and the difference of two times.
// The player loop runs in simulated time here, so the clock moves with it (from the real time at start), as a
// device's clock moves with Unity's real-time loop. It shadows the library's type in this assembly; public as Checker.lastact
// is, so projects referencing Game can't name DateTime (CS0433 there): they use DateTimeOffset.
namespace System
{
    public readonly struct DateTime
    {
        static readonly DateTimeOffset start = DateTimeOffset.Now;
        readonly DateTimeOffset t;
        DateTime(DateTimeOffset t) { this.t = t; }
        public static DateTime Now => new DateTime(start.AddSeconds(UnityEngine.Engine.now));
        public int DayOfYear => t.DayOfYear;
        public static TimeSpan operator -(DateTime a, DateTime b) => a.t - b.t;
    }
}
