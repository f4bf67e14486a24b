using System;
using System.Reflection;

namespace WelraRel
{
    public class CallBackAgent : MarshalByRefObject, ICallBackAgent
    {
        private AOLMessageQueue m_MessageQueue;

        public CallBackAgent()
        {
            // Creating an agent clears the shared stop flag, so any earlier stop request is
            // dropped.
            AppContentBase.StopTask = false;
        }

        /// <summary>
        /// Message queue that receives the messages sent back to the caller.
        /// </summary>
        public AOLMessageQueue MessageQueue
        {
            get { return this.m_MessageQueue; }
            set { this.m_MessageQueue = value; }
        }

        /// <summary>
        /// Sends a message back out to the calling assembly
        /// </summary>
        /// <param name="sMessage">message to be sent out</param>
        public string SendMessage(string sMessage)
        {
            string sMsg = "";

            try
            {
                // Fails if MessageQueue was never set; the error comes back as the return value
                // instead of being thrown.
                m_MessageQueue.Enqueue(sMessage);
            }
            catch (Exception fxEx)
            {
                sMsg = fxEx.Message + "\r\n" + fxEx.StackTrace;
            }
            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }

            // An empty string means the message was queued.
            return sMsg;
        }

        /// <summary>
        /// Reads and writes the static AppContentBase flag, so every agent in the process shares
        /// one stop state.
        /// </summary>
        public bool StopTask
        {
            get { return AppContentBase.StopTask; }
            set { AppContentBase.StopTask = value; }
        }

        /// <summary>
        /// Sends a message back out to the calling application through the given callback agent
        /// </summary>
        /// <param name="xCallBackAgent">callback agent that forwards the message</param>
        /// <param name="sLines">message to be sent out</param>
        public static void SendMessageBack(ICallBackAgent xCallBackAgent, string sLines)
        {
            string sMsg = "";

            try
            {
                // The string returned by SendMessage is ignored; only an exception thrown by the
                // call is reported.
                xCallBackAgent.SendMessage(sLines);
            }
            catch (Exception fxEx)
            {
                sMsg = fxEx.Message + "\r\n" + fxEx.StackTrace;
            }
            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                // Unlike SendMessage, this rethrows with the routine name appended.
                throw new Exception(sMsg);
            }
        }

        public override object InitializeLifetimeService()
        {
            //Returning null keeps the object alive until the client and server end their communication.
            return null;
        }
    }
}
