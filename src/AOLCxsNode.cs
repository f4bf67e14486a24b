/*
 * Builds a tree of nodes from a model hierarchy that is addressed by paths, and prepares each node
 * to be saved to a database or written as a snapshot line. The tree-building constructor takes an
 * ID from a static counter and registers the node in CxsUtils.m_dicAOLCxsNodeAll under its
 * upper-case path. The caller sets properties such as NodeType, IsLeaf, HasChildren and ChildIDs,
 * then calls FinalizeNode. FinalizeNode chooses how the node is stored, resolves units, classifies
 * the object, filters the child IDs through ProcessChildIDs and computes the skip flag.
 * ExpandChildNodes then creates child nodes from that filtered list, so it must run after
 * FinalizeNode. Static fields carry model-wide settings and counters shared by every node, and
 * each method reports failure as a returned error string with the routine name appended.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BelneLia.AspenCxs;


namespace WelraRel
{
    /// <summary>
    /// One instance per path in the model tree, linked upward through Parent and downward through
    /// Children, with most state held in plain fields that the finalize and expand steps read and
    /// rewrite.
    /// </summary>
    public class AOLCxsNode
    {
        #region Variables

        /// <summary>
        /// Chooses the model-family branches in FinalizeNode and ExpandChildNodes and is passed to
        /// AOLSystemHelper.IsNodeToExclude. UNKNOWN matches none of the branches, so with it a leaf
        /// keeps the default unit row and column and no object type is assigned.
        /// </summary>
        public static ModelTypeEnum m_ModelType = ModelTypeEnum.UNKNOWN;
        /// <summary>
        /// Its theUnitsGroup is used by FinalizeNode only for a leaf that has both a dimension and
        /// units and whose model type has a lookup branch. If it is null there, the exception is
        /// caught and returned as an error.
        /// </summary>
        public static ProjInfo m_ProjInfo = null;
        /// <summary>
        /// When false, SetSkipFlag skips nodes whose names are listed as component-wise Cube(Real)
        /// or Matrix(Real) nodes, plus two specific string nodes.
        /// </summary>
        public static bool m_IncludeComponentWiseInfo = false;
        /// <summary>
        /// When false, performance-table cubes are skipped in SetSkipFlag, and performance-table
        /// children under UnitOps are not created in ExpandChildNodes.
        /// </summary>
        public static bool m_IncludePerformanceTables = false;
        public static bool m_IncludeCalulator = false;
        public static bool m_IncludeTopLevelEOVars = true;
        /// <summary>
        /// Incremented by the tree-building constructor before the dictionary insert, so a node
        /// whose path is already registered is still counted.
        /// </summary>
        public static int m_NumberOfNodesCreated = 0;
        /// <summary>
        /// Incremented only when FinalizeNode completes without error, so it counts nodes in the
        /// ReadyToBeSavedToDB state and not every node created.
        /// </summary>
        private static int m_NumberOfNodesReadyToBeSavedToDB = 0;
        /// <summary>
        /// Backing value for NextID. Each read of NextID advances it, so it always holds the last
        /// ID handed out.
        /// </summary>
        private static int m_NextID = 0;

        public static int NumberOfNodesReadyToBeSavedToDB
        {
            get { return m_NumberOfNodesReadyToBeSavedToDB; }
            set { m_NumberOfNodesReadyToBeSavedToDB = value; }
        }

        /// <summary>
        /// Reading the getter consumes an ID: it pre-increments and then returns. After NextID = 0,
        /// the next node gets ID 1, which the constructor marks as the solver object.
        /// </summary>
        public static int NextID
        {
            get
            {
                m_NextID++;
                return m_NextID;
            }
            set { m_NextID = value; }
        }

        /// <summary>
        /// Moves from Created, set by Initialize, to ReadyToBeSavedToDB in FinalizeNode.
        /// CanBeRemoved also checks for SavedToDB, which this class never assigns itself.
        /// </summary>
        private AOLCxsNodeStatusEnum m_NodeStatus;
        private int m_ID;

        private int m_Level;

        /// <summary>
        /// Last XID handed out for each top-level subflowsheet, indexed like
        /// m_lstTopHEOSubflowsheet. FinalizeNode reads and advances the entry at a
        /// great-grandparent's index, so it needs at least that many entries or the index error
        /// comes back as an error string.
        /// </summary>
        public static List<int> m_lstPreviousXID = new List<int>();
        private int m_XID;
        /// <summary>
        /// Names compared against m_Name at level AOLConstants.LevelForTopHEOFlowsheet. The search
        /// runs from 0 to NumberOfTopHEOSubflowsheets - 1, so that count must not exceed this
        /// list's length.
        /// </summary>
        public static List<string> m_lstTopHEOSubflowsheet = new List<string>();
        /// <summary>
        /// Prefixes passed to HYSYSModelUtils.IsHEOVariable to decide m_IsHEOVariable for each
        /// finalized node of an HSC or HSCZ model.
        /// </summary>
        public static List<string> m_lstHEOVarPrefix = new List<string>();
        private bool m_IsHEOVariable;
        private bool m_HEOVarSpecFixed;
        private string m_HEOSpecTypePath;
        public static int NumberOfTopHEOSubflowsheets = 0;
        /// <summary>
        /// Position of this node in m_lstTopHEOSubflowsheet, or -1 when it is not one of those
        /// subflowsheets. ProcessChildIDs reads it from the parent, and FinalizeNode reads it from
        /// the great-grandparent.
        /// </summary>
        private int m_IndexToTopHEOSubflowsheetList;
        private string m_Name;
        private string m_Path;
        /// <summary>
        /// Upper-case copy of m_Path, used as the key in CxsUtils.m_dicAOLCxsNodeAll.
        /// </summary>
        private string m_PathU;
        private bool m_IsLink;
        private bool m_IsLeaf;
        private bool m_HasChildren;
        private bool m_IsCalculatorOrUnder;
        private string m_Dimension;
        private string m_Units;
        /// <summary>
        /// Row and column resolved by FinalizeNode for a leaf. They fall back to 44 and 554 when
        /// there is no dimension or units, no matching model type, or a failed lookup.
        /// </summary>
        private int m_UnitRow;
        private int m_UnitCol;
        /// <summary>
        /// Holds an AOLObjectTypeEnum value cast to int. In the ACMF, AMRF and DYNF branch of
        /// FinalizeNode a child may overwrite its parent's value.
        /// </summary>
        private int m_ObjectType;
        private short m_SpecType;
        private CxsNodeValueType m_ValueType;
        private string m_Value;
        private string m_Status;
        private string m_Description;
        private string m_ContainerCategory;

        /// <summary>
        /// Type text of the node. Nearly every filter in ProcessChildIDs, SetSkipFlag and
        /// ExpandChildNodes and the value-type mapping compare against it exactly, with case
        /// sensitivity.
        /// </summary>
        private string m_NodeType;

        private bool m_IsContainer;
        private bool m_IsHierarchy;

        private AOLCxsNode m_Parent;
        /// <summary>
        /// A NodeTypeEnum value cast to short, chosen by FinalizeNode as SaveAsLeaf, SaveAsParent
        /// or SaveAsLinkToParent. CanBeRemoved reads it afterwards.
        /// </summary>
        private short m_NodeTypeInDB;

        //only names here(not full paths)
        private List<string> m_lstChildID;

        //contains all child ids, separated by newline character
        private string m_ChildIDs;
        /// <summary>
        /// Starts false. SetSkipFlag sets it to true at once and clears it only when no exclusion
        /// rule matches.
        /// </summary>
        private bool m_ShouldSkip;
        private double m_RealValue;
        private bool m_BooleanValue;
        private string m_StringValue;

        /// <summary>
        /// Once true, ExpandChildNodes returns immediately. A blank ChildIDs value sets it early,
        /// so nodes without children are never expanded.
        /// </summary>
        private bool m_ChildrenExpanded;
        /// <summary>
        /// Stays null until the first child is created, so code that reads Children or calls
        /// RemoveANode has to allow for null.
        /// </summary>
        private List<AOLCxsNode> m_Children;

        #endregion

        #region Construct function, initialize, and properties

        /// <summary>
        /// Lightweight constructor that skips Initialize, draws no ID, sets no parent and does not
        /// register in the shared dictionary. Fields it does not set keep their language defaults,
        /// such as a null Name and ID 0.
        /// </summary>
        public AOLCxsNode(string sPath, string sPathU, string sDescription)
        {
            m_Dimension = "";
            m_Units = "";
            m_ValueType = CxsNodeValueType.CX_NULL;
            m_Value = "";
            m_Status = "";
            m_Path = sPath;
            m_PathU = sPathU;
            m_Description = sDescription;
        }

        /// <summary>
        /// Tree-building constructor. Its level, parent and path come from ExpandChildNodes, which
        /// passes the parent's level plus one and the parent path combined with the child's name.
        /// </summary>
        public AOLCxsNode(int iLevel, AOLCxsNode xParent, string sPath, string sChildID)
        {
            // Runs first so the assignments below override its defaults, including its ID of -1.
            Initialize();

            Level = iLevel;

            m_Name = sChildID; //path relative ID

            m_Path = sPath; //absolute path
            // Only the first node created after NextID is reset to 0 receives ID 1. That node is
            // typed as Solver here, before FinalizeNode can reclassify it.
            m_ID = NextID;
            if (m_ID == 1)
            {
                m_ObjectType = (int)AOLObjectTypeEnum.Solver;
            }
            m_PathU = m_Path.ToUpper();
            m_Parent = xParent;
            
            // Dictionary.Add throws on a duplicate key, and the empty catch swallows it. A second
            // node with the same path in any letter case is still built and counted, but the
            // dictionary keeps pointing at the first one.
            try
            {
                m_NumberOfNodesCreated++;

                CxsUtils.m_dicAOLCxsNodeAll.Add(m_PathU, this);
            }
            catch (Exception)
            {
            }

        }


        //only called in constructor above
        private void Initialize()
        {
            // Sets every field to a known value. The "" strings let later code call Length,
            // StartsWith and Equals without null checks.
            m_NodeStatus = AOLCxsNodeStatusEnum.Created;
            m_ID = -1;
            m_XID = 0;
            m_IndexToTopHEOSubflowsheetList = -1;
            m_Level = -1;
            m_Name = ""; //simple, relative name
            m_Path = "";
            m_PathU = "";
            m_IsLink = false;
            m_IsLeaf = false;
            m_HasChildren = false;
            m_Dimension = "";
            m_Units = "";
            m_ValueType = CxsNodeValueType.CX_NULL;
            m_Value = "";
            m_Status = "";
            m_Description = "";
            m_IsCalculatorOrUnder = false;
            m_IsHierarchy = false;
            m_IsContainer = false;
            m_ContainerCategory = "";
            m_NodeType = "";
            // DefaultNone is the value that the ACMF, AMRF and DYNF branch of FinalizeNode checks
            // on a parent before assigning that parent a type.
            m_ObjectType = (int)AOLObjectTypeEnum.DefaultNone; //wait until we found out the object category by m_NodeType, then assign type again
            m_ChildIDs = "";
            m_lstChildID = null;
            m_Children = null;
            m_Parent = null;
            m_IsHEOVariable = false;
            m_HEOSpecTypePath = "";
            m_HEOVarSpecFixed = false;
            m_ShouldSkip = false;

        }

        public AOLCxsNodeStatusEnum NodeStatus
        {
            get { return m_NodeStatus; }
            set { m_NodeStatus = value; }
        }

        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        public int Level
        {
            get { return m_Level; }
            set { m_Level = value; }

        }

        public int XID
        {
            get { return m_XID; }
            set { m_XID = value; }
        }

        public bool IsHEOVariable
        {
            get { return m_IsHEOVariable; }
            set { m_IsHEOVariable = value; }
        }

        public bool HEOVarSpecFixed
        {
            get { return m_HEOVarSpecFixed; }
            set { m_HEOVarSpecFixed = value; }
        }

        public string HEOSpecTypePath
        {
            get { return m_HEOSpecTypePath; }
            set { m_HEOSpecTypePath = value; }
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }


        public string Path
        {
            get { return m_Path; }
            set { m_Path = value; }
        }

        public string PathU
        {
            get { return m_PathU; }
            set { m_PathU = value; }
        }

        public bool IsLink
        {
            get { return m_IsLink; }
            set { m_IsLink = value; }
        }

        public bool IsLeaf
        {
            get { return m_IsLeaf; }
            set { m_IsLeaf = value; }
        }

        public bool HasChildren
        {
            get { return m_HasChildren; }
            set { m_HasChildren = value; }
        }

        public bool IsCalculatorOrUnder
        {
            get { return m_IsCalculatorOrUnder; }
            set { m_IsCalculatorOrUnder = value; }
        }

        /// <summary>
        /// A null value is stored as "", so FinalizeNode can test Length without a null check.
        /// Units below follows the same rule.
        /// </summary>
        public string Dimension
        {
            get { return m_Dimension; }
            set
            {
                if (value == null)
                {
                    m_Dimension = "";
                }
                else
                {
                    m_Dimension = value;
                }
            }
        }

        public string Units
        {
            get { return m_Units; }
            set
            {
                if (value == null)
                {
                    m_Units = "";
                }
                else
                {
                    m_Units = value;
                }
            }
        }

        public int UnitRow
        {
            get { return m_UnitRow; }
            set { m_UnitRow = value; }
        }

        public int UnitCol
        {
            get { return m_UnitCol; }
            set { m_UnitCol = value; }
        }

        public int ObjectType
        {
            get { return m_ObjectType; }
            set { m_ObjectType = value; }
        }

        public short SpecType
        {
            get { return m_SpecType; }
            set { m_SpecType = value; }
        }

        public CxsNodeValueType ValueType
        {
            get { return m_ValueType; }
            set { m_ValueType = value; }
        }

        public string Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }

        public string Status
        {
            get { return m_Status; }
            set { m_Status = value; }
        }

        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        public string ContainerCategory
        {
            get { return m_ContainerCategory; }
            set { m_ContainerCategory = value; }
        }

        public string NodeType
        {
            get { return m_NodeType; }
            set { m_NodeType = value; }
        }

        public bool IsContainer
        {
            get { return m_IsContainer; }
            set { m_IsContainer = value; }
        }

        public bool IsHierarchy
        {
            get { return m_IsHierarchy; }
            set { m_IsHierarchy = value; }
        }

        public AOLCxsNode Parent
        {
            get { return m_Parent; }
        }

        public short NodeTypeInDB
        {
            get { return m_NodeTypeInDB; }
            set // set it after we found out other properties
            {
                m_NodeTypeInDB = value;
            }
        }

        /// <summary>
        /// Count of child names that survived ProcessChildIDs. It is 0 before that method creates
        /// the list and when every ID was filtered out. A failure is rethrown as an exception with
        /// the routine name, unlike the methods, which return errors.
        /// </summary>
        public int NumberOfNodesToBeExpanded
        {
            get
            {
                string sError = "";
                int iNumber = 0;

                try
                {
                    if (m_lstChildID != null)
                    {
                        iNumber = m_lstChildID.Count;
                    }
                }
                catch (Exception ex)
                {
                    sError = ex.Message + "\r\n" + ex.StackTrace;
                }

                if (sError.Length > 0)
                {
                    sError += "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();

                    throw new Exception(sError);
                }

                return iNumber;
            }
        }

        #endregion

        /// <summary>
        /// Write-only. The value is trimmed before it is stored. A blank value marks the node as
        /// already expanded, so ExpandChildNodes does nothing for it. A null value throws on Trim.
        /// </summary>
        public string ChildIDs
        {
            set
            {

                string sValue = value.Trim();

                if (string.IsNullOrEmpty(sValue))
                {
                    m_ChildrenExpanded = true;

                }

                m_ChildIDs = sValue;

            }
        }

        /// <summary>
        /// Turns the raw child IDs, which are separated by newlines, into m_lstChildID, in their
        /// original order and without case-insensitive duplicates. It drops IDs that start with one
        /// particular character, end in "?", or are listed attribute names. It also drops workbook,
        /// user-property and fluid-package paths. "EO Variable" survives only under a node named
        /// AOLConstants.Variables at a level of at most AOLConstants.LevelForTopHEOFlowsheet + 1
        /// whose parent is missing or is a top-level HysysEOTemplateOpObject. Each call appends to
        /// the existing list.
        /// </summary>
        public string ProcessChildIDs()
        {
            string sError = "";

            string sIDs;

            string[] sLines = null;
            Dictionary<string, string> dicIDU = null;

            try
            {
                sIDs = m_ChildIDs;

                // An empty string returns "" without creating the list, so
                // NumberOfNodesToBeExpanded reports 0 and ExpandChildNodes never gets this far.
                if (string.IsNullOrEmpty(sIDs)) { goto EndRoutine; }


                // The string is split on the characters in AOLConstants.CharArrayNewLineWOR. The
                // Trim below removes any whitespace left around each piece.
                sLines = sIDs.Split(AOLConstants.CharArrayNewLineWOR);

                dicIDU = new Dictionary<string, string>();

                if (m_lstChildID == null)
                {
                    m_lstChildID = new List<string>();
                }

                foreach (string sLine in sLines)
                {
                    string sID = sLine.Trim();

                    if (sID.StartsWith("Ì", StringComparison.InvariantCultureIgnoreCase))
                    {
                        continue;
                    }

                    int iLen = sID.Length;

                    if (iLen == 0)
                    {
                        continue;
                    }

                    // One over-long ID aborts the whole call with a localized message naming the
                    // ID and the parent path. IDs added before it stay in m_lstChildID.
                    if (iLen > AOLConstants.MaxNodeTextLength)
                    {
                        sError = string.Format(AOLLocalization.Properties.Resources.NodeTextExceededMaximumAllowedLengthOf, sID, AOLConstants.MaxNodeTextLength.ToString());
                        sError += string.Format(AOLLocalization.Properties.Resources.ParentPath, m_Path);

                        goto EndRoutine;
                    }

                    string sIDU = sID.ToUpper();

                    if (sIDU.Length == 0)
                    {
                        continue;
                    }

                    // The upper-case key removes duplicates without regard to case, and the first
                    // spelling wins. For "Feed", "FEED" the list gets only "Feed". The key is
                    // recorded before the filters below, so a later duplicate is dropped even if
                    // the first one was filtered out.
                    if (dicIDU.ContainsKey(sIDU))
                    {
                        continue;
                    }
                    dicIDU.Add(sIDU, sID);

                    if (sID.EndsWith("?", StringComparison.InvariantCultureIgnoreCase))
                    {
                        continue;
                    }

                    // The attribute set holds upper-case names, so it is checked with sIDU rather
                    // than sID.
                    if (CxsUtils.m_hsHEOVarAttributeU.Contains(sIDU))
                    {
                        continue;
                    }

                    //EO variables are only expanded under a 'top level' HEO subflowsheet
                    if (sID == "EO Variable" && !(m_Name == AOLConstants.Variables && m_Level <= (AOLConstants.LevelForTopHEOFlowsheet + 1) && (m_Parent == null || (m_Parent.m_IndexToTopHEOSubflowsheetList >= 0 && m_Parent.NodeType == "HysysEOTemplateOpObject"))))
                    {
                        continue;
                    }

                    // A child whose combined path comes back empty is dropped, so ExpandChildNodes
                    // never builds a node for it.
                    string sFullPath = CxsPath.CombinePathAndId(m_Path, sID);

                    if (sFullPath.Length == 0)
                    {
                        continue;
                    }

                    // These three paths are also skip rules in SetSkipFlag. Excluding them here
                    // means their nodes are never created at all.
                    if (sFullPath.EndsWith(".Workbook", StringComparison.InvariantCultureIgnoreCase) || sFullPath.Equals("Top.appModel.Basis.User Properties", StringComparison.InvariantCultureIgnoreCase) || sFullPath.Equals("Top.appModel.Basis.Fluid Packages", StringComparison.InvariantCultureIgnoreCase))
                    {
                        continue;
                    }

                    // The list is created before the loop, so it is empty when every ID is filtered
                    // out. NumberOfNodesToBeExpanded then reports 0.
                    if (m_lstChildID == null)
                    {
                        m_lstChildID = new List<string>();
                    }
                    m_lstChildID.Add(sID);
                }

            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();

            }

            return sError;
        }
        public bool ShouldSkip
        {
            get { return m_ShouldSkip; }
        }

        /// <summary>
        /// Decides whether this node should be left out. m_ShouldSkip starts as true, and every
        /// jump to EndRoutine keeps it that way. Only a node that passes every check reaches the
        /// line that clears it. An exception also leaves the node marked as skipped and returns the
        /// error.
        /// </summary>
        private string SetSkipFlag()
        {
            string sError = "";

            // The parent and grandparent types stay "" when those nodes do not exist. Checks based
            // on ancestors then simply fail to match near the root instead of throwing.
            string sParentNodeType = "";
            string sParentParentNodeType = "";

            m_ShouldSkip = true;

            try
            {
                if (m_Parent != null)
                {
                    sParentNodeType = m_Parent.NodeType;
                    if (m_Parent.Parent != null)
                    {
                        sParentParentNodeType = m_Parent.Parent.NodeType;
                    }
                }

                // Among data node types, only the one named "Edited Compositions" is skipped by
                // this rule.
                if (CxsUtils.m_hsDataNodeType.Contains(m_NodeType))
                {
                    if (m_Name == "Edited Compositions")
                    {
                        goto EndRoutine;
                    }
                }

                // Under parents whose type is listed in m_hsRefSYSRector, three names are skipped
                // only with a specific node type, and "Variable Values" only when its NodeType is
                // empty.
                if (CxsUtils.m_hsRefSYSRector.Contains(sParentNodeType))
                {
                    if (m_Name == "Variable Name")
                    {
                        if (m_NodeType == "Matrix(Real)")
                        {
                            goto EndRoutine;
                        }
                    }
                    else if (m_Name == "Variable Values")
                    {
                        if (m_NodeType.Length == 0)
                        {
                            goto EndRoutine;
                        }
                    }
                    else if (m_Name == "Variable Units of Measure")
                    {
                        if (m_NodeType == "Matrix(Real)")
                        {
                            goto EndRoutine;
                        }
                    }
                }
                else if (sParentNodeType == "FractOpObject")
                {
                    if (m_Name == "Bottoms Fractions")
                    {
                        if (m_NodeType == "Matrix(Real)")
                        {
                            goto EndRoutine;
                        }
                    }
                    else if (m_Name == "Overhead Fractions")
                    {
                        if (m_NodeType == "Cube(Real)")
                        {
                            goto EndRoutine;
                        }
                    }
                }
                else if (sParentNodeType == "ManipulatorOpObject")
                {
                    if (m_NodeType == "Cube(Real)")
                    {
                        if (m_Name == "Shift Props: Product(Components)")
                        {
                            goto EndRoutine;
                        }

                        if (m_Name == "Shift Props: Feed(Components)")
                        {
                            goto EndRoutine;
                        }
                    }
                }

                // The name is compared without regard to case. The node is skipped only when it is
                // an I/O switch or sits in the DATA container category.
                if (m_Name.Equals("CC Nodes", StringComparison.InvariantCultureIgnoreCase))
                {
                    if (m_NodeType == "I/O Switch" || m_ContainerCategory == "DATA")
                    {
                        goto EndRoutine;
                    }
                }

                if (!m_IncludePerformanceTables)
                {
                    if (m_NodeType == "Cube(Real)")
                    {
                        if (CxsUtils.m_hsPerformanceTable.Contains(m_Name))
                        {
                            goto EndRoutine;
                        }
                    }
                }

                // Which names count as component-wise depends on the node's shape. Cube and matrix
                // real names come from sets, and the two string shapes each have one fixed name.
                if (!m_IncludeComponentWiseInfo)
                {
                    if (m_NodeType == "Cube(Real)")
                    {
                        if (CxsUtils.m_hsCubeRealComponentWiseNode.Contains(m_Name))
                        {
                            goto EndRoutine;
                        }
                    }
                    else if (m_NodeType == "Matrix(Real)")
                    {
                        if (CxsUtils.m_hsMatrixRealComponentWiseNode.Contains(m_Name))
                        {
                            goto EndRoutine;
                        }
                    }
                    else if (m_NodeType == "Cube(String)")
                    {
                        if (m_Name == "Inlet & Draw Names")
                        {
                            goto EndRoutine;
                        }
                    }
                    else if (m_NodeType == "Matrix(String)")
                    {
                        if (m_Name == "Component Name")
                        {
                            goto EndRoutine;
                        }
                    }

                }

                if (CxsUtils.m_hsNodeTypeToSkip.Contains(m_NodeType))
                {
                    goto EndRoutine;
                }

                // A non-empty grandparent type implies that m_Parent exists, so m_Parent.Name is
                // safe to read here.
                if (!m_IsLeaf)
                {
                    if (sParentParentNodeType == "AirCoolerOpObject")
                    {
                        if (m_Parent.Name == "Performance Table")
                        {
                            goto EndRoutine;
                        }
                    }
                }

                if (m_Name == "Object is Ignored in Calculations" && m_NodeType == "Enum")
                {
                    goto EndRoutine;
                }
                else if (m_Name == "Object exists (for testing NULL attachments)" && m_NodeType == "Real")
                {
                    goto EndRoutine;
                }
                else if (m_Name == "AllRecords" && m_NodeType == "Array")
                {
                    goto EndRoutine;
                }
                else if (m_Name == "Owner Flowsheet" && CxsUtils.m_hsUnitOpsStreams.Contains(sParentParentNodeType))
                {
                    goto EndRoutine;
                }

                // Recomputes the same parent type as at the start of the method, for the checks
                // that follow.
                if (m_Parent == null) { sParentNodeType = ""; } else { sParentNodeType = m_Parent.NodeType; }

                if (m_Name.Length == 0)
                {
                    goto EndRoutine;
                }

                if (m_Name.StartsWith("Attached ", StringComparison.InvariantCultureIgnoreCase))
                {
                    goto EndRoutine;
                }

                if (m_Path.EndsWith(".Workbook", StringComparison.InvariantCultureIgnoreCase))
                {
                    goto EndRoutine;
                }

                if (m_Name.Equals("SHAREDDATA", StringComparison.InvariantCultureIgnoreCase))
                {
                    goto EndRoutine;
                }

                // Skips any node that sits below an AllRecords segment, while the earlier rule
                // handles an AllRecords array itself.
                if (m_Path.IndexOf(".AllRecords.", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    goto EndRoutine;
                }

                // Link nodes are always skipped, whatever their name or type.
                if (m_IsLink)
                {
                    goto EndRoutine;
                }

                if (m_Path.Equals("Top.appModel.Basis.User Properties", StringComparison.InvariantCultureIgnoreCase))
                {
                    goto EndRoutine;
                }

                if (m_Path.Equals("Top.appModel.Basis.Fluid Packages", StringComparison.InvariantCultureIgnoreCase))
                {
                    goto EndRoutine;
                }

                // The parent-type exclusions need a parent type. Nodes without a parent, or whose
                // parent has an empty type, never reach them.
                if (!string.IsNullOrEmpty(sParentNodeType))
                {
                    if (AOLSystemHelper.IsNodeToExclude(m_ModelType, sParentNodeType, m_Name))
                    {
                        goto EndRoutine;
                    }

                    // Name "Engine" is compared without regard to case, and all four conditions
                    // must hold for the node to be skipped.
                    if (string.Compare(m_Name, "Engine", true) == 0 && sParentNodeType == "Hierarchy" && m_NodeType == "I/O Switch" && m_ContainerCategory == "BLOCK")
                    {
                        goto EndRoutine;
                    }
                }

                m_ShouldSkip = false;

            }
            catch (Exception err)
            {
                sError = err.Message + "\r\n" + err.StackTrace;
            }

        EndRoutine:

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
            }

            return sError;
        }

        public double RealValue
        {
            get { return m_RealValue; }
            set { m_RealValue = value; }
        }

        public bool BooleanValue
        {
            get { return m_BooleanValue; }
            set { m_BooleanValue = value; }
        }

        public string StringValue
        {
            get { return m_StringValue; }
            set { m_StringValue = value; }
        }

        public bool ChildrenExpanded
        {
            get { return m_ChildrenExpanded; }
            set { m_ChildrenExpanded = value; }
        }

        public List<AOLCxsNode> Children
        {
            get { return m_Children; }
        }

        /// <summary>
        /// A leaf can be removed only after it is saved. A non-leaf can be removed when it is
        /// skipped, or when it is saved and either stored as a link to its parent or expanded with
        /// no children. Any other unsaved non-leaf returns false.
        /// </summary>
        public bool CanBeRemoved
        {
            get
            {
                bool bRemove = false;

                if (m_IsLeaf)
                {
                    bRemove = (m_NodeStatus == AOLCxsNodeStatusEnum.SavedToDB);

                }
                else
                {
                    if (m_ShouldSkip)
                    {
                        bRemove = true;
                        // We remove anything we decide it should skip.
                    }

                    //these conditions are matched in this state
                    //1) ! leaf node
                    //2) node has been saved to db before
                    else if (m_NodeStatus == AOLCxsNodeStatusEnum.SavedToDB)
                    {
                        // When the node is expanded, the null test on m_Children comes first. That
                        // is why the Count check on the next branch is only reached with a
                        // non-null list.
                        if (m_NodeTypeInDB == (short)NodeTypeEnum.SaveAsLinkToParent || (m_ChildrenExpanded && m_Children == null))
                        {

                            bRemove = true;
                        }
                        else if (m_ChildrenExpanded && m_Children.Count <= 0)
                        {
                            bRemove = true;
                        }


                    }
                }

                return bRemove;
            }

        }

        // Final call to get the node ready to save to database
        public string FinalizeNode()
        {
            // IsLeaf takes precedence over HasChildren when the storage type is chosen. Leaves get
            // value type, units, spec and name cleanup, while parents get an object type and their
            // filtered child list. Every node then gets its skip flag and the subflowsheet
            // bookkeeping. Any error returns early, leaving NodeStatus unchanged and the ready
            // counter not incremented.
            string sError = "";
            string sParentNodeType = "";

            // Fallback unit row and column. They stay in place when the node has no dimension or
            // units, or no lookup matches.
            int iRow = 44;
            int iCol = 554;
            AOLObjectTypeEnum eObjectType = AOLObjectTypeEnum.Others;

            try
            {
                if (m_Parent == null)
                {
                    sParentNodeType = "";
                }
                else
                {
                    sParentNodeType = m_Parent.NodeType;
                }

                if (m_IsLeaf)
                {
                    // The status "Calculated" is what VariableStatus2SpecType later turns into
                    // this leaf's spec type.
                    if (m_IsCalculatorOrUnder)
                    {
                        m_Status = "Calculated";
                    }

                    m_NodeTypeInDB = (short)NodeTypeEnum.SaveAsLeaf;
                }
                else if (m_HasChildren)
                {
                    m_NodeTypeInDB = (short)NodeTypeEnum.SaveAsParent;
                }
                else
                {
                    m_NodeTypeInDB = (short)NodeTypeEnum.SaveAsLinkToParent;
                }

                if (m_NodeTypeInDB == (short)NodeTypeEnum.SaveAsLeaf)
                {
                    sError = SetValueType();

                    if (sError != "")
                    {
                        goto EndRoutine;
                    }

                    // A vapour-fraction dimension with blank units is rewritten through ref
                    // parameters, so the lookup below sees the converted dimension and units.
                    if (m_ModelType == ModelTypeEnum.HSC || m_ModelType == ModelTypeEnum.HSCZ)
                    {
                        if (m_Dimension == "Vapour Fraction" && String.IsNullOrWhiteSpace(m_Units))
                        {
                            sError = UnitsGroup.HYSYSVapourFractionToUOMSystemString(ref m_Dimension, ref m_Units);
                            if (sError != "")
                            {
                                goto EndRoutine;
                            }
                        }

                    }

                    //if there's no dimension, no need to look up in the unit system
                    if (m_Dimension.Length > 0 && m_Units.Length > 0)
                    {
                        // Each model family uses its own lookup. A failed lookup is not treated as
                        // an error: the error is cleared and 44/554 are restored, because the out
                        // parameters may already have been overwritten.
                        if (m_ModelType == ModelTypeEnum.HSC || m_ModelType == ModelTypeEnum.HSCZ)
                        {
                            sError = m_ProjInfo.theUnitsGroup.GetUnitRowColByHYSYSDimensionUName(m_Dimension, m_Units, out iRow, out iCol);

                            if (sError.Length > 0)
                            {
                                sError = "";
                                iRow = 44;
                                iCol = 554;
                            }

                        }
                        else if (m_ModelType == ModelTypeEnum.BKP || m_ModelType == ModelTypeEnum.APW || m_ModelType == ModelTypeEnum.APWZ)
                        {
                            sError = m_ProjInfo.theUnitsGroup.GetUnitRowColBySysUTNameSysUName(m_Dimension, m_Units, out iRow, out iCol);

                            if (sError.Length > 0)
                            {
                                sError = "";
                                iRow = 44;
                                iCol = 554;
                            }

                        }
                        else if (m_ModelType == ModelTypeEnum.ACMF || m_ModelType == ModelTypeEnum.AMRF || m_ModelType == ModelTypeEnum.DYNF)
                        {
                            sError = m_ProjInfo.theUnitsGroup.GetUnitRowColByACMDimensionUName(m_Dimension, m_Units, out iRow, out iCol);

                            if (sError.Length > 0)
                            {
                                sError = "";
                                iRow = 44;
                                iCol = 554;
                            }
                        }
                        else if (m_ModelType == ModelTypeEnum.EDR)
                        {
                            sError = m_ProjInfo.theUnitsGroup.GetUnitRowColByEDRDimensionUName(m_Dimension, m_Units, out iRow, out iCol);

                            if (sError.Length > 0)
                            {
                                sError = "";
                                iRow = 44;
                                iCol = 554;
                            }
                        }

                    }



                    // The row and column are stored for every leaf, including the default pair
                    // when no lookup ran.
                    m_UnitRow = iRow;
                    m_UnitCol = iCol;

                    AOLSpecEnum eSpec;

                    // An unrecognized status is a hard error. The message is prefixed with the
                    // variable's path so the failing node can be found.
                    sError = TypeUtils.VariableStatus2SpecType(m_Status, out eSpec);

                    if (sError.Length > 0)
                    {
                        sError = AOLLocalization.Properties.Resources.VariablePath + m_Path + "\r\n" + sError;

                        goto EndRoutine;
                    }

                    m_SpecType = (short)eSpec;

                    // Quotes around the name are stripped in place. The node's Name changes from
                    // here on.
                    sError = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref m_Name);

                    if (sError.Length > 0)
                    {
                        goto EndRoutine;
                    }

                }
                else if (m_NodeTypeInDB == (short)NodeTypeEnum.SaveAsParent)
                {
                    // Only parents under unit-op or stream types, or a "My SubFlowsheet" under a
                    // subflowsheet type, are classified. If the lookup fails, a node under
                    // "Streams" becomes OperationalModel and any other node becomes Operation.
                    if (m_ModelType == ModelTypeEnum.HSC || m_ModelType == ModelTypeEnum.HSCZ)
                    {
                        if (CxsUtils.m_hsUnitOpsStreams.Contains(sParentNodeType) || (m_Name == "My SubFlowsheet" && CxsUtils.m_hsHYSYSSubflowsheetType.Contains(sParentNodeType)))
                        {
                            sError = AOLSystemHelper.GetHYSYSObjectTypeFromNodeType(m_Name, m_NodeType, out eObjectType);

                            if (sError.Length > 0)
                            {
                                sError = "";
                                //default
                                if (sParentNodeType == "Streams")
                                {
                                    m_ObjectType = (int)AOLObjectTypeEnum.OperationalModel;
                                }
                                else
                                {
                                    m_ObjectType = (int)AOLObjectTypeEnum.Operation;
                                }
                            }
                            else
                            {
                                m_ObjectType = (int)eObjectType;
                            }
                        }
                    }
                    else if (m_ModelType == ModelTypeEnum.BKP || m_ModelType == ModelTypeEnum.APW || m_ModelType == ModelTypeEnum.APWZ)
                    {
                        // A Hierarchy node becomes ModelObject. Otherwise the parent's STREAM,
                        // BLOCK or SENSOR type decides, and any other parent leaves ObjectType
                        // unchanged.
                        if (m_NodeType.Equals("Hierarchy", StringComparison.InvariantCultureIgnoreCase))
                        {
                            m_ObjectType = (int)AOLObjectTypeEnum.ModelObject;
                        }
                        else if (sParentNodeType == "STREAM")
                        {
                            m_ObjectType = (int)AOLObjectTypeEnum.OperationalModel;
                        }
                        else if (sParentNodeType == "BLOCK")
                        {
                            m_ObjectType = (int)AOLObjectTypeEnum.Operation;
                        }
                        else if (sParentNodeType == "SENSOR")
                        {
                            m_ObjectType = (int)AOLObjectTypeEnum.Measurement;
                        }

                        // Paths of AI model types are collected once each in the shared
                        // ConfigUtils.m_lstPathToAIBlock. ExpandChildNodes adds to the same list
                        // for HSC and HSCZ data-driven models.
                        if (CxsUtils.m_hsAPlusAIModelType.Contains(m_NodeType))
                        {
                            if (ConfigUtils.m_lstPathToAIBlock.Contains(m_Path) == false)
                            {
                                ConfigUtils.m_lstPathToAIBlock.Add(m_Path);
                            }
                        }
                    }
                    else if (m_ModelType == ModelTypeEnum.ACMF || m_ModelType == ModelTypeEnum.AMRF || m_ModelType == ModelTypeEnum.DYNF)
                    {
                        // In this branch a child can classify its parent. The first child in the
                        // BLOCK, STREAM or SENSOR category sets the parent's type, and later
                        // children find the parent no longer DefaultNone and leave it alone.
                        if (m_IsHierarchy && m_NodeType != "appModel" && m_NodeType != "Flowsheet")
                        {
                            m_ObjectType = (int)AOLObjectTypeEnum.ModelObject;
                        }
                        else if (m_Parent != null && m_Parent.Parent != null && m_Parent.ObjectType == (int)AOLObjectTypeEnum.DefaultNone && (m_Parent.ContainerCategory == "FLOWSHEET" || m_Parent.Parent.ObjectType == (int)AOLObjectTypeEnum.ModelObject))
                        {
                            if (m_ContainerCategory == "BLOCK")
                            {
                                m_Parent.ObjectType = (int)AOLObjectTypeEnum.Operation;
                            }
                            else if (m_ContainerCategory == "STREAM")
                            {
                                m_Parent.ObjectType = (int)AOLObjectTypeEnum.OperationalModel;
                            }
                            else if (m_ContainerCategory == "SENSOR")
                            {
                                m_Parent.ObjectType = (int)AOLObjectTypeEnum.Measurement;
                            }
                        }
                    }
                    else if (m_ModelType == ModelTypeEnum.EDR)
                    {
                        if (sParentNodeType == "appModel")
                        {
                            m_ObjectType = (int)AOLObjectTypeEnum.Operation;
                        }
                    }

                    // Only SaveAsParent nodes build m_lstChildID. ExpandChildNodes iterates that
                    // list, so it relies on this call having run first.
                    sError = ProcessChildIDs(); //work out all the children ids
                    if (sError.Length > 0)
                    {
                        goto EndRoutine;
                    }
                }

                // Runs for every storage type, after classification, so the skip decision can use
                // the final ContainerCategory, NodeType and IsLeaf values.
                sError = SetSkipFlag();

                if (sError.Length > 0)
                {
                    goto EndRoutine;
                }

                // The bookkeeping below runs only for HSC and HSCZ models, and only when at least
                // one top-level subflowsheet has been registered.
                if (NumberOfTopHEOSubflowsheets > 0)
                {
                    if (m_ModelType == ModelTypeEnum.HSC || m_ModelType == ModelTypeEnum.HSCZ)
                    {
                        sError = HYSYSModelUtils.IsHEOVariable(m_Path, m_lstHEOVarPrefix, out m_IsHEOVariable);
                        if (sError != "")
                        {
                            goto EndRoutine;
                        }

                        if (m_IsHEOVariable)
                        {
                            // The spec-type path is the grandparent's path, then "EO Variable Spec
                            // Type", then this node's name. This needs a grandparent; without one
                            // the exception is returned as an error.
                            m_HEOSpecTypePath = CxsPath.CombinePathAndId(m_Parent.Parent.Path, "EO Variable Spec Type");
                            m_HEOSpecTypePath = CxsPath.CombinePathAndId(m_HEOSpecTypePath, m_Name);
                        }

                        if (m_Level > 3)
                        {
                            if (string.Compare(m_NodeType, "HysysEOTemplateOpObject", false) == 0)
                            {
                                sError = "";
                            }
                            else if (m_Name == "EO Variable" && m_Parent.Name == "Variables")
                            {
                                sError = "";
                            }
                        }

                        int iIndex;
                        int iSub;
                        int iPre;
                        // A SaveAsParent HysysEOTemplateOpObject at the top subflowsheet level
                        // records where its name appears in m_lstTopHEOSubflowsheet. The first
                        // match wins, and no match leaves -1.
                        if (m_Level == (AOLConstants.LevelForTopHEOFlowsheet)) //Keep track of the place of a top level HEO subflowsheet in the list
                        {
                            if ((m_NodeTypeInDB == (short)NodeTypeEnum.SaveAsParent) && (string.Compare(m_NodeType, "HysysEOTemplateOpObject", false) == 0))
                            {
                                for (iIndex = 0; iIndex < NumberOfTopHEOSubflowsheets; iIndex++)
                                {
                                    if (string.Compare(m_Name, m_lstTopHEOSubflowsheet[iIndex]) == 0)
                                    {
                                        m_IndexToTopHEOSubflowsheetList = iIndex;
                                        break;
                                    }
                                }

                            }

                        }
                        else if (m_Level == 7)
                        {

                            if (m_NodeTypeInDB == (short)NodeTypeEnum.SaveAsLeaf)
                            {

                                if (string.Compare(m_Parent.Name, "EO Variable", false) == 0)
                                {
                                    // A level-7 leaf under "EO Variable", itself under
                                    // "Variables", inside a registered top-level subflowsheet,
                                    // gets the next XID for that subflowsheet. If
                                    // m_lstPreviousXID[2] is 10, this leaf gets 11, the entry
                                    // becomes 11, and the next such leaf gets 12.
                                    iSub = m_Parent.Parent.Parent.m_IndexToTopHEOSubflowsheetList;

                                    if (iSub >= 0 && string.Compare(m_Parent.Parent.Name, "Variables", false) == 0)
                                    {
                                        iPre = m_lstPreviousXID[iSub];
                                        iPre++;
                                        m_XID = iPre;
                                        m_lstPreviousXID[iSub] = iPre;
                                    }

                                }

                            }
                        }

                    }

                }

                // Reached only when every earlier step succeeded.
                m_NodeStatus = AOLCxsNodeStatusEnum.ReadyToBeSavedToDB;

                m_NumberOfNodesReadyToBeSavedToDB++;

            }
            catch (Exception err)
            {
                sError = err.Message + "\r\n" + err.StackTrace;
            }

        EndRoutine:

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
            }

            return sError;
        }

        #region Private routines and methods

        /// <summary>
        /// Removes the first matching entry from Children. A node that is not present is not an
        /// error. A null Children list throws, and that is returned as the error.
        /// </summary>
        public string RemoveANode(AOLCxsNode xNode)
        {
            string sError = "";

            try
            {
                m_Children.Remove(xNode);

            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
            }

            return sError;
        }

        /// <summary>
        /// Creates one child node for each entry in m_lstChildID, at this node's level plus one,
        /// and each child registers itself in the shared dictionary. The list comes from
        /// ProcessChildIDs. If ChildIDs is non-empty but the list was never built, the loop throws
        /// and the error is returned without marking the node expanded.
        /// </summary>
        public string ExpandChildNodes()
        {
            string sError = "";

            string sChildPath;
            AOLCxsNode xChild;

            try
            {
                if (m_ChildrenExpanded)
                {
                    goto EndRoutine;
                }

                if (string.IsNullOrEmpty(m_ChildIDs))
                {
                    m_ChildrenExpanded = true;

                    goto EndRoutine;
                }

                // Checked once outside the loop. When the shared list is empty, the regex filter
                // below is not run for any child.
                Boolean isValidated = AOLConstants.m_lstVariablesToSkipDuringOff2On.Count > 0;

                bool bSkip = false;

                foreach (string sChild in m_lstChildID)
                {

                    sChildPath = BelneLia.AspenCxs.CxsPath.CombinePathAndId(m_Path, sChild);

                    if (sChildPath.Length == 0)
                    {
                        continue;
                    }

                    // The node-type branches come before the model-type branches in one else-if
                    // chain. The model-family filters therefore never run for these operation
                    // types.
                    if ((m_NodeType.Equals("VisbreakerOpObject") || m_NodeType.Equals("FCCReactorSectionObject") || m_NodeType.Equals("FCCOpObject")))
                    {
                        if (sChild.StartsWith("Active Factor Set ", StringComparison.InvariantCultureIgnoreCase))
                        {
                            continue;
                        }
                    }
                    else if (m_NodeType.Equals("HCROpObject"))
                    {
                        if (sChild.Equals("Fractionator Top Index Tuning Factor", StringComparison.InvariantCultureIgnoreCase))
                        {
                            continue;
                        }

                        if (sChild.Equals("Fractionator Bottom Index Tuning Factor", StringComparison.InvariantCultureIgnoreCase))
                        {
                            continue;
                        }

                    }
                    else if (m_ModelType == ModelTypeEnum.BKP || m_ModelType == ModelTypeEnum.APW || m_ModelType == ModelTypeEnum.APWZ)
                    {
                        if (m_Parent != null)
                        {
                            if (m_Parent.NodeType == "BatchSep")
                            {
                                // A BatchSep parent changes two static settings in AOLConstants,
                                // and this method never restores them.
                                AOLConstants.MaxNumberOfNodesPerBatch = 1;
                                AOLConstants.m_HasBatchSep = true;

                            }

                            if (sChildPath.EndsWith(".Input.SSXML", StringComparison.InvariantCultureIgnoreCase) && sChildPath.Contains(".Subobjects."))
                            {
                                continue;
                            }
                        }

                        if (sChild == "CC Nodes" && (m_Parent != null && CxsUtils.m_hsCCNodesGreatParent.Contains(m_Parent.NodeType)))
                        {
                            continue;
                        }
                    }
                    else if (m_ModelType == ModelTypeEnum.HSC || m_ModelType == ModelTypeEnum.HSCZ)
                    {
                        // Names in m_hsEONodeName are kept at level 5 only when
                        // ConfigUtils.m_IncludeTopLevelEOVars is true. Under a node named
                        // "Variables" at any other level they are always dropped.
                        if (CxsUtils.m_hsEONodeName.Contains(sChild))
                        {
                            if (m_Level == 5)
                            {
                                if (ConfigUtils.m_IncludeTopLevelEOVars == false)
                                {
                                    continue;
                                }
                            }
                            else if (m_Name == "Variables")
                            {
                                continue;
                            }
                        }

                        if (m_NodeType == "SimCaseObject")
                        {
                            if (sChild == "Notes Manager")
                            {
                                continue;
                            }

                            if (sChild == "Snapshot Manager")
                            {
                                continue;
                            }

                        }
                        else if (CxsUtils.m_hsRefSYSRector.Contains(m_NodeType))
                        {
                            if (CxsUtils.m_hsRefSYSNodeToSkip.Contains(sChild))
                            {
                                continue;
                            }
                        }
                        else if (m_NodeType == "Ext.DataDrivenModel" && string.Compare(sChild, "Extension Name", true) == 0)
                        {
                            if (ConfigUtils.m_lstPathToAIBlock.Contains(m_Path) == false)
                            {
                                ConfigUtils.m_lstPathToAIBlock.Add(m_Path);
                            }
                        }

                        // Further filters depend on whether the parent is UnitOps or Streams, with
                        // separate skip sets for each.
                        if (m_Parent != null)
                        {
                            if (m_Parent.NodeType == "UnitOps")
                            {

                                if (CxsUtils.m_hsHYSYSUnitOpsNodeToSkip.Contains(sChild))
                                {
                                    continue;
                                }

                                if (!m_IncludePerformanceTables)
                                {
                                    if (CxsUtils.m_hsUnitOpsPerfTableNode.Contains(sChild))
                                    {
                                        continue;
                                    }
                                }

                            }
                            else if (m_Parent.NodeType == "Streams" && CxsUtils.m_hsHYSYSStreamNodeToSkip.Contains(sChild))
                            {
                                continue;
                            }
                        }
                    }

                    // Each entry is used as a regular-expression pattern against the full child
                    // path, ignoring case. One match drops the child. An invalid pattern throws,
                    // and that is returned as the error.
                    if (isValidated)
                    {
                        bSkip = false;
                        foreach (string strVariablesToSkip in AOLConstants.m_lstVariablesToSkipDuringOff2On)
                        {
                            if (Regex.IsMatch(sChildPath, strVariablesToSkip, RegexOptions.IgnoreCase))
                            {
                                bSkip = true;
                                break;
                            }
                        }
                        if (bSkip == true) continue;
                    }


                    if (m_ModelType == ModelTypeEnum.EDR)
                    {
                        // In EDR models, child names that contain a semicolon are not expanded.
                        if (sChild.IndexOf(';') >= 0) //exclude the ';' child node
                        {
                            continue;
                        }
                    }

                    xChild = new AOLCxsNode(m_Level + 1, this, sChildPath, sChild);

                    if (m_Children == null)
                    {
                        m_Children = new List<AOLCxsNode>();
                    }

                    m_Children.Add(xChild);

                }

                // Set only after the loop completes. If the loop throws, children created so far
                // stay in m_Children and the node is not marked expanded.
                m_ChildrenExpanded = true;

            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
            }

            return sError;
        }

        /// <summary>
        /// Maps the four scalar type names to value types. Any other NodeType leaves m_ValueType as
        /// it was, CX_NULL by default. A string value has its line breaks replaced by spaces so a
        /// snapshot line stays on one line. A null Value throws here and is returned as the error.
        /// </summary>
        private string SetValueType()
        {
            string sError = "";

            try
            {
                switch (m_NodeType)
                {
                    case "Integer":
                        {
                            m_ValueType = CxsNodeValueType.CX_INT;

                            break;
                        }
                    case "Real":
                        {
                            m_ValueType = CxsNodeValueType.CX_REAL;

                            break;
                        }
                    case "Boolean":
                        {
                            m_ValueType = CxsNodeValueType.CX_BOOL;

                            break;
                        }
                    case "String":
                        {
                            m_ValueType = CxsNodeValueType.CX_STRING;

                            m_Value = m_Value.Replace("\r\n", " ");
                            m_Value = m_Value.Replace("\r", " ");
                            m_Value = m_Value.Replace("\n", " ");

                            break;
                        }
                }

            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
            }

            return sError;
        }

        #endregion

        #region Methods for saving snapshot lines

        /// <summary>
        /// Runs the same leaf steps as FinalizeNode: value type, spec type from the status, and
        /// unquoting the name. It does no unit lookup, storage-type choice or skip check, and
        /// changes no status or counter.
        /// </summary>
        public string FinalizeNodeForSnapshot()
        {
            string sError = "";

            try
            {
                sError = SetValueType();

                if (sError != "")
                {
                    goto EndRoutine;
                }

                AOLSpecEnum eSpec;

                sError = TypeUtils.VariableStatus2SpecType(m_Status, out eSpec);

                if (sError.Length > 0)
                {
                    sError = AOLLocalization.Properties.Resources.VariablePath + m_Path + "\r\n" + sError;

                    goto EndRoutine;
                }

                m_SpecType = (short)eSpec;

                sError = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref m_Name);

                if (sError.Length > 0)
                {
                    goto EndRoutine;
                }

            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }


        EndRoutine:

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
            }

            return sError;
        }

        /// <summary>
        /// The column order must match ToSnapshotLine: seven fields joined with
        /// AOLConstants.StringSemicolon. The Name column holds each node's full path.
        /// </summary>
        public static string HeadingForSnapshot(out string sLine)
        {
            string sError = "";

            sLine = "";

            try
            {
                List<string> aList = new List<string>();
                aList.Add("Name");
                aList.Add("Description");

                aList.Add("Dimension");
                aList.Add("UOM");

                aList.Add("ValueType");
                aList.Add("Value");
                aList.Add("SpecType");

                sLine = string.Join(AOLConstants.StringSemicolon, aList);

            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;

            }

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
            }

            return sError;
        }

        /// <summary>
        /// Path, description and string values are wrapped in double quotes. Dimension, units,
        /// numbers and the spec type are written as they are. For example, a real node gives its
        /// quoted path, its quoted description, the dimension, the units, the value-type code, the
        /// value and the spec code.
        /// </summary>
        public string ToSnapshotLine(out string sLine)
        {
            string sError = "";

            sLine = "";

            try
            {
                List<string> aList = new List<string>();
                aList.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_Path));
                aList.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_Description));

                aList.Add(m_Dimension);
                aList.Add(m_Units);

                // The value type is written as its numeric code, not its name, so readers of the
                // snapshot must map it back.
                aList.Add(((short)m_ValueType).ToString());

                if (m_ValueType == CxsNodeValueType.CX_STRING)
                {
                    aList.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_Value));
                }
                else
                {
                    aList.Add(m_Value);
                }

                aList.Add(m_SpecType.ToString());

                sLine = string.Join(AOLConstants.StringSemicolon, aList);

            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;

            }

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
            }

            return sError;
        }

        #endregion

    }


}
