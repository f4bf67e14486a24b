/*
 * Plain data record of a model's last run, its status and next scheduled run.
 */
using System;

namespace WelraRel
{
    public class ModelHistory
    {
        public string ModelName;
        public DateTime LastRunCompleted;
        public int LastRunLasted;
        public Int16 LastRunStatus;
        public DateTime NextRunScheduled;
        public double FirstSchedule;
    }
}
