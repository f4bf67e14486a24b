/*
 * Holds one node of a model variable tree: its id and parent id, display text and description,
 * value and unit labels with their row and column indices, object cross-reference data and bound
 * settings. Every constructor first calls Initialize, which blanks the text, value and units and
 * zeroes the node type. It then copies its own arguments over those fields. The static NextID
 * counter is shared by all instances and can supply sequential ids, but the constructors take the
 * id as an argument and never read the counter themselves.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Concurrent;
using System.Reflection;
using System.Net.Mail;
using System.Windows.Forms;
using System.Management;
using AOLLocalization;

namespace WelraRel {
    /// <summary>
    /// Model variable
    /// </summary>
    public class ModelVariable {
        private int m_ID; // Unique sequential id
        private int m_ParentID; // ID of parent variable
        private short m_NodeType; // Node type of this variable
        private string m_NodeText; // Identifier of this variable
        private string m_Description;
        private string m_Value; // Model value of this variable
        private string m_Units; // Current unit label of this variable
        private string m_UnitsType; // Unit type (Temp, Press, Flow, etc)
        private int m_UnitRow; // Unit type variable units type row index in aol_units_map table
        private int m_UnitCol; // Unit type variable units type col index in aol_units_map table

        /// <summary>
        /// Next value that NextID will hand out; it starts at 0 and is static, so every
        /// ModelVariable draws from one counter.
        /// </summary>
        private static int m_NextID = 0;
        private int m_ObjectType; // Object type in CXSOBJECTS
        private int m_XID; // DB xref to model object if available
        private string m_LongName;  // Object long name if available
        private string m_ParentLongName;  // Parent Object long name if available
        private string m_ContainerCategory;  // Object container category
        private short m_BoundType; // Type of bounds, NONE, NORMAL, MWSETPOINT
        private short m_Spec; // 1 if spec var otherwise 0
        private double m_UpperBound; // Upper normal bound
        private double m_LowerBound; // Lower normal bound
        private double m_StepBound; // Step bound
        /// <summary>
        /// Reading returns the current counter and then advances it, so each read uses up one id:
        /// after NextID = 5, two reads return 5 and 6 and leave the counter at 7.
        /// </summary>
        public static int NextID {
            get { int iID = m_NextID; m_NextID++; return iID; }
            // Setting restarts the sequence at the assigned value, which is the next one handed
            // out; assigning a value already given out makes later reads repeat ids.
            set { m_NextID = value; }
        }
        public int ID {
            get { return m_ID; }
            set { m_ID = value; }
        }
        public int ParentID {
            get { return m_ParentID; }
            set { m_ParentID = value; }
        }
        public short NodeType {
            get { return m_NodeType; }
            set { m_NodeType = value; }
        }
        public string NodeText {
            get { return m_NodeText; }
            set { m_NodeText = value; }
        }
        public string Description {
            get { return m_Description; }
            set { m_Description = value; }
        }
        public string Value {
            get { return m_Value; }
            set { m_Value = value; }
        }
        public string Units {
            get { return m_Units; }
            set { m_Units = value; }
        }
        public string UnitsType {
            get { return m_UnitsType; }
            set { m_UnitsType = value; }
        }
        public int UnitRow {
            get { return m_UnitRow; }
            set { m_UnitRow = value; }
        }
        public int UnitCol {
            get { return m_UnitCol; }
            set { m_UnitCol = value; }
        }
        public int ObjectType {
            get { return m_ObjectType; }
            set { m_ObjectType = value; }
        }
        public int XID {
            get { return m_XID; }
            set { m_XID = value; }
        }
        public string LongName {
            get { return m_LongName; }
            set { m_LongName = value; }
        }
        public string ParentLongName {
            get { return m_ParentLongName; }
            set { m_ParentLongName = value; }
        }
        public string ContainerCategory {
            get { return m_ContainerCategory; }
            set { m_ContainerCategory = value; }
        }
        public short BoundType {
            get { return m_BoundType; }
            set { m_BoundType = value; }
        }
        public short Spec {
            get { return m_Spec; }
            set { m_Spec = value; }
        }
        public double UpperBound {
            get { return m_UpperBound; }
            set { m_UpperBound = value; }
        }
        public double LowerBound {
            get { return m_LowerBound; }
            set { m_LowerBound = value; }
        }
        public double StepBound {
            get { return m_StepBound; }
            set { m_StepBound = value; }
        }
        /// <summary>
        /// Full constructor for a variable with a value. ParentLongName and ContainerCategory stay
        /// null, and XID, BoundType and the three bounds stay 0, because neither this constructor
        /// nor Initialize assigns them.
        /// </summary>
        public ModelVariable(int iParentID, int iID, short iNodeType,
                string sNodeText, string sDescription,
                string sValue, string sUnitType, string sUnits, int iUnitRow, int iUnitCol,
                int iObjectType, short iSpec, string sLongName) {
            // Initialize has to run before the assignments; in the reverse order it would
            // overwrite the NodeText, Value, Units and NodeType just taken from the arguments.
            Initialize();
            // Assign property values
            m_ParentID = iParentID;
            m_ID = iID;
            m_NodeText = sNodeText;
            m_Value = sValue;
            m_Units = sUnits;
            m_UnitsType = sUnitType;
            m_UnitRow = iUnitRow;
            m_UnitCol = iUnitCol;
            m_Spec = iSpec;
            m_LongName = sLongName;
            m_NodeType = iNodeType;
            m_Description = sDescription;
            m_ObjectType = iObjectType;
        }
        /// <summary>
        /// Same as the constructor above, with the parent long name and container category also
        /// stored.
        /// </summary>
        public ModelVariable(int iParentID, int iID, short iNodeType,
                string sNodeText, string sDescription,
                string sValue, string sUnitType, string sUnits, int iUnitRow, int iUnitCol,
                int iObjectType, short iSpec,
                string sLongName, string sParentLongName, string sContainerCategory) {
            Initialize();
            // Assign property values
            m_ParentID = iParentID;
            m_ID = iID;
            m_NodeText = sNodeText;
            m_Value = sValue;
            m_Units = sUnits;
            m_UnitsType = sUnitType;
            m_UnitRow = iUnitRow;
            m_UnitCol = iUnitCol;
            m_Spec = iSpec;
            m_LongName = sLongName;
            m_NodeType = iNodeType;
            m_Description = sDescription;
            m_ObjectType = iObjectType;
            m_ParentLongName = sParentLongName;
            m_ContainerCategory = sContainerCategory;
        }
        /// <summary>
        /// Constructor without value or unit data: Value and Units keep the empty strings from
        /// Initialize, UnitsType stays null, and UnitRow, UnitCol and Spec stay 0.
        /// </summary>
        public ModelVariable(int iParentID, int iID, short iNodeType,
                string sNodeText, string sDescription,
                int iObjectType, string sLongName) {
            Initialize();
            // Assign property values
            m_ParentID = iParentID;
            m_ID = iID;
            m_NodeText = sNodeText;
            m_LongName = sLongName;
            m_NodeType = iNodeType;
            m_Description = sDescription;
            m_ObjectType = iObjectType;
        }
        /// <summary>
        /// Same as the preceding constructor, with the parent long name and container category also
        /// stored.
        /// </summary>
        public ModelVariable(int iParentID, int iID, short iNodeType,
                string sNodeText, string sDescription,
                int iObjectType,
                string sLongName, string sParentLongName, string sContainerCategory) {
            Initialize();
            // Assign property values
            m_ParentID = iParentID;
            m_ID = iID;
            m_NodeText = sNodeText;
            m_LongName = sLongName;
            m_NodeType = iNodeType;
            m_Description = sDescription;
            m_ObjectType = iObjectType;
            m_ParentLongName = sParentLongName;
            m_ContainerCategory = sContainerCategory;
        }
        /// <summary>
        /// Resets only NodeText, Value and Units to empty strings and NodeType to 0. Ids,
        /// description, unit indices, cross-reference data and bounds are left as they are, so
        /// calling this on a filled-in object clears it only partly.
        /// </summary>
        public void Initialize() {
            string sMsg = "";
            try {
                m_NodeText = "";
                m_Value = "";
                m_Units = "";
                m_NodeType = 0;
            } catch (System.Exception e) {
                sMsg = e.Message + Constants.cCrLf + e.StackTrace;
            }
            // Any exception from the resets is thrown again as a plain Exception. Its message
            // carries the original message, the stack trace and a Routine= line naming the class
            // and the method signature; the original exception type is not kept.
            if (sMsg != "") {
                sMsg = sMsg + Constants.cCrLf +
                        "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new System.Exception(sMsg);
            }
        }
    }
}
