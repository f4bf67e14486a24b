// Stand-in for the engine's model object (the IEngModel that the engine hands to ModelUtils when it
// cleans a model's processes): a model file, the process that runs it and its run settings, given by
// the caller. The type follows the file name, as the engine's model takes it (TypeUtils.GetModelType).
// A transparent proxy answers the members the library reads; any other member reports
// NotSupportedException.
using System;
using System.IO;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace WelraRel.Services
{
    public class EngModelStandIn : RealProxy
    {
        private readonly string m_ModelFilePathName;
        private readonly int m_PID;
        private readonly APlusRunType m_APRunType;
        private readonly bool m_RunModelInRTOMode;

        private EngModelStandIn(string sModelFilePathName, int iPID, APlusRunType iAPRunType, bool bRunModelInRTOMode)
            : base(typeof(IEngModel))
        {
            m_ModelFilePathName = sModelFilePathName;
            m_PID = iPID;
            m_APRunType = iAPRunType;
            m_RunModelInRTOMode = bRunModelInRTOMode;
        }

        /// <summary>The model of the file sModelFilePathName, run by the process iPID.</summary>
        public static IEngModel Create(string sModelFilePathName, int iPID, APlusRunType iAPRunType, bool bRunModelInRTOMode)
        {
            return (IEngModel)new EngModelStandIn(sModelFilePathName, iPID, iAPRunType, bRunModelInRTOMode).GetTransparentProxy();
        }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage xCall = (IMethodCallMessage)msg;
            object oRet;
            switch (xCall.MethodName)
            {
                case "get_ModelName": oRet = Path.GetFileName(m_ModelFilePathName); break;
                case "get_OnDirModelFolder": oRet = Path.GetDirectoryName(m_ModelFilePathName); break;
                case "get_ModelType": oRet = TypeUtils.GetModelType(m_ModelFilePathName); break;
                case "get_ApRunType": oRet = (short)m_APRunType; break;
                case "get_RunModelInRTOMode": oRet = m_RunModelInRTOMode; break;
                case "get_PID": oRet = m_PID; break;
                default:
                    return new ReturnMessage(new NotSupportedException("The engine model stand-in does not answer " + xCall.MethodName), xCall);
            }
            return new ReturnMessage(oRet, null, 0, xCall.LogicalCallContext, xCall);
        }
    }
}
