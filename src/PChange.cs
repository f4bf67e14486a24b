/*
 * Represents one pending field edit: the target table, field, record IDs and their ID column
 * names, with old and new values. Each instance takes a creation number from a static counter, and
 * CompareTo orders changes by that number. GetKey names the table, field and record that the edit
 * targets.
 */
namespace WelraRel
{
    using System;
    using System.Diagnostics;

    public class PChange : IDisposable, IComparable<PChange>
    {
        /// <summary>
        /// Later-constructed changes get larger numbers, so sorting with CompareTo gives creation
        /// order.
        /// </summary>
        public int ChangeIndex;
        public string FieldName;
        public string ID;
        public string ID2;
        public string IDFldName;
        public string IDFldName2;
        public object NewVal;
        public object OldVal;
        private bool m_Disposed;
        private static int m_TheNextChangeIndex;
        public string TableName;

        static PChange()
        {
            m_TheNextChangeIndex = 1;
        }

        public PChange()
        {
            this.ChangeIndex = GetTheNExtChangeIndex();
        }

        /// <summary>
        /// Null compares as smaller, so nulls sort before every change.
        /// </summary>
        public int CompareTo(PChange xPChangeB)
        {
            if (xPChangeB == null)
            {
                return 1;
            }
            return this.ChangeIndex.CompareTo(xPChangeB.ChangeIndex);
        }

        /// <summary>
        /// Only sets the flag; nothing else is released, and repeat calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool bIsdisposing)
        {
            if (!this.m_Disposed)
            {
                this.m_Disposed = true;
            }
        }

        public void Dispose()
        {
            string str = "";
            try
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception exception)
            {
                str = exception.Message + "\r\n" + exception.StackTrace;
            }
            if (str.Length > 0)
            {
                str = str + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
        }

        ~PChange()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Table and field are upper-cased, IDs are appended as given, and empty IDs add no
        /// segment: ("Models", "ModelPath", "7", "") gives "MODELS_MODELPATH_7". A null argument
        /// throws.
        /// </summary>
        public static string GetKey(string sTableName, string sFieldName, string sID, string sID2)
        {
            string str = sTableName.ToUpper() + "_" + sFieldName.ToUpper();
            if (sID.Length > 0)
            {
                str = str + "_" + sID;
            }
            if (sID2.Length > 0)
            {
                str = str + "_" + sID2;
            }
            return str;
        }

        public string GetKey()
        {
            return GetKey(this.TableName, this.FieldName, this.ID, this.ID2);
        }

        /// <summary>
        /// Hands out the current value, then advances it: the first change gets 1 and the second
        /// gets 2.
        /// </summary>
        private static int GetTheNExtChangeIndex()
        {
            int theNextChangeIndex = m_TheNextChangeIndex;
            m_TheNextChangeIndex++;
            return theNextChangeIndex;
        }
    }
}
