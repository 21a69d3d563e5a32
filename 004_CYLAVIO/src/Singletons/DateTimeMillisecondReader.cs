using System;

namespace Singletons
{
    internal static class DateTimeMillisecondReader
    {
        internal static int GetComponent(ref DateTime time) => time.Millisecond;
        internal static int GetTimePart(ref DateTime time) => time.Millisecond;
        internal static int GetMillisecond(ref DateTime time) => time.Millisecond;
        internal static int GetTimeValue(ref DateTime time) => time.Millisecond;
        internal static int Invoke(ref DateTime time) => time.Millisecond;
        internal static int Read(ref DateTime time) => time.Millisecond;
    }
}
