using System;
using System.Collections.Generic;

namespace WelraRel
{
    /// <summary>
    /// A time interval contains a start time and an end time
    /// </summary>
    public class TimeInterval
    {
        private DateTime _startTime;

        private DateTime _endTime;

        public DateTime StartTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }

        public DateTime EndTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }

        // external Picked Value Point for the time interval.
        private List<HistorianValueQuality> _lstPickedValuePoint = new List<HistorianValueQuality>();

        /// <summary>
        /// Points within the time interval
        /// </summary>
        public List<HistorianValueQuality> LstPickedValuePoint
        {
            get { return _lstPickedValuePoint; }
            set { _lstPickedValuePoint = value; }
        }
    }
}
