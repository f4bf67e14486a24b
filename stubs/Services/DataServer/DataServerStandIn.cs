// Stand-in for the product's data server program (the IAOLDataServer that the engine hands to
// AppContentBase.m_DMaster): a transparent proxy that answers the tag value, quality, character
// value and steady-state quality members the library calls, from values held in memory. Members
// the library does not call are not written and report NotSupportedException.
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace WelraRel.Services
{
    public class DataServerStandIn : RealProxy
    {
        private readonly Dictionary<string, float> m_dicTIDValue = new Dictionary<string, float>();
        private readonly Dictionary<string, string> m_dicTIDCharVal = new Dictionary<string, string>();
        private readonly Dictionary<string, short> m_dicTIDValQual = new Dictionary<string, short>();
        private readonly Dictionary<string, short> m_dicTIDSSDQual = new Dictionary<string, short>();

        private DataServerStandIn() : base(typeof(IAOLDataServer)) { }

        /// <summary>A new, empty data server seen through the interface.</summary>
        public static IAOLDataServer Create()
        {
            return (IAOLDataServer)new DataServerStandIn().GetTransparentProxy();
        }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage xCall = (IMethodCallMessage)msg;
            object[] args = xCall.Args;
            object oRet = null;
            try
            {
                string sTID = args.Length > 0 ? (string)args[0] : null;
                switch (xCall.MethodName)
                {
                    case "GetTagValue":
                        // A value never set reads as the missing-value marker, with bad quality.
                        oRet = m_dicTIDValue.ContainsKey(sTID) ? m_dicTIDValue[sTID] : (float)Constants.RMiss;
                        break;
                    case "SetTagValue":
                        m_dicTIDValue[sTID] = (float)args[1];
                        break;
                    case "IsTagValueSet":
                        oRet = m_dicTIDValue.ContainsKey(sTID) || m_dicTIDCharVal.ContainsKey(sTID);
                        break;
                    case "GetTagValQual":
                        oRet = m_dicTIDValQual.ContainsKey(sTID) ? m_dicTIDValQual[sTID] : (short)Constants.AOLQualConstants.AOLQual_Bad;
                        break;
                    case "SetTagValQual":
                        m_dicTIDValQual[sTID] = (short)args[1];
                        break;
                    case "GetTagSSDQual":
                        oRet = m_dicTIDSSDQual.ContainsKey(sTID) ? m_dicTIDSSDQual[sTID] : (short)Constants.AOLQualConstants.AOLQual_Bad;
                        break;
                    case "SetTagSSDQual":
                        m_dicTIDSSDQual[sTID] = (short)args[1];
                        break;
                    case "GetTagCharVal":
                        oRet = m_dicTIDCharVal.ContainsKey(sTID) ? m_dicTIDCharVal[sTID] : "";
                        break;
                    case "SetTagCharVal":
                        m_dicTIDCharVal[sTID] = (string)args[1];
                        break;
                    default:
                        throw new NotSupportedException("The data server stand-in does not answer " + xCall.MethodName);
                }
            }
            catch (Exception ex)
            {
                return new ReturnMessage(ex, xCall);
            }
            return new ReturnMessage(oRet, args, args.Length, xCall.LogicalCallContext, xCall);
        }
    }
}
