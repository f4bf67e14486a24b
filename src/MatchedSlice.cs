/*
 * Pairs a TID with a pattern id. The constructor calls Initialize, which zeroes both fields and
 * returns an empty string on success or error text on failure. The arguments are assigned only
 * when that text is empty; otherwise the text gets the routine name appended and is thrown as an
 * Exception.
 */
using System;

namespace WelraRel
{
    public class MatchedSlice
    {
        #region "variables defintion"
        private int m_TID ;
        private int m_PatternID ;
        
        #endregion

        #region "class property"

        public int TID
        {
            get { return m_TID; }
            set { m_TID = value; }
        }
        public int PatternID
        {
            get { return m_PatternID; }
            set { m_PatternID = value; }
        }
         
       
        #endregion

        #region "constructor"

        /// <summary>
        /// For example, new MatchedSlice(5, 2) gives TID 5 and PatternID 2 once Initialize returns
        /// "".
        /// </summary>
        public MatchedSlice(int iTID, int iPatternID )
        {
            string sz_Msg = "";
            try
            {
                sz_Msg = Initialize();
                if (sz_Msg == "")
                {
                    m_TID = iTID;
                    m_PatternID = iPatternID;
                }

            }
            catch (Exception e)
            {
                sz_Msg = e.Message + "\r\n" + e.StackTrace;
            }

            // routine
            if (sz_Msg != "")
            {
                // The routine name is appended so the thrown message shows which class and method
                // failed.
                sz_Msg = sz_Msg + "\r\nRoutine=" + System.Reflection.MethodBase
                        .GetCurrentMethod().ReflectedType.Name
                        + "." + System.Reflection.MethodBase.
                        GetCurrentMethod().ToString();
                throw new Exception(sz_Msg);
            }
        }


        #endregion

        #region "private methods" 

        /// <summary>
        /// Returns "" on success, which is the signal the constructor checks before assigning its
        /// arguments.
        /// </summary>
        private string Initialize()
        {
            string sz_Msg = "";
            try
            {
                m_TID = 0;
                m_PatternID = 0;
            }
            catch (Exception e)
            {
                sz_Msg = e.Message + "\r\n" + e.StackTrace;
            }
            // routine
            if (sz_Msg != "")
            {
                sz_Msg = sz_Msg + "\r\nRoutine=" + System.Reflection.MethodBase
                        .GetCurrentMethod().ReflectedType.Name
                        + "." + System.Reflection.MethodBase.
                        GetCurrentMethod().ToString();
            }
            return sz_Msg;
        }
        #endregion
    }
}
