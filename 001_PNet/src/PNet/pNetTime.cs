/*
 * Reads local DateTime.Now ticks (100 ns each) and scales them to microseconds (/10) or
 * milliseconds (/10000).
 */
using System;

namespace PNet
{
    public class pNetTime
    {
        public pNetTime()
        {

        }
        static public long GetTicks()
        {
            return DateTime.Now.Ticks / 10;
        }
        static public long GetTimeMS(){
            return DateTime.Now.Ticks / 10000;
        }
    }
}
