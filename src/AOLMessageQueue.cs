/*
 * Keeps a bounded first-in first-out buffer that drops the oldest entries once the limit is
 * reached. It can hand out its whole content as a string array, optionally emptying itself
 * afterwards. Enqueue, GetAllElements, DequeueLine and Clear each lock on the queue instance, so
 * GetAllElements' copy and clear happen together under one lock. Errors are thrown with the
 * routine name appended, except in GetAllElements, which returns them as a string.
 */
using System;
using System.Collections;
using System.Reflection;

namespace WelraRel
{
    public class AOLMessageQueue : Queue
    {
        /// <summary>
        /// When true, GetAllElements empties the queue after copying it.
        /// </summary>
        private bool   m_ClearAfterGet;
        /// <summary>
        /// Upper bound on Count. Enqueue discards the oldest entries to stay at or below this
        /// limit.
        /// </summary>
        private int    m_MaxNumberOfEntries;

        public AOLMessageQueue()
        {
            m_ClearAfterGet      = true  ;
            // The default limit is 5500 entries, with clearing after each read.
            m_MaxNumberOfEntries = 5500  ;
        }

        public AOLMessageQueue(bool bClearAfterGet, int iMaxNumberOfEntries)
        {
            m_ClearAfterGet      = bClearAfterGet      ;
            m_MaxNumberOfEntries = iMaxNumberOfEntries ;
        }

        /// <summary>
        /// Evicts from the front until there is room, then adds the object. With a limit of zero or
        /// less, the loop dequeues from an empty queue, which throws, so Enqueue then always
        /// throws.
        /// </summary>
        public override void Enqueue (object xObj)
        {
            string exceptionMessage = "";

            try
            {
                lock (this)
                {
                    //Cannot do a log because z-net, log4Net and these task messages pass messages back and forth.
                    //The could easily put z-net into a never ending loop if we did a log message here.
                    while (Count >= m_MaxNumberOfEntries)
                    {
                        Dequeue();  //This will dump out the first in (top) as you are placing the last in (bottom)
                    }

                    base.Enqueue(xObj);
                }
            }
            catch (Exception ex)
            {
                exceptionMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (exceptionMessage.Length > 0)
            {
                exceptionMessage +=
                    "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                // The original exception type is replaced by a plain Exception that carries the
                // message, stack trace and routine.
                throw new Exception(exceptionMessage);
            }
        }

        public string GetAllElements(out string[] arrLine, out int nLines)
        {
            string exceptionMessage = "";
            nLines = 0;
            // When the queue is empty, the method returns an empty message with arrLine null and
            // nLines 0.
            arrLine = null;

            try
            {
                lock (this)
                {
                    nLines = Count;
                    if (nLines > 0)
                    {
                        arrLine = new string[nLines];
                        // Every element must be a string. Otherwise the copy fails and the error
                        // text is returned, the queue is not cleared, and nLines still holds the
                        // count.
                        CopyTo(arrLine, 0);
                        if (m_ClearAfterGet)
                        {
                            // Clear takes the same lock again on this thread, which Monitor
                            // allows, so the copy and clear form one step.
                            Clear();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                exceptionMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (exceptionMessage.Length > 0)
            {
                exceptionMessage +=
                    "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return exceptionMessage;
        }

        public void DequeueLine()
        {
            string exceptionMessage = "";

            try
            {
                lock (this)
                {
                    // Removes and discards the oldest entry. On an empty queue the failure is
                    // rethrown with the routine appended.
                    base.Dequeue();
                }
            }
            catch (Exception ex)
            {
                exceptionMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (exceptionMessage.Length > 0)
            {
                exceptionMessage +=
                    "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(exceptionMessage);
            }
        }

        public override void Clear()
        {
            string exceptionMessage = "";

            try
            {
                lock (this)
                {
                    base.Clear();
                }
            }
            catch (Exception ex)
            {
                exceptionMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (exceptionMessage.Length > 0)
            {
                exceptionMessage +=
                    "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(exceptionMessage);
            }
        }
    }
}
