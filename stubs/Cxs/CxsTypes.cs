// Stand-in for the simulator automation library (namespace BelneLia.AspenCxs): the batch request classes,
// path helpers, value converters, message event types and enums that the project's code uses with CxsCase.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;

namespace BelneLia.AspenCxs
{
    /// <summary>The kind of a node's value.</summary>
    public enum CxsNodeValueType
    {
        CX_NULL = 0,
        CX_INT = 1,
        CX_REAL = 2,
        CX_STRING = 3,
        CX_BOOL = 4
    }

    /// <summary>The kind of simulator model behind a case, numbered as the project's model types
    /// (IEngModel.ModelType) where they meet: 5 is ModelTypeEnum.HSC; the EO form has no project model type.</summary>
    public enum CxsModelTypeEnum
    {
        HYSYS = 5,
        HYSYSEO = 11
    }

    /// <summary>The kind of an object in a simulator case (the project stores it as a number).</summary>
    public enum CxsObjectTypeEnum
    {
        VARIABLE = 7 // the ObjectType the variable list gives a variable (AOLObjectTypeEnum.Others)
    }

    public enum CxsMessageType
    {
        System = 0,
        InfoWindow = 1,
        SimulatorMessage = 2
    }

    public class CxsMessage
    {
        public CxsMessage(CxsMessageType xType, string sText)
        {
            MessageType = xType;
            Text = sText;
        }

        public CxsMessageType MessageType { get; private set; }
        public string Text { get; private set; }
    }

    public class CxsMessageEventArgs : EventArgs
    {
        public CxsMessageEventArgs(IList<CxsMessage> lstMessages)
        {
            Messages = new ReadOnlyCollection<CxsMessage>(lstMessages);
        }

        public ReadOnlyCollection<CxsMessage> Messages { get; private set; }
    }

    /// <summary>One request of a batch: a node path, an attribute, a unit of measure and a value.</summary>
    public class CxsBatchRequest
    {
        public CxsBatchRequest(string sPath, string sAttribute, string sUnit, object xValue)
        {
            Path = sPath;
            Attribute = sAttribute;
            Unit = sUnit;
            Value = xValue;
        }

        public string Path { get; private set; }
        public string Attribute { get; private set; }
        public string Unit { get; private set; }
        public object Value { get; private set; }

        /// <summary>The value as text; a list of strings is one item a line; no value gives "".</summary>
        public string ValueAsString
        {
            get
            {
                if (Value == null)
                    return "";
                string[] arr = Value as string[];
                if (arr != null)
                    return string.Join("\n", arr);
                return Convert.ToString(Value, CultureInfo.InvariantCulture);
            }
        }

        public bool? ValueAsBoolean
        {
            get { return CxsConverter.ValueToBoolean(Value); }
        }

        public int? ValueAsInteger
        {
            get
            {
                if (Value is int)
                    return (int)Value;
                int i;
                if (Value != null && int.TryParse(Convert.ToString(Value, CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
                    return i;
                return null;
            }
        }
    }

    /// <summary>A batch of requests, sent to BatchSet or returned by BatchGet.</summary>
    public class CxsBatchRequestData
    {
        private readonly List<CxsBatchRequest> m_Requests = new List<CxsBatchRequest>();

        public ReadOnlyCollection<CxsBatchRequest> Requests
        {
            get { return m_Requests.AsReadOnly(); }
        }

        public void AddRequest(string sPath, string sAttribute, string sUnit, object xValue)
        {
            m_Requests.Add(new CxsBatchRequest(sPath, sAttribute, sUnit, xValue));
        }
    }

    /// <summary>Node paths: ids joined by dots, an id holding a dot or a double quote written in double
    /// quotes with inner quotes doubled.</summary>
    public static class CxsPath
    {
        public static string CombinePathAndId(string sPath, string sId)
        {
            string sPart = sId ?? "";
            if (sPart.IndexOf('.') >= 0 || sPart.IndexOf('"') >= 0)
                sPart = "\"" + sPart.Replace("\"", "\"\"") + "\"";
            return string.IsNullOrEmpty(sPath) ? sPart : sPath + "." + sPart;
        }

        public static string CombinePaths(string sPath1, string sPath2)
        {
            if (string.IsNullOrEmpty(sPath1))
                return sPath2 ?? "";
            if (string.IsNullOrEmpty(sPath2))
                return sPath1;
            return sPath1 + "." + sPath2;
        }

        /// <summary>The ids of a path, quotes removed.</summary>
        public static string[] Split(string sPath)
        {
            List<string> lst = new List<string>();
            StringBuilder sb = new StringBuilder();
            bool bQuoted = false;
            string s = sPath ?? "";
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '"')
                {
                    if (bQuoted && i + 1 < s.Length && s[i + 1] == '"')
                    {
                        sb.Append('"');
                        i++;
                    }
                    else
                    {
                        bQuoted = !bQuoted;
                    }
                }
                else if (c == '.' && !bQuoted)
                {
                    lst.Add(sb.ToString());
                    sb.Clear();
                }
                else
                {
                    sb.Append(c);
                }
            }
            if (bQuoted)
                throw new FormatException("Unbalanced double quote in path: " + sPath);
            lst.Add(sb.ToString());
            return lst.ToArray();
        }
    }

    public static class CxsConverter
    {
        /// <summary>A list of strings from a value: a string array as is, a text one item a line.</summary>
        public static string[] ValueToStringArray(object xValue)
        {
            if (xValue == null)
                return null;
            string[] arr = xValue as string[];
            if (arr != null)
                return arr;
            object[] arrObj = xValue as object[];
            if (arrObj != null)
                return Array.ConvertAll(arrObj, o => Convert.ToString(o, CultureInfo.InvariantCulture));
            string s = Convert.ToString(xValue, CultureInfo.InvariantCulture);
            List<string> lst = new List<string>();
            foreach (string sItem in s.Split('\n'))
            {
                string sTrim = sItem.Trim();
                if (sTrim.Length > 0)
                    lst.Add(sTrim);
            }
            return lst.ToArray();
        }

        public static bool? ValueToBoolean(object xValue)
        {
            if (xValue == null)
                return null;
            if (xValue is bool)
                return (bool)xValue;
            if (xValue is int || xValue is short || xValue is long || xValue is double)
                return Convert.ToDouble(xValue, CultureInfo.InvariantCulture) != 0;
            string s = Convert.ToString(xValue, CultureInfo.InvariantCulture).Trim();
            if (s.Equals("true", StringComparison.OrdinalIgnoreCase) || s == "1" || s.Equals("yes", StringComparison.OrdinalIgnoreCase))
                return true;
            if (s.Equals("false", StringComparison.OrdinalIgnoreCase) || s == "0" || s.Equals("no", StringComparison.OrdinalIgnoreCase))
                return false;
            return null;
        }
    }
}
