/*
 * Describes one dataset block: its name, a start and end time, an averaging period, three
 * free-text notes and two flags. The constructor calls Initialize, which empties the strings and
 * sets AveragePeriod to 1e+35. The DateTime fields keep DateTime.MinValue and both flags start
 * false, since Initialize does not touch them. Every property is a plain get/set with no check, so
 * StartDateTime can be later than EndDateTime unless the caller keeps them in order.
 */
using System;

namespace WelraRel
{
    public class ExcelDatasetHeading
    {
        private string m_DatasetName;
        private DateTime m_StartDateTime;
        private DateTime m_EndDateTime;
        private double m_AveragePeriod;
        private string m_Note1;
        private string m_Note2;
        private string m_Note3;
        private bool m_IsImport;
        private bool m_HasData;

        public ExcelDatasetHeading()
        {
            Initialize();
        }

        private void Initialize()
        {
            string sMsg = "";
            try
            {
                m_DatasetName = "";
                // The period starts at the large value 1e+35 rather than zero, and anything
                // reading AveragePeriod sees that value until a caller sets it.
                m_AveragePeriod = 1e+35;
                m_Note1 = "";
                m_Note2 = "";
                m_Note3 = "";
            }
            catch (Exception exc)
            {
                // A failure is captured as text and rethrown after the try with the class and
                // method name added, so a failed default aborts the constructor.
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMsg);
            }
        }

        public string DatasetName
        {
            get
            {
                return m_DatasetName;
            }
            set
            {
                m_DatasetName = value;
            }
        }


        public DateTime StartDateTime
        {
            get
            {
                return m_StartDateTime;
            }
            set
            {
                m_StartDateTime = value;
            }
        }


        public DateTime EndDateTime
        {
            get
            {
                return m_EndDateTime;
            }
            set
            {
                m_EndDateTime = value;
            }
        }


        public double AveragePeriod
        {
            get
            {
                return m_AveragePeriod;
            }
            set
            {
                m_AveragePeriod = value;
            }
        }


        public string Note1
        {
            get
            {
                return m_Note1;
            }
            set
            {
                m_Note1 = value;
            }
        }


        public string Note2
        {
            get
            {
                return m_Note2;
            }
            set
            {
                m_Note2 = value;
            }
        }

        public string Note3
        {
            get
            {
                return m_Note3;
            }
            set
            {
                m_Note3 = value;
            }
        }

        /// <summary>
        /// Initialize does not set IsImport or HasData, so both begin false and change only through
        /// these setters.
        /// </summary>
        public bool IsImport
        {
            get
            {
                return m_IsImport;
            }
            set
            {
                m_IsImport = value;
            }
        }
        public bool HasData
        {
            get
            {
                return m_HasData;
            }
            set
            {
                m_HasData = value;
            }
        }
    }
}
