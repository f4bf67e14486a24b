// Stand-in for the modeling host's application object (AspenCustomModelerLibrary.AspenUtilities), the object
// a COM host hands to TheAOLComClass.AUOffToOn. No modeling program runs here: the model is read from a small
// description file that the caller names, and the late-bound calls the project makes (flowsheet blocks and
// streams, FindMatchingVariables, Resolve, variable values) are answered from it.
//
// Model description file (one item a line; blank lines and lines starting with # are ignored):
//   block <path> <type name>   a block; the path is dotted (H1.B2 is block B2 inside block H1). A type name
//                              starting with AM_HTYPE makes the block a hierarchy holding blocks and streams.
//   stream <path>              a stream (H1.S2 is stream S2 inside block H1)
//   var <name>|<read-only 0/1>|<units type>|<units>|<spec>|<value>
//                              a variable, named by its full dotted path: FeedRate on the flowsheet, B1.T in
//                              block B1, B1.X(1) an element of array X. It belongs to the deepest block or
//                              stream whose path starts its name.
// FindMatchingVariables(pattern) lists the variables of the object it is called on, matching the pattern
// against the name relative to that object: * stands for any run of characters other than "." and "(",
// ~ for any run of characters at all, every other character for itself. So "*" lists the plain variables
// of the object itself, "*(*" its array elements, and "~" all its variables, those of its ports included.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace AspenCustomModelerLibrary
{
    public class AspenUtilities : IAspenModeler
    {
        private HostModelDocument m_Document;

        /// <summary>Opens the model that the description file sModelFilePath holds.</summary>
        public AspenUtilities(string sModelFilePath)
        {
            m_Document = new HostModelDocument(this, sModelFilePath);
            Visible = false;
            WorkingFolder = Path.GetDirectoryName(Path.GetFullPath(sModelFilePath));
        }

        public dynamic Application { get { return this; } set { } }
        public dynamic Visible { get; set; }
        public dynamic Simulation { get { return m_Document; } set { } }
        /// <summary>No separate host process runs the model.</summary>
        public dynamic processId { get { return 0; } set { } }
        public dynamic ActiveDocument { get { return m_Document; } set { } }
        public dynamic WorkingFolder { get; set; }

        public void Quit()
        {
            m_Document = null;
        }

        /// <summary>The host hands the configure request to the project's COM class, with itself as the model
        /// object, and returns that class's answer.</summary>
        public dynamic AOLConfigure(object vInputString)
        {
            Type xType = Type.GetType("WelraRel.TheAOLComClass, WelraRel", true);
            object xComClass = Activator.CreateInstance(xType);
            return xType.GetMethod("AUOffToOn").Invoke(xComClass, new object[] { this, Convert.ToString(vInputString, CultureInfo.InvariantCulture) });
        }
    }

    public class HostModelDocument : IAspenModelerDocument
    {
        private readonly AspenUtilities m_App;
        private readonly HostFlowsheet m_Flowsheet;

        internal HostModelDocument(AspenUtilities xApp, string sModelFilePath)
        {
            m_App = xApp;
            FullName = Path.GetFullPath(sModelFilePath);
            m_Flowsheet = new HostFlowsheet(File.ReadAllLines(sModelFilePath, Encoding.UTF8), sModelFilePath);
        }

        public dynamic Problem { get { return m_Flowsheet; } set { } }
        public dynamic Flowsheet { get { return m_Flowsheet; } set { } }
        public dynamic Application { get { return m_App; } set { } }
        public dynamic FullName { get; set; }
    }

    /// <summary>Blocks or streams, indexed from 1 as the host's collections are.</summary>
    public class HostObjectCollection : IEnumerable
    {
        private readonly List<HostModelObject> m_Items = new List<HostModelObject>();

        internal void Add(HostModelObject xItem) { m_Items.Add(xItem); }

        public int Count { get { return m_Items.Count; } }
        [System.Runtime.CompilerServices.IndexerName("ItemAt")]
        public HostModelObject this[int iIndex] { get { return m_Items[iIndex - 1]; } }
        public HostModelObject Item(int iIndex) { return this[iIndex]; }
        public IEnumerator GetEnumerator() { return m_Items.GetEnumerator(); }
    }

    public class HostVariable
    {
        internal HostVariable(string sName, bool bReadOnly, string sUnitsType, string sUnits, string sSpec, string sValue)
        {
            Name = sName;
            ReadOnly = bReadOnly;
            UnitsType = sUnitsType;
            Units = sUnits;
            Spec = sSpec;
            ValueText = sValue;
        }

        public string Name { get; private set; }
        public bool ReadOnly { get; private set; }
        public string UnitsType { get; private set; }
        public string Units { get; private set; }
        public string Spec { get; private set; }
        public string ValueText { get; private set; }

        /// <summary>name|read-only|units type|units|spec|value</summary>
        public string GetVarAttributes
        {
            get { return string.Join("|", Name, ReadOnly ? "1" : "0", UnitsType, Units, Spec, ValueText); }
        }

        /// <summary>The value in the units asked for; the stand-in holds no conversions, so only the
        /// variable's own units (or none) are answered.</summary>
        public double Value(string sUnits)
        {
            if (!string.IsNullOrEmpty(sUnits) && !string.Equals(sUnits, Units, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("No conversion from " + Units + " to " + sUnits + " for " + Name);
            return double.Parse(ValueText, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>The flowsheet, a block or a stream: an object that holds variables.</summary>
    public class HostModelObject
    {
        internal readonly List<HostVariable> Variables = new List<HostVariable>();

        internal HostModelObject(string sPath, string sTypeName)
        {
            getpath = sPath;
            TypeName = sTypeName;
            int iDot = sPath.LastIndexOf('.');
            Name = iDot < 0 ? sPath : sPath.Substring(iDot + 1);
            Blocks = new HostObjectCollection();
            Streams = new HostObjectCollection();
        }

        public string Name { get; private set; }
        public string getpath { get; private set; }
        public string TypeName { get; private set; }
        public HostObjectCollection Blocks { get; private set; }
        public HostObjectCollection Streams { get; private set; }

        public List<HostVariable> FindMatchingVariables(string sPattern)
        {
            List<HostVariable> lst = new List<HostVariable>();
            Regex xRegex = new Regex("^" + Regex.Escape(sPattern).Replace("\\*", "[^.(]*").Replace("~", ".*") + "$");
            int iPrefix = getpath.Length == 0 ? 0 : getpath.Length + 1;
            foreach (HostVariable xVar in Variables)
            {
                if (xRegex.IsMatch(xVar.Name.Substring(iPrefix)))
                    lst.Add(xVar);
            }
            return lst;
        }
    }

    public class HostFlowsheet : HostModelObject
    {
        private readonly Dictionary<string, HostModelObject> m_Objects = new Dictionary<string, HostModelObject>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, HostVariable> m_Variables = new Dictionary<string, HostVariable>(StringComparer.OrdinalIgnoreCase);

        internal HostFlowsheet(string[] arrLine, string sFile) : base("", "Flowsheet")
        {
            for (int i = 0; i < arrLine.Length; i++)
            {
                string sLine = arrLine[i].Trim();
                if (sLine.Length == 0 || sLine.StartsWith("#", StringComparison.Ordinal))
                    continue;
                int iSpace = sLine.IndexOf(' ');
                string sKind = iSpace < 0 ? sLine : sLine.Substring(0, iSpace);
                string sRest = iSpace < 0 ? "" : sLine.Substring(iSpace + 1).Trim();
                string sError = null;
                switch (sKind)
                {
                    case "block":
                    case "stream":
                        string[] arr = sRest.Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
                        if (arr.Length == 0 || m_Objects.ContainsKey(arr[0]))
                        {
                            sError = "a new path is expected";
                            break;
                        }
                        HostModelObject xObj = new HostModelObject(arr[0], sKind == "stream" ? "Stream" : (arr.Length > 1 ? arr[1].Trim() : ""));
                        HostModelObject xOwner = Owner(arr[0]);
                        if (xOwner != this && !xOwner.TypeName.StartsWith("AM_HTYPE", StringComparison.OrdinalIgnoreCase))
                        {
                            sError = xOwner.getpath + " is not a hierarchy";
                            break;
                        }
                        (sKind == "stream" ? xOwner.Streams : xOwner.Blocks).Add(xObj);
                        m_Objects.Add(arr[0], xObj);
                        break;
                    case "var":
                        string[] arrField = sRest.Split('|');
                        if (arrField.Length != 6 || m_Variables.ContainsKey(arrField[0].Trim()))
                        {
                            sError = "name|read-only|units type|units|spec|value with a new name is expected";
                            break;
                        }
                        HostVariable xVar = new HostVariable(arrField[0].Trim(), arrField[1].Trim() != "0", arrField[2].Trim(),
                            arrField[3].Trim(), arrField[4].Trim(), arrField[5].Trim());
                        Owner(xVar.Name).Variables.Add(xVar);
                        m_Variables.Add(xVar.Name, xVar);
                        break;
                    default:
                        sError = "block, stream or var is expected";
                        break;
                }
                if (sError != null)
                    throw new FormatException(string.Format("{0} line {1}: {2}: {3}", sFile, i + 1, sError, arrLine[i]));
            }
        }

        /// <summary>The deepest block or stream whose path starts sPath, else the flowsheet.</summary>
        private HostModelObject Owner(string sPath)
        {
            HostModelObject xOwner = this;
            int iDot = sPath.IndexOf('.');
            while (iDot > 0)
            {
                HostModelObject xObj;
                if (m_Objects.TryGetValue(sPath.Substring(0, iDot), out xObj))
                    xOwner = xObj;
                iDot = sPath.IndexOf('.', iDot + 1);
            }
            return xOwner;
        }

        /// <summary>The block, stream or variable of a full path.</summary>
        public object Resolve(string sPath)
        {
            HostModelObject xObj;
            if (m_Objects.TryGetValue(sPath, out xObj))
                return xObj;
            HostVariable xVar;
            if (m_Variables.TryGetValue(sPath, out xVar))
                return xVar;
            throw new ArgumentException("Not found in the flowsheet: " + sPath);
        }

        public object resolve(string sPath)
        {
            return Resolve(sPath);
        }
    }
}
