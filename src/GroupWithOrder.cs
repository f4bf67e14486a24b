/*
 * Stores a protected array of order strings and offers index-based get, set and clear access, plus
 * a clear of every entry. Each method runs its work in a try block and rethrows any exception,
 * such as a null array or an out-of-range index, as a plain Exception. Its message holds the
 * original message, the stack trace and a Routine line naming the type and method signature. The
 * array is never created here, so it must be assigned before any call.
 */
namespace WelraRel
{
    using System;
    using System.Reflection;

    public class GroupWithOrder
    {
        /// <summary>
        /// Until this is assigned, every method below fails with a wrapped null-reference error.
        /// </summary>
        protected string[] m_arrOrder;

        public void InvalidateOrder()
        {
            string str = "";
            try
            {
                for (int i = 0; i < this.m_arrOrder.Length; i++)
                {
                    // Entries become empty strings rather than null, so GetOrder returns "" for
                    // each index afterwards.
                    this.m_arrOrder[i] = "";
                }
            }
            catch (Exception exception)
            {
                str = exception.Message + "\r\n" + exception.StackTrace;
            }
            if (str.Length > 0)
            {
                str = str + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(str);
            }
        }

        public string GetOrder(short iIndex)
        {
            string str = "";
            string str2 = "";
            try
            {
                // With a five-entry array, index 5 or any negative index throws, so the wrapped
                // error is raised and the empty default is never returned.
                str2 = this.m_arrOrder[iIndex];
            }
            catch (Exception exception)
            {
                str = exception.Message + "\r\n" + exception.StackTrace;
            }
            if (str.Length > 0)
            {
                str = str + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(str);
            }
            return str2;
        }

        public void ResetOrder(short iIndex)
        {
            string str = "";
            try
            {
                this.m_arrOrder[iIndex] = "";
            }
            catch (Exception exception)
            {
                str = exception.Message + "\r\n" + exception.StackTrace;
            }
            if (str.Length > 0)
            {
                str = str + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(str);
            }
        }

        public void SetOrder(short iIndex, string sOrder)
        {
            string str = "";
            try
            {
                this.m_arrOrder[iIndex] = sOrder;
            }
            catch (Exception exception)
            {
                str = exception.Message + "\r\n" + exception.StackTrace;
            }
            if (str.Length > 0)
            {
                str = str + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(str);
            }
        }
    }
}
