// Stand-in for the simulator automation library (namespace BelneLia.AspenCxs): CxsCase, the object through
// which the library talks to a running simulator case. No simulator runs here: the case is a tree of nodes
// read from a plain-text case file that the user writes, and BatchGet/BatchSet/InvokeAction answer on that
// tree. The solver reports whatever its section of the file says (a case with no [solver] section reports
// status "Solved").
//
// Case file format (one item a line; leading and trailing blanks are ignored):
//   # text                   a comment; blank lines are ignored too
//   [<path>]                 starts the section of a node, for example [Top.appModel.Blocks.B1]. The parts of a
//                            path are separated by dots; a part that holds a dot or a double quote is written in
//                            double quotes, with an inner quote doubled ("FEED.1"). A node's missing ancestors
//                            are made; a node's id is listed as a child of its parent in file order.
//   <attribute> = <value>    an attribute of the current node: type, value, uom, dimension, description,
//                            status, islink, is_container, container_category, is_hierarchy or any other name.
//                            \n in a value stands for a line break.
//   [solver]                 the section of the solver's attributes (status, RunMode, ...).
// Attributes worked out when the file does not give them: child_ids (the ids of the children, one a line),
// has_children, isleaf (true for a node with a value and no children), type ("String" for such a leaf, else
// "Folder"). The value of a node whose type is Integer, Real or Boolean is returned as an int,
// a double or a bool; other values as strings. A value is returned in the node's uom; a request for another
// unit of measure throws, as the stand-in holds no unit conversions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace BelneLia.AspenCxs
{
    public enum CxsVersionOption
    {
        cxsVersionAny = 0,
        cxsVersionSpecify = 1
    }

    /// <summary>The simulator version a case asks for when it opens.</summary>
    public class CxsVersionRequirements
    {
        public CxsVersionOption VersionOption { get; set; }
        public string VersionString { get; set; }
    }

    /// <summary>The solver of a case; its attributes come from the [solver] section of the case file.</summary>
    public class CxsSolver
    {
        private readonly CxsCase m_Case;
        internal readonly Dictionary<string, string> Attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        internal CxsSolver(CxsCase xCase)
        {
            m_Case = xCase;
        }

        public string RunMode
        {
            get
            {
                string s;
                return Attributes.TryGetValue("RunMode", out s) ? s : "Steady State";
            }
        }

        public object GetAttribute(string sAttribute)
        {
            string s;
            if (Attributes.TryGetValue(sAttribute, out s))
                return s;
            if (string.Equals(sAttribute, "status", StringComparison.OrdinalIgnoreCase))
                return "Solved";
            return null;
        }

        /// <summary>Solving the case: the tree holds no equations, so the case stays as it is and reports solved.</summary>
        public void Run()
        {
            m_Case.CheckOpen();
            if (!Attributes.ContainsKey("status"))
                Attributes["status"] = "Solved";
            m_Case.RaiseMessage(CxsMessageType.System, "Run completed");
        }
    }

    public class CxsCase
    {
        internal sealed class Node
        {
            public string Path;
            public string Id;
            public Node Parent;
            public readonly List<Node> Children = new List<Node>();
            public readonly Dictionary<string, string> Attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        private Dictionary<string, Node> m_Nodes;
        private readonly CxsSolver m_Solver;
        private readonly CxsVersionRequirements m_VersionRequirements = new CxsVersionRequirements();

        public CxsCase()
        {
            m_Solver = new CxsSolver(this);
        }

        public event EventHandler<CxsMessageEventArgs> Message;

        public string CaseFilePath { get; set; }
        public bool Visible { get; set; }
        public CxsVersionRequirements VersionRequirements { get { return m_VersionRequirements; } }
        public CxsSolver Solver { get { return m_Solver; } }

        /// <summary>No simulator process stands behind the case.</summary>
        public int SimulatorProcessId { get { return 0; } }

        public void OpenCase()
        {
            Load(CaseFilePath);
        }

        /// <summary>Attaches to the case that CaseFilePath names (the stand-in's running case is its file).</summary>
        public void AttachToRunningCase()
        {
            Load(CaseFilePath);
        }

        /// <summary>Attaches to the case of a document object: a document that is a path names the case file,
        /// any other takes CaseFilePath.</summary>
        public void AttachToRunningCase(object xDocument)
        {
            string sPath = xDocument as string;
            Load(string.IsNullOrEmpty(sPath) ? CaseFilePath : sPath);
        }

        public void CloseCase()
        {
            m_Nodes = null;
        }

        public void KillCase()
        {
            m_Nodes = null;
        }

        /// <summary>Runs an action of a node. KillSession closes the case, Export writes the case file to the
        /// path in the arguments, every action is then reported by a System message.</summary>
        public object InvokeAction(string sPath, string sAction, object[] args)
        {
            CheckOpen();
            if (sPath != null && !m_Nodes.ContainsKey(sPath.ToUpperInvariant()) && !string.Equals(sAction, "KillSession", StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Node not found: " + sPath);
            if (string.Equals(sAction, "KillSession", StringComparison.OrdinalIgnoreCase))
            {
                m_Nodes = null;
                return null;
            }
            if (string.Equals(sAction, "Export", StringComparison.OrdinalIgnoreCase) && args != null && args.Length > 1 && args[1] is string)
            {
                File.Copy(CaseFilePath, (string)args[1], true);
                RaiseMessage(CxsMessageType.SimulatorMessage, sAction + " " + (string)args[1]);
            }
            RaiseMessage(CxsMessageType.System, sAction + " completed");
            return null;
        }

        /// <summary>One attribute of one node, in the node's unit of measure.</summary>
        public object BatchGet(string sPath, string sAttribute)
        {
            return BatchGet(sPath, sAttribute, "");
        }

        public object BatchGet(string sPath, string sAttribute, string sUnit)
        {
            CheckOpen();
            return GetAttribute(FindNode(sPath), sAttribute, sUnit);
        }

        /// <summary>Every attribute of arrAttribute for every path; arrUnit holds the unit of each path.</summary>
        public CxsBatchRequestData BatchGet(string[] arrPath, string[] arrUnit, string[] arrAttribute)
        {
            CheckOpen();
            CxsBatchRequestData xData = new CxsBatchRequestData();
            for (int i = 0; i < arrPath.Length; i++)
            {
                Node xNode = FindNode(arrPath[i]);
                string sUnit = (arrUnit != null && i < arrUnit.Length) ? arrUnit[i] : "";
                foreach (string sAttribute in arrAttribute)
                {
                    xData.AddRequest(arrPath[i], sAttribute, sUnit, GetAttribute(xNode, sAttribute, sUnit));
                }
            }
            return xData;
        }

        public void BatchSet(CxsBatchRequestData xData)
        {
            CheckOpen();
            foreach (CxsBatchRequest xRequest in xData.Requests)
            {
                Node xNode = FindNode(xRequest.Path);
                CheckUnit(xNode, xRequest.Unit);
                xNode.Attributes[xRequest.Attribute] = xRequest.Value == null ? null : Convert.ToString(xRequest.Value, CultureInfo.InvariantCulture);
            }
        }

        internal void CheckOpen()
        {
            if (m_Nodes == null)
                throw new InvalidOperationException("No case is open.");
        }

        internal void RaiseMessage(CxsMessageType xType, string sText)
        {
            EventHandler<CxsMessageEventArgs> xHandler = Message;
            if (xHandler != null)
                xHandler(this, new CxsMessageEventArgs(new CxsMessage[] { new CxsMessage(xType, sText) }));
        }

        private Node FindNode(string sPath)
        {
            Node xNode;
            if (sPath == null || !m_Nodes.TryGetValue(sPath.ToUpperInvariant(), out xNode))
                throw new ArgumentException("Node not found: " + sPath);
            return xNode;
        }

        private static void CheckUnit(Node xNode, string sUnit)
        {
            string sUom;
            xNode.Attributes.TryGetValue("uom", out sUom);
            if (!string.IsNullOrEmpty(sUnit) && !string.Equals(sUnit, sUom ?? "", StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("No conversion from " + (sUom ?? "") + " to " + sUnit + " for " + xNode.Path);
        }

        private static object GetAttribute(Node xNode, string sAttribute, string sUnit)
        {
            string sValue;
            bool bGiven = xNode.Attributes.TryGetValue(sAttribute, out sValue);
            switch (sAttribute.ToLowerInvariant())
            {
                case "child_ids":
                    if (bGiven)
                        return sValue.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    string[] arrId = new string[xNode.Children.Count];
                    for (int i = 0; i < arrId.Length; i++)
                        arrId[i] = xNode.Children[i].Id;
                    return arrId;
                case "has_children":
                    return bGiven ? ToTyped(sValue, "Boolean") : xNode.Children.Count > 0;
                case "isleaf":
                    return bGiven ? ToTyped(sValue, "Boolean") : (xNode.Children.Count == 0 && xNode.Attributes.ContainsKey("value"));
                case "islink":
                case "is_container":
                case "is_hierarchy":
                    return bGiven ? ToTyped(sValue, "Boolean") : false;
                case "type":
                    if (bGiven)
                        return sValue;
                    return (xNode.Children.Count == 0 && xNode.Attributes.ContainsKey("value")) ? "String" : "Folder";
                case "value":
                    if (!bGiven)
                        return null;
                    CheckUnit(xNode, sUnit);
                    string sType;
                    xNode.Attributes.TryGetValue("type", out sType);
                    return ToTyped(sValue, sType);
                default:
                    return bGiven ? sValue : null;
            }
        }

        internal static object ToTyped(string sValue, string sType)
        {
            if (sValue == null)
                return null;
            switch (sType)
            {
                case "Integer":
                    int i;
                    if (int.TryParse(sValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
                        return i;
                    break;
                case "Real":
                    double d;
                    if (double.TryParse(sValue, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                        return d;
                    break;
                case "Boolean":
                    bool? b = CxsConverter.ValueToBoolean(sValue);
                    if (b.HasValue)
                        return b.Value;
                    break;
            }
            return sValue;
        }

        /// <summary>Reads the case file into the node tree (format at the top of this file).</summary>
        private void Load(string sFilePath)
        {
            if (string.IsNullOrEmpty(sFilePath) || !File.Exists(sFilePath))
                throw new FileNotFoundException("Case file not found: " + sFilePath, sFilePath);

            Dictionary<string, Node> dicNodes = new Dictionary<string, Node>();
            Dictionary<string, string> dicTarget = null;
            m_Solver.Attributes.Clear();
            int iLine = 0;
            foreach (string sRaw in File.ReadAllLines(sFilePath, Encoding.UTF8))
            {
                iLine++;
                string sLine = sRaw.Trim();
                if (sLine.Length == 0 || sLine.StartsWith("#", StringComparison.Ordinal))
                    continue;
                if (sLine.StartsWith("[", StringComparison.Ordinal) && sLine.EndsWith("]", StringComparison.Ordinal))
                {
                    string sPath = sLine.Substring(1, sLine.Length - 2).Trim();
                    if (string.Equals(sPath, "solver", StringComparison.OrdinalIgnoreCase))
                        dicTarget = m_Solver.Attributes;
                    else
                        dicTarget = AddNode(dicNodes, CxsPath.Split(sPath)).Attributes;
                    continue;
                }
                int iEq = sLine.IndexOf('=');
                if (iEq <= 0 || dicTarget == null)
                    throw new FormatException(string.Format("{0} line {1}: expected [path] or attribute = value: {2}", sFilePath, iLine, sRaw));
                dicTarget[sLine.Substring(0, iEq).Trim()] = sLine.Substring(iEq + 1).Trim().Replace("\\n", "\n");
            }
            m_Nodes = dicNodes;
        }

        private static Node AddNode(Dictionary<string, Node> dicNodes, string[] arrId)
        {
            Node xParent = null;
            string sPath = "";
            foreach (string sId in arrId)
            {
                sPath = xParent == null ? CxsPath.CombinePathAndId("", sId) : CxsPath.CombinePathAndId(sPath, sId);
                Node xNode;
                if (!dicNodes.TryGetValue(sPath.ToUpperInvariant(), out xNode))
                {
                    xNode = new Node { Path = sPath, Id = sId, Parent = xParent };
                    dicNodes.Add(sPath.ToUpperInvariant(), xNode);
                    if (xParent != null)
                        xParent.Children.Add(xNode);
                }
                xParent = xNode;
            }
            return xParent;
        }
    }
}
