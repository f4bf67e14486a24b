/*
 * Plain data record of one model run: name, time stamp and run length.
 */
using System;

namespace WelraRel
{
    public class LastRunInfo
    {
        public string ModelName;
        public DateTime TimeStamp;
        public int LengthOfRun;
    }
}
