/*
 * Static helpers that read and write a simulation case through BelneLia.AspenCxs CxsCase batch
 * calls. They build cached lookup sets of node names and types, copy attributes into the shared
 * AOLCxsNode records, read and write typed values and limits, judge convergence, wait for solver
 * and export completion, and shut a case down. Callers must build the shared sets and dictionaries
 * first, then pass upper-case path keys that match m_dicAOLCxsNodeAll. Most methods return an
 * error string that is empty on success, or else holds the exception text, the stack trace and a
 * Routine= suffix naming the method; the void Initialize methods throw that string instead. The
 * solve, sync and export calls subscribe one shared message handler that sets static completion
 * flags, and their wait loops poll those flags.
 */
using AOLLocalization.Properties;
using BelneLia.AspenCxs;
using Microsoft.Win32;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Threading;
using System.Data.SqlTypes;

namespace WelraRel
{
    /// <summary>
    /// Holds only static members, so every caller in the process shares the same lookup sets, node
    /// dictionary, completion flags and helper thread; no instance state exists.
    /// </summary>
    public class CxsUtils
    {
        // Attribute-handling utility            
        public static string[] m_arrAttribute = null;
        /// <summary>
        /// Attribute list used in place of m_arrAttribute when GetAttributesForAListOfPaths is
        /// called with bForCalculatorOrUnder true; it carries the same names without status. Both
        /// arrays are built together by InitializeCxsAttributes.
        /// </summary>
        public static string[] m_arrAttributeForCalculatorOrUnder = null;
        /// <summary>
        /// Registry of every attribute name that comes back in a batch result, with key and value
        /// identical. Both attribute-reading methods call ContainsKey and Add on it without a null
        /// check, so it must be created before either runs.
        /// </summary>
        public static Dictionary<string, string> m_dicAttribute = null;
        /// <summary>
        /// Registry of every distinct string returned for the type attribute, with key equal to
        /// value. Like m_dicAttribute it is not created in this class and must exist before the
        /// attribute-reading methods are called.
        /// </summary>
        public static Dictionary<string, string> m_dicNodeType = null;
        /// <summary>
        /// All known nodes keyed by upper-case path. The attribute readers look up both the
        /// caller's keys and the upper-cased Path of each batch result here. A missing key throws
        /// KeyNotFoundException, which becomes an error message. The per-path fallback in
        /// GetAttributesForAListOfPaths removes entries whose own read fails.
        /// </summary>
        public static Dictionary<string, AOLCxsNode> m_dicAOLCxsNodeAll = null;
        /// <summary>
        /// Data node type names, filled by InitializeHashSetDataNodeType. Like the other
        /// null-initialized sets it stays null until its initializer runs, so a lookup made before
        /// InitializeHashSetsForOff2On throws NullReferenceException.
        /// </summary>
        public static HashSet<string> m_hsDataNodeType = null;
        /// <summary>
        /// Exact node names tied to equation-oriented settings, filled by
        /// InitializeHashSetEONodeName.
        /// </summary>
        public static HashSet<string> m_hsEONodeName = null;
        /// <summary>
        /// Created empty at load time rather than left null, so InitializeAPlusAIModelType tests
        /// Count instead of null and adds to this same instance instead of replacing it.
        /// </summary>
        public static HashSet<string> m_hsAPlusAIModelType = new HashSet<string>();
        /// <summary>
        /// Node type names of subflowsheet objects, filled by
        /// InitializeHashSetHYSYSSubflowsheetType.
        /// </summary>
        public static HashSet<string> m_hsHYSYSSubflowsheetType = null;
        /// <summary>
        /// Node type names of the reactor-style operations listed in InitializeHashSetRefSYSRector.
        /// </summary>
        public static HashSet<string> m_hsRefSYSRector = null;
        /// <summary>
        /// The three performance table node names added by InitializeHashSetPerformanceTable.
        /// </summary>
        public static HashSet<string> m_hsPerformanceTable = null;
        /// <summary>
        /// Perf Table node names that appear in unit-op performance tables, filled by
        /// InitializeHashSetUnitOpsPerfTableNode.
        /// </summary>
        public static HashSet<string> m_hsUnitOpsPerfTableNode = null;
        /// <summary>
        /// Node types treated as great parents of the nodes handled in the off2on process.
        /// </summary>
        public static HashSet<string> m_hsCCNodesGreatParent = null;
        /// <summary>
        /// Node names to skip under RefSYS models.
        /// </summary>
        public static HashSet<string> m_hsRefSYSNodeToSkip = null;
        /// <summary>
        /// Stream node names to skip. Whether Calculator is in the set depends on
        /// ConfigUtils.m_IncludeCalulator at the moment the set is first built.
        /// </summary>
        public static HashSet<string> m_hsHYSYSStreamNodeToSkip = null;
        /// <summary>
        /// Unit-op node names to skip.
        /// </summary>
        public static HashSet<string> m_hsHYSYSUnitOpsNodeToSkip = null;
        /// <summary>
        /// Node types that the off2on traversal ignores.
        /// </summary>
        public static HashSet<string> m_hsNodeTypeToSkip = null;
        /// <summary>
        /// The two container names, UnitOps and Streams.
        /// </summary>
        public static HashSet<string> m_hsUnitOpsStreams = null;
        /// <summary>
        /// EO variable attribute names stored upper-case. The set uses the default case-sensitive
        /// comparer, so a membership test must upper-case the candidate the same way first.
        /// </summary>
        public static HashSet<string> m_hsHEOVarAttributeU = null;
        /// <summary>
        /// Cube(Real) node names that are handled component by component.
        /// </summary>
        public static HashSet<string> m_hsCubeRealComponentWiseNode = null;
        /// <summary>
        /// Matrix(Real) node names that are handled component by component.
        /// </summary>
        public static HashSet<string> m_hsMatrixRealComponentWiseNode = null;
        /// <summary>
        /// Lower bound for export file timestamps. Both export methods set it to two seconds before
        /// their call, and the wait loops accept a file only if its last write time is later. The
        /// INP and APPDF exports share it.
        /// </summary>
        private static DateTime m_StartTime;
        /// <summary>
        /// Set true by CxsCase_Message on a System or InfoWindow message. SolveAPSM clears it
        /// before running, and WaitForSolveAPSMToComplete polls it.
        /// </summary>
        private static bool m_SolveAPSMComplete = false;
        /// <summary>
        /// The APEO counterpart of m_SolveAPSMComplete. The same two message types set it;
        /// SolveAPEO clears it and WaitForSolveAPEOToComplete polls it.
        /// </summary>
        private static bool m_SolveAPEOComplete = false;
        /// <summary>
        /// EO sync completion flag. The same two message types set it, and
        /// WaitForAPEOSyncToComplete polls it.
        /// </summary>
        private static bool m_APEOSyncComplete = false;
        /// <summary>
        /// INP export completion flag. Only a SimulatorMessage sets it, and the wait loop can also
        /// end through its file-stability check.
        /// </summary>
        private static bool m_ExportAPInpComplete = false;
        /// <summary>
        /// APPDF export completion flag. Only a System message sets it, and the file-stability
        /// check is the other way out of its wait.
        /// </summary>
        private static bool m_ExportAPAppdfComplete = false;
        /// <summary>
        /// Last write time seen at the previous INP stability check. It is seeded with the call
        /// time, so the first check normally only records values.
        /// </summary>
        private static DateTime m_InpFileTimestampPrevious;
        /// <summary>
        /// File size seen at the previous INP stability check. It is seeded with 0, which can never
        /// satisfy the size &gt; 0 test, so at least two checks are needed.
        /// </summary>
        private static Int64 m_InpFileSize;
        /// <summary>
        /// Last write time seen at the previous APPDF stability check, seeded with the call time by
        /// ExportAPAppdf.
        /// </summary>
        private static DateTime m_AppdfFileTimestampPrevious;
        /// <summary>
        /// File size seen at the previous APPDF stability check, seeded with 0 for the same reason
        /// as the INP size.
        /// </summary>
        private static Int64 m_AppdfFileSize;
        /// <summary>
        /// Thread that runs CloseHYSYSDocument during CloseAndThenKillHYSYSCase. That method aborts
        /// it and sets the field back to null before it returns.
        /// </summary>
        private static Thread m_CloseCaseThread = null;

        /// <summary>
        /// Initialize all the hashset used on the Off2On page.
        /// </summary>
        public static void InitializeHashSetsForOff2On()
        {
            // An empty string means success. Any exception text collected below is thrown again at
            // the end with the routine name added.
            string sMessage = "";
            try
            {
                // Each initializer builds its set only while the field is still null, so calling
                // this method again is cheap and leaves existing contents unchanged.
                InitializeHashSetDataNodeType();
                InitializeHashSetEONodeName();
                InitializeHashSetHYSYSSubflowsheetType();
                InitializeHashSetRefSYSRector();
                InitializeHashSetPerformanceTable();
                InitializeHashSetUnitOpsPerfTableNode();
                InitializeHashSetNodeTypeToSkip();
                InitializeHashSetUnitOpsStreams();
                InitializeHashSetCubeRealComponentWiseNode();
                InitializeHashSetMatrixRealComponentWiseNode();
                InitializeHashHEOVarAttributeU();
                InitializeHashSetHYSYSStreamNodeToSkip();
                InitializeHashSetHYSYSUnitOpsNodeToSkip();
                InitializeHashSetRefSYSNodeToSkip();
                InitializeHashSetCCNodesGreatParent();
                // InitializeAPlusAIModelType reports errors through its return value rather than
                // by throwing, and this call does not read that value.
                InitializeAPlusAIModelType();
            }
            #region Catch
            catch (Exception ex)
            {
                // Only the first failing initializer is reported, because the exception leaves the
                // try block, and the initializers after it in the list are not run.
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            #endregion //Catch
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                // Throws a plain Exception carrying the composed text. The original exception type
                // and inner exception are not kept, only their message and stack trace as text.
                throw new Exception(sMessage);
            }
        }
        /// <summary>
        /// Possible values for the DataNode property of a DataNodeExt object.
        /// These values also match the node types of the relevant nodes in the CXS tree.
        /// </summary>
        public static void InitializeHashSetDataNodeType()
        {
            string sMessage = "";
            try
            {
                // The set is built only once; later calls see a non-null field and return, so
                // calling this again cannot change the contents.
                if (m_hsDataNodeType == null)
                {
                    m_hsDataNodeType = new HashSet<string>();
                    // Four type strings. Lookups use the set's default ordinal comparer, so
                    // Cube(Real) matches only that exact spelling and case.
                    m_hsDataNodeType.Add("Cube(Real)");
                    m_hsDataNodeType.Add("Cube(String)");
                    m_hsDataNodeType.Add("Matrix(Real)");
                    m_hsDataNodeType.Add("Matrix(String)");
                }
            }
            #region Catch
            catch (Exception ex)
            {
                // Captures the message and stack trace as text; the throw below carries them to
                // the caller.
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            #endregion //Catch
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                // When called from InitializeHashSetsForOff2On, this exception reaches that
                // method's catch, which wraps the text again and adds its own routine name after
                // this one.
                throw new Exception(sMessage);
            }
        }
        /// <summary>
        /// Possible values for the EONodeName enumeration.
        /// </summary>
        public static void InitializeHashSetEONodeName()
        {
            string sMessage = "";
            try
            {
                // Filled once; the names are compared character for character, since
                // HashSet<string> uses ordinal comparison by default.
                if (m_hsEONodeName == null)
                {
                    m_hsEONodeName = new HashSet<string>();
                    // Every entry must match the node name returned by the case exactly, including
                    // spaces and letter case, to be found.
                    m_hsEONodeName.Add("Closed Dependent EO Variable Name");
                    m_hsEONodeName.Add("Closed Dependent EO Variable Source");
                    m_hsEONodeName.Add("Closed Independent EO Variable Name");
                    m_hsEONodeName.Add("Closed Independent EO Variable Source");
                    m_hsEONodeName.Add("Composition group for eo flash derivatives dependency");
                    m_hsEONodeName.Add("Drop ununused phases in EO");
                    m_hsEONodeName.Add("EO Alias");
                    m_hsEONodeName.Add("EO Alias Name");
                    m_hsEONodeName.Add("EO Connections Manager");
                    m_hsEONodeName.Add("EO flash derivatives dependencies");
                    m_hsEONodeName.Add("EO flash heavy distibuting component");
                    m_hsEONodeName.Add("EO flash light distibuting component");
                    m_hsEONodeName.Add("EO Inactive Enabled Spec Group Names");
                    m_hsEONodeName.Add("EO Input Manager");
                    m_hsEONodeName.Add("EO Measurement Name");
                    m_hsEONodeName.Add("EO Measurement Tag");
                    m_hsEONodeName.Add("EO Objective Function Name");
                    m_hsEONodeName.Add("EO Objective Manager");
                    m_hsEONodeName.Add("EO Options Ply Enum");
                    m_hsEONodeName.Add("EO options tabs to show");
                    m_hsEONodeName.Add("EO Port");
                    m_hsEONodeName.Add("EO Port Manager");
                    m_hsEONodeName.Add("EO Port Name");
                    m_hsEONodeName.Add("EO Properties Derivitive Method");
                    m_hsEONodeName.Add("EO Sensitvities Manager");
                    m_hsEONodeName.Add("EO Solver Settings");
                    m_hsEONodeName.Add("EO solution method");
                    m_hsEONodeName.Add("EO Var Import Export");
                    m_hsEONodeName.Add("EO Variable");
                    m_hsEONodeName.Add("EO Variable Active Bound");
                    m_hsEONodeName.Add("EO Variable Bound Type");
                    m_hsEONodeName.Add("EO Variable Lower Bound");
                    m_hsEONodeName.Add("EO Variable Name");
                    m_hsEONodeName.Add("EO Variable Quality");
                    m_hsEONodeName.Add("EO Variable Scale");
                    m_hsEONodeName.Add("EO Variables selected in EO Grid");
                    m_hsEONodeName.Add("EO Variable Shadow Price");
                    m_hsEONodeName.Add("EO Variable Spec Type");
                    m_hsEONodeName.Add("EO Variable Step Bound");
                    m_hsEONodeName.Add("EO Variable Step Bound Weight");
                    m_hsEONodeName.Add("EO Variable Threshold");
                    m_hsEONodeName.Add("EO Variable Upper Bound");
                    m_hsEONodeName.Add("EO Variable XID");
                    m_hsEONodeName.Add("Flash formulation for PML models");
                    m_hsEONodeName.Add("Is EO Closed Form");
                    m_hsEONodeName.Add("Is EO PML Form");
                    m_hsEONodeName.Add("Remove components in EO");
                    m_hsEONodeName.Add("Selected EO Component List");
                    m_hsEONodeName.Add("Tolerance for dropping a phase in EO");
                }
            }
            #region Catch
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            #endregion //Catch
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMessage);
            }
        }
        /// <summary>
        /// Possible values for the AIModelType property of an APlusAI object.
        /// </summary>
        public static string InitializeAPlusAIModelType()
        {
            // Unlike the other initializers, this one returns its error text instead of throwing.
            string sMessage = "";
            try
            {
                // An empty set means not yet filled, because the field is never null. A second
                // call finds two entries and adds nothing.
                if (m_hsAPlusAIModelType.Count <= 0)
                {
                    m_hsAPlusAIModelType.Add("HybSensor");
                    m_hsAPlusAIModelType.Add("ModelWithDataServiceXML");
                }
            }
            catch (Exception ex)
            {
                // The error is kept in the returned string; no exception reaches the caller.
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            // Empty string on success.
            return sMessage;
        }
        /// <summary>
        /// Node types of the HYSYS subflowsheet objects.
        /// </summary>
        public static void InitializeHashSetHYSYSSubflowsheetType()
        {
            string sMessage = "";
            try
            {
                // Built only while null; the eight entries are node type names compared
                // case-sensitively.
                if (m_hsHYSYSSubflowsheetType == null)
                {
                    m_hsHYSYSSubflowsheetType = new HashSet<string>();
                    // Type names end in Object, matching the node type strings read from the type
                    // attribute.
                    m_hsHYSYSSubflowsheetType.Add("ColumnOpObject");
                    m_hsHYSYSSubflowsheetType.Add("AbsorberObject");
                    m_hsHYSYSSubflowsheetType.Add("ReboiledAbsorberObject");
                    m_hsHYSYSSubflowsheetType.Add("DistillationObject");
                    m_hsHYSYSSubflowsheetType.Add("BlowdownOpObject");
                    m_hsHYSYSSubflowsheetType.Add("SRUOpObject");
                    m_hsHYSYSSubflowsheetType.Add("ComHydraulicOpObject");
                    m_hsHYSYSSubflowsheetType.Add("TemplateOpObject");
                }
            }
            #region Catch
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            #endregion //Catch
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMessage);
            }
        }
        /// <summary>
        /// Possible values for the NodeType property of an AOLCXSNode object.
        /// </summary>
        public static void InitializeHashSetRefSYSRector()
        {
            string sMessage = "";
            try
            {
                // Built only while null; it holds node type strings for reactor and refinery
                // operations.
                if (m_hsRefSYSRector == null)
                {
                    m_hsRefSYSRector = new HashSet<string>();
                    // Membership tests need the exact type string as stored on the node.
                    m_hsRefSYSRector.Add("VisbreakerOpObject");
                    m_hsRefSYSRector.Add("HydroTreaterSHUObject");
                    m_hsRefSYSRector.Add("HydroTreaterHDSObject");
                    m_hsRefSYSRector.Add("FCCReactorSectionObject");
                    m_hsRefSYSRector.Add("CatRefOpObject");
                    m_hsRefSYSRector.Add("HydroTreaterNHTObject");
                    m_hsRefSYSRector.Add("CatRefReactorSectionObject");
                    m_hsRefSYSRector.Add("HCROpObject");
                    m_hsRefSYSRector.Add("HCRReactorSectionObject");
                    m_hsRefSYSRector.Add("HFAlkyObject");
                    m_hsRefSYSRector.Add("AlkylationOpObject");
                    m_hsRefSYSRector.Add("CokerOpObject");
                    m_hsRefSYSRector.Add("IsomOpObject");
                    m_hsRefSYSRector.Add("HTROpObject");
                    m_hsRefSYSRector.Add("FCCOpObject");
                    m_hsRefSYSRector.Add("VisbreakerWithSoakerObject");
                    m_hsRefSYSRector.Add("MBReactorBedObject");
                }
            }
            #region Catch
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            #endregion //Catch
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMessage);
            }
        }
        /// <summary>
        /// Names of the performance table nodes.
        /// </summary>
        public static void InitializeHashSetPerformanceTable()
        {
            string sMessage = "";
            try
            {
                // Filled once with the three performance table names, shell and tube variants
                // included.
                if (m_hsPerformanceTable == null)
                {
                    m_hsPerformanceTable = new HashSet<string>();
                    // Entries are node names, not types, so callers compare them with a node's
                    // name.
                    m_hsPerformanceTable.Add("Performance Table");
                    m_hsPerformanceTable.Add("Performance Table (Shell)");
                    m_hsPerformanceTable.Add("Performance Table (Tube)");
                }
            }
            #region Catch
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            #endregion //Catch
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMessage);
            }
        }
        /// <summary>
        /// Performance Data nodes that are used in Unit Ops block perf tables
        /// </summary>
        public static void InitializeHashSetUnitOpsPerfTableNode()
        {
            string sMessage = "";
            try
            {
                // Filled once; every entry starts with Perf Table, followed by the property name.
                if (m_hsUnitOpsPerfTableNode == null)
                {
                    m_hsUnitOpsPerfTableNode = new HashSet<string>();
                    // Names are kept exactly as written, including trailing periods on some of
                    // them, because matching is exact.
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Temperature");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Pressure");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Heat Flow");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Enthalpy");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Vapour Fraction");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Vapour Phase Mass Flow");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Vapour Phase MW");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Vapour Phase Density");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Vapour Phase Heat Cap");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Vapour Phase Viscosity");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Vapour Phase Thermal Cond");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Light Liq. Phase Mass Flow");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Light Liq. Phase Density");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Light Liq. Phase Heat Cap");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Light Liq. Phase Viscosity");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Light Liq. Phase Thermal Cond");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Light Liq. Phase Surface Tension");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Heavy Liq. Phase Mass Flow");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Heavy Liq. Phase Density");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Heavy Liq. Phase Heat Cap");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Heavy Liq. Phase Viscosity");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Heavy Liq. Phase Thermal Cond");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Heavy Liq. Phase Surface Tension");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Mixed Liq. Phase Mass Flow");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Mixed Liq. Phase Density");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Mixed Liq. Phase Heat Cap");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Mixed Liq. Phase Viscosity");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Mixed Liq. Phase Thermal Cond");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Mixed Liq. Phase Surface Tension");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Vapour Phase Mass Fraction");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Vapour Phase Gas Flow");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Vapour Pseudo Crit Press.");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Vapour Pseudo Crit Temp.");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Light Liq. MW");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Light Liq. Pseudo Crit Press.");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Heavy Liq. Pseudo Crit Press.");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Heavy Liq. Pseudo Crit Temp.");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Mixed Liq. Pseudo Crit Press.");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Mixed Liq. Pseudo Crit Temp.");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Mixed Liq. MW");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Vapour Phase Z Factor");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Vapour Pseudo Critical Z Factor");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Vapour Pseudo Omega");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Light Liq. Spec. Gravity");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Light Liq. Pseudo Critical Z Factor");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Light Liq. Pseudo Omega");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Heavy Liq. Spec. Gravity");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Heavy Liq. Pseudo Critical Z Factor");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Heavy Liq. Pseudo Omega");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Mixed Liq. Spec. Gravity");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Mixed Liq. Pseudo Critical Z Factor");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Mixed Liq. Pseudo Omega");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Vapour Crit Press.");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Vapour Crit Temp.");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Light Liq. Crit Press.");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Light Liq. Crit Temp.");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Heavy Liq. Crit Press.");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Heavy Liq. Crit Temp.");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Mixed Liq. Crit Press.");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Mixed Liq. Crit Temp.");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Vapour Crit Z Factor.");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Light Liq. Crit Z Factor.");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Heavy Liq. Crit Z Factor.");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Mixed Liq. Crit Z Factor.");
                    m_hsUnitOpsPerfTableNode.Add("Perf Table Heat of Vaporization");
                }
            }
            #region Catch
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            #endregion //Catch
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMessage);
            }
        }
        /// <summary>
        /// Nodes with Node type in this list are greate parents of the nodes involved in the off2on process
        /// </summary>
        public static void InitializeHashSetCCNodesGreatParent()
        {
            string sMessage = "";
            try
            {
                // Built only while null; entries mix upper-case keywords with a few mixed-case
                // names such as appModelNode and Array.
                if (m_hsCCNodesGreatParent == null)
                {
                    m_hsCCNodesGreatParent = new HashSet<string>();
                    // The comparer is case-sensitive, so a node type of Block would not match
                    // BLOCK here.
                    m_hsCCNodesGreatParent.Add("ADA/PCS");
                    m_hsCCNodesGreatParent.Add("ADD-BEFORE");
                    m_hsCCNodesGreatParent.Add("ADD-INPUT");
                    m_hsCCNodesGreatParent.Add("appModelNode");
                    m_hsCCNodesGreatParent.Add("Array");
                    m_hsCCNodesGreatParent.Add("ASSAY-BLEND");
                    m_hsCCNodesGreatParent.Add("BATCHPLOTS");
                    m_hsCCNodesGreatParent.Add("BINARY");
                    m_hsCCNodesGreatParent.Add("BLOCK");
                    m_hsCCNodesGreatParent.Add("CALCULATOR");
                    m_hsCCNodesGreatParent.Add("CHEMISTRY");
                    m_hsCCNodesGreatParent.Add("COMP-GROUP");
                    m_hsCCNodesGreatParent.Add("COMP-LIST");
                    m_hsCCNodesGreatParent.Add("COMPONENTS");
                    m_hsCCNodesGreatParent.Add("CONSTRAINT");
                    m_hsCCNodesGreatParent.Add("CONV-SUM");
                    m_hsCCNodesGreatParent.Add("CONVERGENCE");
                    m_hsCCNodesGreatParent.Add("COSTING");
                    m_hsCCNodesGreatParent.Add("CUSTOMFORMS");
                    m_hsCCNodesGreatParent.Add("DATA");
                    m_hsCCNodesGreatParent.Add("DATA-SET");
                    m_hsCCNodesGreatParent.Add("DESIGN-SPEC");
                    m_hsCCNodesGreatParent.Add("DYN-OPTIONS");
                    m_hsCCNodesGreatParent.Add("ESTIMATION");
                    m_hsCCNodesGreatParent.Add("FLOWSHEET");
                    m_hsCCNodesGreatParent.Add("HENRY-COMPS");
                    m_hsCCNodesGreatParent.Add("MAIN");
                    m_hsCCNodesGreatParent.Add("MEASUREMENT");
                    m_hsCCNodesGreatParent.Add("MOLEC-STRUCT");
                    m_hsCCNodesGreatParent.Add("OBJECTIVE");
                    m_hsCCNodesGreatParent.Add("OPTIMIZATION");
                    m_hsCCNodesGreatParent.Add("OPTION-SETS");
                    m_hsCCNodesGreatParent.Add("PAIR");
                    m_hsCCNodesGreatParent.Add("PARAMETERS");
                    m_hsCCNodesGreatParent.Add("PC-CALC");
                    m_hsCCNodesGreatParent.Add("PRES-RELIEF");
                    m_hsCCNodesGreatParent.Add("PROP-TABLE");
                    m_hsCCNodesGreatParent.Add("PROPERTIES");
                    m_hsCCNodesGreatParent.Add("REACTIONS");
                    m_hsCCNodesGreatParent.Add("RECDEF");
                    m_hsCCNodesGreatParent.Add("REGRESSION");
                    m_hsCCNodesGreatParent.Add("REPORT");
                    m_hsCCNodesGreatParent.Add("ROUTE");
                    m_hsCCNodesGreatParent.Add("SENSITIVITY");
                    m_hsCCNodesGreatParent.Add("SEQUENCE");
                    m_hsCCNodesGreatParent.Add("SETUP");
                    m_hsCCNodesGreatParent.Add("STREAM");
                    m_hsCCNodesGreatParent.Add("STREAM-ATTR");
                    m_hsCCNodesGreatParent.Add("STREAM-CLASS");
                    m_hsCCNodesGreatParent.Add("STREAM-GROUP");
                    m_hsCCNodesGreatParent.Add("SUBS-ATTR");
                    m_hsCCNodesGreatParent.Add("TABPOLY");
                    m_hsCCNodesGreatParent.Add("TRANSFER");
                    m_hsCCNodesGreatParent.Add("UNARY");
                    m_hsCCNodesGreatParent.Add("UNIBINARY");
                    m_hsCCNodesGreatParent.Add("UNIT-PROC");
                    m_hsCCNodesGreatParent.Add("UNITS-SET");
                    m_hsCCNodesGreatParent.Add("UTILITY");
                    m_hsCCNodesGreatParent.Add("VAR-GROUP");
                    m_hsCCNodesGreatParent.Add("SENSOR");
                }
            }
            #region Catch
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            #endregion //Catch
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                // Failures reach InitializeHashSetsForOff2On as an exception carrying this
                // routine's name.
                throw new Exception(sMessage);
            }
        }
        /// <summary>
        /// List of names of RefSYS nodes to be skipped
        /// </summary>
        public static void InitializeHashSetRefSYSNodeToSkip()
        {
            string sMessage = "";
            try
            {
                // Built only while null, with three node names to skip.
                if (m_hsRefSYSNodeToSkip == null)
                {
                    m_hsRefSYSNodeToSkip = new HashSet<string>();
                    // Exact names; EO Variables and Variable Name are matched as whole strings,
                    // not prefixes.
                    m_hsRefSYSNodeToSkip.Add("EO Variables");
                    m_hsRefSYSNodeToSkip.Add("Variable Name");
                    m_hsRefSYSNodeToSkip.Add("Variable Units of Measure");
                }
            }
            #region Catch
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            #endregion //Catch
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMessage);
            }
        }
        /// <summary>
        /// List of names of HYSYS Streams nodes to be skipped
        /// </summary>
        public static void InitializeHashSetHYSYSStreamNodeToSkip()
        {
            string sMessage = "";
            try
            {
                // Built only on the first call; the Calculator decision below is fixed from then
                // on.
                if (m_hsHYSYSStreamNodeToSkip == null)
                {
                    m_hsHYSYSStreamNodeToSkip = new HashSet<string>();
                    // Calculator is skipped only when ConfigUtils.m_IncludeCalulator is false at
                    // the first call. Because the set is then cached, changing that flag later has
                    // no effect until the field is reset to null.
                    if (!ConfigUtils.m_IncludeCalulator)
                    {
                        m_hsHYSYSStreamNodeToSkip.Add("Calculator");
                    }
                    // These three names are skipped regardless of the configuration flag.
                    m_hsHYSYSStreamNodeToSkip.Add("Calculator Object");
                    m_hsHYSYSStreamNodeToSkip.Add("Attached Operations");
                    m_hsHYSYSStreamNodeToSkip.Add("SharedData");
                }
            }
            #region Catch
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            #endregion //Catch
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMessage);
            }
        }
        /// <summary>
        /// List of names of HYSYS UnitOps nodes to be skipped
        /// </summary>
        public static void InitializeHashSetHYSYSUnitOpsNodeToSkip()
        {
            string sMessage = "";
            try
            {
                // Built only while null, with the two unit-op child names to skip.
                if (m_hsHYSYSUnitOpsNodeToSkip == null)
                {
                    m_hsHYSYSUnitOpsNodeToSkip = new HashSet<string>();
                    m_hsHYSYSUnitOpsNodeToSkip.Add("Properties");
                    m_hsHYSYSUnitOpsNodeToSkip.Add("SharedData");
                }
            }
            #region Catch
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            #endregion //Catch
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMessage);
            }
        }
        /// <summary>
        /// List of node types that can be ignored in the off2on process
        /// </summary>
        public static void InitializeHashSetNodeTypeToSkip()
        {
            string sMessage = "";
            try
            {
                // Built only while null; entries are node types that the off2on pass skips.
                if (m_hsNodeTypeToSkip == null)
                {
                    m_hsNodeTypeToSkip = new HashSet<string>();
                    // Includes both the Attachment type and its Matrix(Attachment) form, since
                    // each is a separate exact string.
                    m_hsNodeTypeToSkip.Add("Attachment");
                    m_hsNodeTypeToSkip.Add("Matrix(Attachment)");
                    m_hsNodeTypeToSkip.Add("Aspen Data Share Record");
                    m_hsNodeTypeToSkip.Add("Simulation Case");
                    m_hsNodeTypeToSkip.Add("BasisMgr");
                    m_hsNodeTypeToSkip.Add("Strip Charts");
                    m_hsNodeTypeToSkip.Add("Case Studies");
                    m_hsNodeTypeToSkip.Add("Data Recorder");
                    m_hsNodeTypeToSkip.Add("FeederBlockObject");
                    m_hsNodeTypeToSkip.Add("BatchProcess");
                    m_hsNodeTypeToSkip.Add("SolverNode");
                }
            }
            #region Catch
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            #endregion //Catch
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMessage);
            }
        }
        /// <summary>
        /// List of container node names under the top node.
        /// </summary>
        public static void InitializeHashSetUnitOpsStreams()
        {
            string sMessage = "";
            try
            {
                // Built only while null, with the two containers directly under the top node.
                if (m_hsUnitOpsStreams == null)
                {
                    m_hsUnitOpsStreams = new HashSet<string>();
                    m_hsUnitOpsStreams.Add("UnitOps");
                    m_hsUnitOpsStreams.Add("Streams");
                }
            }
            #region Catch
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            #endregion //Catch
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMessage);
            }
        }
        /// <summary>
        /// List of attribute names (all in upper case) for HYSYS EO variables
        /// </summary>
        public static void InitializeHashHEOVarAttributeU()
        {
            string sMessage = "";
            try
            {
                // Built only while null; every entry is upper-cased as it is added.
                if (m_hsHEOVarAttributeU == null)
                {
                    m_hsHEOVarAttributeU = new HashSet<string>();
                    // Each name is upper-cased with the current culture's ToUpper, so EO Variable
                    // XID becomes EO VARIABLE XID. A caller testing membership must upper-case its
                    // candidate the same way.
                    m_hsHEOVarAttributeU.Add("EO Variable Active Bound".ToUpper());
                    m_hsHEOVarAttributeU.Add("EO Variable Bound Type".ToUpper());
                    m_hsHEOVarAttributeU.Add("EO Variable Lower Bound".ToUpper());
                    m_hsHEOVarAttributeU.Add("EO Variable Name".ToUpper());
                    m_hsHEOVarAttributeU.Add("EO Variable Quality".ToUpper());
                    m_hsHEOVarAttributeU.Add("EO Variable Scale".ToUpper());
                    m_hsHEOVarAttributeU.Add("EO Variable Shadow Price".ToUpper());
                    m_hsHEOVarAttributeU.Add("EO Variable Spec Type".ToUpper());
                    m_hsHEOVarAttributeU.Add("EO Variable Step Bound".ToUpper());
                    m_hsHEOVarAttributeU.Add("EO Variable Step Bound Weight".ToUpper());
                    m_hsHEOVarAttributeU.Add("EO Variable Threshold".ToUpper());
                    m_hsHEOVarAttributeU.Add("EO Variable Upper Bound".ToUpper());
                    m_hsHEOVarAttributeU.Add("EO Variable XID".ToUpper());
                }
            }
            #region Catch
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            #endregion //Catch
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMessage);
            }
        }
        /// <summary>
        /// List of node names that are realizable in the component-wise way
        /// </summary>
        public static void InitializeHashSetCubeRealComponentWiseNode()
        {
            string sMessage = "";
            try
            {
                // Built only while null; it holds the exact Cube(Real) node names treated
                // component by component.
                if (m_hsCubeRealComponentWiseNode == null)
                {
                    m_hsCubeRealComponentWiseNode = new HashSet<string>();
                    // Matching is exact, so near-identical spellings such as Stage Liq Comp LiqVol
                    // Flow and Stage Liq Comp LiqVolume Flow are separate entries.
                    m_hsCubeRealComponentWiseNode.Add("Comp Estimate Stage vs Comp Frac");
                    m_hsCubeRealComponentWiseNode.Add("Comp Frac vs Stage");
                    m_hsCubeRealComponentWiseNode.Add("Comp Mass Frac");
                    m_hsCubeRealComponentWiseNode.Add("Comp Molar Flow");
                    m_hsCubeRealComponentWiseNode.Add("Comp Volume Flow");
                    m_hsCubeRealComponentWiseNode.Add("Comp Volume Frac");
                    m_hsCubeRealComponentWiseNode.Add("Component Efficiency");
                    m_hsCubeRealComponentWiseNode.Add("Draw Character");
                    m_hsCubeRealComponentWiseNode.Add("Empty");
                    m_hsCubeRealComponentWiseNode.Add("Feed Composition Summary");
                    m_hsCubeRealComponentWiseNode.Add("Feed Flows Summary");
                    m_hsCubeRealComponentWiseNode.Add("Feed Stream Comp Liq Vol Flows");
                    m_hsCubeRealComponentWiseNode.Add("Feed Stream Comp Liq Vol Fracs");
                    m_hsCubeRealComponentWiseNode.Add("Feed Stream Comp Mass Flows");
                    m_hsCubeRealComponentWiseNode.Add("Feed Stream Comp Mass Fracs");
                    m_hsCubeRealComponentWiseNode.Add("Feed Stream Comp Molar Flows");
                    m_hsCubeRealComponentWiseNode.Add("Feed Stream Comp Molar Fracs");
                    m_hsCubeRealComponentWiseNode.Add("Inlet & Draw Duty/Temp");
                    m_hsCubeRealComponentWiseNode.Add("Inlet & Draw Flows");
                    m_hsCubeRealComponentWiseNode.Add("Inlet & Draw Types");
                    m_hsCubeRealComponentWiseNode.Add("Inlet & Draw VF Tags");
                    m_hsCubeRealComponentWiseNode.Add("Liq to below Nozzle Elev");
                    m_hsCubeRealComponentWiseNode.Add("Liquid Mole Fraction");
                    m_hsCubeRealComponentWiseNode.Add("OLI Molecular Net Stage Liq Comp Mass Flow");
                    m_hsCubeRealComponentWiseNode.Add("OLI Molecular Net Stage Liq Comp Mole Flow");
                    m_hsCubeRealComponentWiseNode.Add("OLI Molecular Stage Liq Comp Mass Frac");
                    m_hsCubeRealComponentWiseNode.Add("OLI Molecular Stage Liq Comp Mole Frac");
                    m_hsCubeRealComponentWiseNode.Add("OLI True Net Stage Liq Comp Mass Flow");
                    m_hsCubeRealComponentWiseNode.Add("OLI True Net Stage Liq Comp Mole Flow");
                    m_hsCubeRealComponentWiseNode.Add("OLI True Stage Liq Comp Mass Frac");
                    m_hsCubeRealComponentWiseNode.Add("OLI True Stage Liq Comp Mole Frac");
                    m_hsCubeRealComponentWiseNode.Add("Overall and Phase Comp Mass Flow");
                    m_hsCubeRealComponentWiseNode.Add("Overall and Phase Comp Mass Frac");
                    m_hsCubeRealComponentWiseNode.Add("Overall and Phase Comp Molar Flow");
                    m_hsCubeRealComponentWiseNode.Add("Overall and Phase Comp Mole Frac");
                    m_hsCubeRealComponentWiseNode.Add("Overall and Phase Comp Volume Flow");
                    m_hsCubeRealComponentWiseNode.Add("Overall and Phase Comp Volume Flow");
                    m_hsCubeRealComponentWiseNode.Add("Overall and Phase Comp Volume Frac");
                    m_hsCubeRealComponentWiseNode.Add("Overall Stage Efficiency");
                    m_hsCubeRealComponentWiseNode.Add("Phase Comp Mass Flow");
                    m_hsCubeRealComponentWiseNode.Add("Phase Comp Mass Frac");
                    m_hsCubeRealComponentWiseNode.Add("Phase Comp Molar Flow");
                    m_hsCubeRealComponentWiseNode.Add("Phase Comp Mole Frac");
                    m_hsCubeRealComponentWiseNode.Add("Phase Comp Volume Flow");
                    m_hsCubeRealComponentWiseNode.Add("Phase Comp Volume Flow.Solid Phase");
                    m_hsCubeRealComponentWiseNode.Add("Phase Comp Volume Frac");
                    m_hsCubeRealComponentWiseNode.Add("Product Composition Summary");
                    m_hsCubeRealComponentWiseNode.Add("Product Flows Summary");
                    m_hsCubeRealComponentWiseNode.Add("Product Recovery Summary");
                    m_hsCubeRealComponentWiseNode.Add("Product Stream Comp Liq Vol Flows");
                    m_hsCubeRealComponentWiseNode.Add("Product Stream Comp Liq Vol Fracs");
                    m_hsCubeRealComponentWiseNode.Add("Product Stream Comp Liq Vol Recovery");
                    m_hsCubeRealComponentWiseNode.Add("Product Stream Comp Mass Flows");
                    m_hsCubeRealComponentWiseNode.Add("Product Stream Comp Mass Fracs");
                    m_hsCubeRealComponentWiseNode.Add("Product Stream Comp Mass Recovery");
                    m_hsCubeRealComponentWiseNode.Add("Product Stream Comp Molar Flows");
                    m_hsCubeRealComponentWiseNode.Add("Product Stream Comp Molar Fracs");
                    m_hsCubeRealComponentWiseNode.Add("Product Stream Comp Molar Recovery");
                    m_hsCubeRealComponentWiseNode.Add("Pure Component BPs");
                    m_hsCubeRealComponentWiseNode.Add("Stage Liq Comp LiqVol Flow");
                    m_hsCubeRealComponentWiseNode.Add("Stage Liq Comp LiqVolume Flow");
                    m_hsCubeRealComponentWiseNode.Add("Stage Liq Comp Mass Flow");
                    m_hsCubeRealComponentWiseNode.Add("Stage Liq Comp Mole Flow");
                    m_hsCubeRealComponentWiseNode.Add("Stage Liq LiqVolume Frac");
                    m_hsCubeRealComponentWiseNode.Add("Stage Liq Mass Frac");
                    m_hsCubeRealComponentWiseNode.Add("Stage Liq Mole Frac");
                    m_hsCubeRealComponentWiseNode.Add("Stage Liquid Mole Frac");
                    m_hsCubeRealComponentWiseNode.Add("Stage Vap Comp LiqVol Flow");
                    m_hsCubeRealComponentWiseNode.Add("Stage Vap Comp LiqVolume Flow");
                    m_hsCubeRealComponentWiseNode.Add("Stage Vap Comp Mass Flow");
                    m_hsCubeRealComponentWiseNode.Add("Stage Vap Comp Mole Flow");
                    m_hsCubeRealComponentWiseNode.Add("Stage Vap LiqVolume Frac");
                    m_hsCubeRealComponentWiseNode.Add("Stage Vap Mass Frac");
                    m_hsCubeRealComponentWiseNode.Add("Stage Vap Mole Frac");
                    m_hsCubeRealComponentWiseNode.Add("Stage Vapour Mole Frac");
                    m_hsCubeRealComponentWiseNode.Add("Stage vs Comp Frac");
                    m_hsCubeRealComponentWiseNode.Add("Vap to above Nozzle Dia");
                }
            }
            #region Catch
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            #endregion //Catch
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMessage);
            }
        }
        /// <summary>
        /// List of node names that are realizable in the component-wise way
        /// </summary>
        public static void InitializeHashSetMatrixRealComponentWiseNode()
        {
            string sMessage = "";
            try
            {
                // Built only while null; it holds the Matrix(Real) counterparts of the cube list.
                if (m_hsMatrixRealComponentWiseNode == null)
                {
                    m_hsMatrixRealComponentWiseNode = new HashSet<string>();
                    // Some names such as Comp Mass Frac and Pure Component BPs are in both the
                    // cube and the matrix sets, so the node's data type decides which set is
                    // consulted.
                    m_hsMatrixRealComponentWiseNode.Add("Calculator");
                    m_hsMatrixRealComponentWiseNode.Add("Comp K Value - Heavy Liquid");
                    m_hsMatrixRealComponentWiseNode.Add("Comp K Value - Light Liquid");
                    m_hsMatrixRealComponentWiseNode.Add("Comp K Value - Liq1 / Liq2");
                    m_hsMatrixRealComponentWiseNode.Add("Comp K Value - Mixed Liquid");
                    m_hsMatrixRealComponentWiseNode.Add("Comp Mass Flow");
                    m_hsMatrixRealComponentWiseNode.Add("Comp Mass Frac");
                    m_hsMatrixRealComponentWiseNode.Add("Comp Molar Flow");
                    m_hsMatrixRealComponentWiseNode.Add("Comp Mole Frac");
                    m_hsMatrixRealComponentWiseNode.Add("Comp Volume Flow");
                    m_hsMatrixRealComponentWiseNode.Add("Comp Volume Frac");
                    m_hsMatrixRealComponentWiseNode.Add("Master Comp Mass Flow");
                    m_hsMatrixRealComponentWiseNode.Add("Master Comp Mass Frac");
                    m_hsMatrixRealComponentWiseNode.Add("Master Comp Molar Flow");
                    m_hsMatrixRealComponentWiseNode.Add("Master Comp Mole Frac");
                    m_hsMatrixRealComponentWiseNode.Add("Master Comp Volume Flow");
                    m_hsMatrixRealComponentWiseNode.Add("Master Comp Volume Frac");
                    m_hsMatrixRealComponentWiseNode.Add("Pure Component BPs");
                    m_hsMatrixRealComponentWiseNode.Add("Vessel Mole Frac");
                }
            }
            #region Catch
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            #endregion //Catch
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMessage);
            }
        }
        /// <summary>
        /// Initializes m_arrAttribute and m_arrAttributeForCalculatorOrUnder
        /// </summary>
        /// <returns></returns>
        public static string InitializeCxsAttributes()
        {
            string sMessage = "";
            try
            {
                // Both arrays are rebuilt when either is null, so they are always created as a
                // pair.
                if (m_arrAttribute == null || m_arrAttributeForCalculatorOrUnder == null)
                {
                    // Thirteen names passed to BatchGet in this order.
                    // GetAttributesForAListOfPaths handles each result by attribute name, not by
                    // position, so the order here does not matter to it.
                    m_arrAttribute = new string[13];
                    m_arrAttribute[0] = "child_ids";
                    m_arrAttribute[1] = "has_children";
                    m_arrAttribute[2] = "isleaf";
                    m_arrAttribute[3] = "islink";
                    m_arrAttribute[4] = "status";
                    m_arrAttribute[5] = "type";
                    m_arrAttribute[6] = "dimension";
                    m_arrAttribute[7] = "uom";
                    m_arrAttribute[8] = "description";
                    m_arrAttribute[9] = "container_category";
                    m_arrAttribute[10] = "is_container";
                    m_arrAttribute[11] = "container_category";
                    m_arrAttribute[12] = "is_hierarchy";

                    // Twelve entries, the same as above without status, so nodes read with this
                    // list get no Status value from the batch.
                    m_arrAttributeForCalculatorOrUnder = new string[12];
                    m_arrAttributeForCalculatorOrUnder[0] = "child_ids";
                    m_arrAttributeForCalculatorOrUnder[1] = "has_children";
                    m_arrAttributeForCalculatorOrUnder[2] = "isleaf";
                    m_arrAttributeForCalculatorOrUnder[3] = "islink";
                    m_arrAttributeForCalculatorOrUnder[4] = "type";
                    m_arrAttributeForCalculatorOrUnder[5] = "dimension";
                    m_arrAttributeForCalculatorOrUnder[6] = "uom";
                    m_arrAttributeForCalculatorOrUnder[7] = "description";
                    m_arrAttributeForCalculatorOrUnder[8] = "container_category";
                    m_arrAttributeForCalculatorOrUnder[9] = "is_container";
                    m_arrAttributeForCalculatorOrUnder[10] = "container_category";
                    m_arrAttributeForCalculatorOrUnder[11] = "is_hierarchy";
                }
            }
            #region Catch
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            #endregion //Catch
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            // Returns the error text rather than throwing; an empty string means both arrays are
            // ready.
            return sMessage;
        }
        /// <summary>
        /// Retrieves the attributes for the paths in the input list.
        /// Attributes will be stored in the AOLCxsNode object.
        /// </summary>
        /// <param name="xCxsCase">Current CxsCase object</param>
        /// <param name="lstPathU">List of paths.  Each of them is an upper-case string.</param>
        /// <param name="bForCalculatorOrUnder">Indicates whether the nodes are under Calculator or Unit Ops</param>
        /// <returns>Error message</returns>
        public static string GetAttributesForAListOfPaths(BelneLia.AspenCxs.CxsCase xCxsCase, int iLevel, List<string> lstPathU, bool bForCalculatorOrUnder, bool bIgnoreBatchGetError)
        {
            // Reads a fixed attribute set for every path in one BatchGet, writes each result into
            // the matching AOLCxsNode in m_dicAOLCxsNodeAll, and then finalizes the nodes when
            // iLevel is zero or more. It needs InitializeCxsAttributes, m_dicAttribute and
            // m_dicNodeType to be ready. When the batch call fails and AOLConstants.m_HasBatchSep
            // is set, it retries path by path and drops the nodes that still cannot be read.
            string sMessage = "";
            string[] arrPath = null;
            string[] arrPartner = null;
            // Records how far the try block got: 0 while the path arrays are built, 100 during
            // BatchGet, 101 once results are being applied. The catch retries path by path only at
            // 100, when BatchGet itself failed.
            int iLastLocationUObtainResults = 0;
            List<string> lstPathU2 = null;

            // Start time for the optional speed log written when AOLDebug.m_DebugOfflineToOnline
            // is set.
            DateTime sdt = System.DateTime.Now;
            try
            {
                // Parallel arrays with one entry per requested path; each partner is an empty
                // string.
                arrPath = new string[lstPathU.Count];
                arrPartner = new string[lstPathU.Count];
                for (int i = 0; i < lstPathU.Count; i++)
                {
                    arrPartner[i] = "";
                    // The list holds upper-case keys, while BatchGet receives the real-case Path
                    // stored on the node. A key missing from m_dicAOLCxsNodeAll throws while the
                    // marker is still 0, so it is reported and never retried.
                    AOLCxsNode anAOLCxsNode = m_dicAOLCxsNodeAll[lstPathU[i]];
                    arrPath[i] = anAOLCxsNode.Path;
                }
                iLastLocationUObtainResults = 100;
                object xOut;
                // Nodes under a Calculator or Unit Ops are read with the list that leaves out
                // status.
                if (!bForCalculatorOrUnder)
                {
                    xOut = xCxsCase.BatchGet(arrPath, arrPartner, m_arrAttribute);
                }
                else
                {
                    xOut = xCxsCase.BatchGet(arrPath, arrPartner, m_arrAttributeForCalculatorOrUnder);
                }
                iLastLocationUObtainResults = 101;
                // A result that is not CxsBatchRequestData makes the as-cast null, and the
                // Requests access then throws; that exception reaches the catch with the marker at
                // 101, so it is reported without retry.
                ReadOnlyCollection<CxsBatchRequest> requests = (xOut as CxsBatchRequestData).Requests;
                bool bIsLink;
                bool bIsLeaf;
                bool bHasChildren;
                bool bIsContainerNode;
                bool bIsHierarchy;
                string sPath;
                string sDescription;
                int index = -1;
                foreach (CxsBatchRequest xRequest in requests)
                {
                    index = index + 1;
                    // Result paths are upper-cased to match the dictionary keys; a result path not
                    // in m_dicAOLCxsNodeAll throws KeyNotFoundException.
                    sPath = xRequest.Path.ToUpper();
                    // Registers every attribute name that comes back, once per name.
                    if (!m_dicAttribute.ContainsKey(xRequest.Attribute))
                    {
                        m_dicAttribute.Add(xRequest.Attribute, xRequest.Attribute);
                    }
                    switch (xRequest.Attribute)
                    {
                        case ("child_ids"):
                            // child_ids is stored as the raw string returned, without splitting.
                            m_dicAOLCxsNodeAll[sPath].ChildIDs = xRequest.ValueAsString;
                            break;
                        case ("has_children"):
                            // A missing boolean value counts as false; isleaf, islink,
                            // is_hierarchy and is_container below follow the same rule.
                            if (!xRequest.ValueAsBoolean.HasValue)
                            {
                                bHasChildren = false;
                            }
                            else
                            {
                                bHasChildren = xRequest.ValueAsBoolean.Value;
                            }
                            m_dicAOLCxsNodeAll[sPath].HasChildren = bHasChildren;
                            break;
                        case ("isleaf"):
                            if (!xRequest.ValueAsBoolean.HasValue)
                            {
                                bIsLeaf = false;
                            }
                            else
                            {
                                bIsLeaf = xRequest.ValueAsBoolean.Value;
                            }
                            m_dicAOLCxsNodeAll[sPath].IsLeaf = bIsLeaf;
                            break;
                        case ("islink"):
                            if (!xRequest.ValueAsBoolean.HasValue)
                            {
                                bIsLink = false;
                            }
                            else
                            {
                                bIsLink = xRequest.ValueAsBoolean.Value;
                            }
                            m_dicAOLCxsNodeAll[sPath].IsLink = bIsLink;
                            break;
                        case ("status"):
                            // Status is only set for nodes read with m_arrAttribute, since the
                            // Calculator list does not request it.
                            m_dicAOLCxsNodeAll[sPath].Status = xRequest.ValueAsString;
                            break;
                        case ("type"):
                            // Each new type string is recorded once in m_dicNodeType before the
                            // node is updated.
                            if (!m_dicNodeType.ContainsKey(xRequest.ValueAsString))
                            {
                                m_dicNodeType.Add(xRequest.ValueAsString, xRequest.ValueAsString);
                            }
                            m_dicAOLCxsNodeAll[sPath].NodeType = xRequest.ValueAsString;
                            break;
                        case ("dimension"):
                            // Dimension and unit are stored as returned; uom goes into the node's
                            // Units property.
                            m_dicAOLCxsNodeAll[sPath].Dimension = xRequest.ValueAsString;
                            break;
                        case ("uom"):
                            m_dicAOLCxsNodeAll[sPath].Units = xRequest.ValueAsString;
                            break;
                        case ("description"):
                            // Line breaks in descriptions become single spaces. CR LF is replaced
                            // first so that one Windows line break yields one space: a, CR, LF, b
                            // becomes "a b", whereas replacing LF first would leave a CR that
                            // becomes a second space.
                            sDescription = xRequest.ValueAsString;
                            sDescription = sDescription.Replace("\r\n", " ");
                            sDescription = sDescription.Replace("\n", " ");
                            sDescription = sDescription.Replace("\r", " ");
                            m_dicAOLCxsNodeAll[sPath].Description = sDescription;
                            break;
                        case ("is_hierarchy"):
                            if (!xRequest.ValueAsBoolean.HasValue)
                            {
                                bIsHierarchy = false;
                            }
                            else
                            {
                                bIsHierarchy = xRequest.ValueAsBoolean.Value;
                            }
                            m_dicAOLCxsNodeAll[sPath].IsHierarchy = bIsHierarchy;
                            break;
                        case ("is_container"):
                            if (!xRequest.ValueAsBoolean.HasValue)
                            {
                                bIsContainerNode = false;
                            }
                            else
                            {
                                bIsContainerNode = xRequest.ValueAsBoolean.Value;
                            }
                            m_dicAOLCxsNodeAll[sPath].IsContainer = bIsContainerNode;
                            break;
                        case ("container_category"):
                            // container_category appears twice in the request lists, and each
                            // result simply overwrites ContainerCategory with the value returned.
                            m_dicAOLCxsNodeAll[sPath].ContainerCategory = xRequest.ValueAsString;
                            break;
                        case ("value"):
                            m_dicAOLCxsNodeAll[sPath].Value = xRequest.ValueAsString;
                            break;
                        default:
                            break;
                    }
                }
                // A second pass over the caller's keys runs after every attribute has been
                // applied, so FinalizeNode sees complete data.
                foreach (string sPathU in lstPathU)
                {
                    if (bForCalculatorOrUnder)
                    {
                        // The flag is set on every node in the list, regardless of which results
                        // came back.
                        m_dicAOLCxsNodeAll[sPathU].IsCalculatorOrUnder = true;
                    }
                    // A negative iLevel skips finalization, so only the raw attributes are stored.
                    if (iLevel >= 0)
                    {
                        sMessage = m_dicAOLCxsNodeAll[sPathU].FinalizeNode();
                        if (sMessage.Length > 0)
                        {
                            // The first node whose FinalizeNode returns text stops the loop; later
                            // nodes stay unfinalized and that text is returned.
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // AOLConstants.m_HasBatchSep turns on the recovery path. Without it, the error is
                // returned with the full list of sent paths.
                if (AOLConstants.m_HasBatchSep)
                {
                    // Only a failure inside BatchGet, marker 100, is recovered; failures while
                    // building the arrays or applying results are reported as they are.
                    if (iLastLocationUObtainResults == 100)
                    {
                        // First level: each path is retried alone with bIgnoreBatchGetError set to
                        // true. With keys A, B and C where B cannot be read, A and C succeed, and
                        // B's single call fails in BatchGet and takes the removal branch, so the
                        // overall result is empty and B is gone from the tree.
                        if (!bIgnoreBatchGetError)
                        {
                            try
                            {
                                // One single-item list is reused and cleared before each path, so
                                // every recursive call sees exactly one key.
                                lstPathU2 = new List<string>();
                                for (int i = 0; i < lstPathU.Count; i++)
                                {
                                    lstPathU2.Clear();
                                    lstPathU2.Add(lstPathU[i]);
                                    sMessage = GetAttributesForAListOfPaths(xCxsCase, iLevel, lstPathU2, bForCalculatorOrUnder, true);
                                    if (sMessage.Length > 0)
                                    {
                                        // A single-path call returns text only for failures other
                                        // than its own BatchGet, such as FinalizeNode errors or
                                        // lookups; the first such text ends the retries.
                                        break;
                                    }
                                }
                            }
                            catch (Exception ex2)
                            {
                                sMessage = ex2.Message + "\r\n" + ex2.StackTrace;
                            }
                        }
                        else
                        {
                            // Second level: the BatchGet for this path failed even alone, so the
                            // node is detached and forgotten, and no error is reported.
                            try
                            {
                                // Only the first key is removed; the retry loop above always
                                // passes a single-item list.
                                AOLCxsNode anAOLCxsNode = m_dicAOLCxsNodeAll[lstPathU[0]];
                                AOLCxsNode aParent = anAOLCxsNode.Parent;
                                // A node without a parent has nothing to detach from, but it is
                                // still removed from the dictionary.
                                if (aParent != null)
                                {
                                    aParent.RemoveANode(anAOLCxsNode);
                                }
                                m_dicAOLCxsNodeAll.Remove(lstPathU[0]);
                            }
                            catch (Exception ex2)
                            {
                                sMessage = ex2.Message + "\r\n" + ex2.StackTrace;
                            }
                        }
                    }
                    else
                    {
                        // With the marker not at 100, the failure happened outside BatchGet, so
                        // the error is returned without a retry.
                        sMessage = ex.Message + "\r\n" + ex.StackTrace;
                    }
                }
                else
                {
                    sMessage = ex.Message + "\r\n" + ex.StackTrace;
                    if (arrPath != null)
                    {
                        // Appends the real-case paths that were sent, one per line, after the
                        // stack trace.
                        sMessage = sMessage + "\r\n" + string.Join("\r\n", arrPath);
                    }
                }
            }
            if (sMessage.Length > 0)
            {
                // Every failure message also lists the caller's upper-case keys after a blank
                // line, and then the routine name.
                sMessage = sMessage + "\r\n" + "\r\n" + string.Join("\r\n", lstPathU) + "\r\n";
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            else if (AOLDebug.m_DebugOfflineToOnline)
            {
                try
                {
                    // Elapsed whole milliseconds. A call shorter than 1 ms gives 0 and is skipped,
                    // so the division below never divides by zero.
                    Int64 iMilliseconds = (Int64)(DateTime.Now - sdt).TotalMilliseconds;
                    if (iMilliseconds > 0)
                    {
                        // Speed is paths per millisecond; the double cast keeps the fraction, so 3
                        // paths in 2 ms give 1.5 rather than 1, and 50 paths in 25 ms give 2.0.
                        // The running minimum and maximum are updated from it.
                        AOLDebug.m_OfflineToOnlineSpeed = lstPathU.Count / (double)iMilliseconds;
                        if (AOLDebug.m_OfflineToOnlineSpeed > AOLDebug.m_OfflineToOnlineSpeedMax)
                        {
                            AOLDebug.m_OfflineToOnlineSpeedMax = AOLDebug.m_OfflineToOnlineSpeed;
                        }
                        if (AOLDebug.m_OfflineToOnlineSpeed < AOLDebug.m_OfflineToOnlineSpeedMin)
                        {
                            AOLDebug.m_OfflineToOnlineSpeedMin = AOLDebug.m_OfflineToOnlineSpeed;
                        }
                        if (lstPathU.Count == 1)
                        {
                            // Single-path calls are logged only when they take at least 10 ms. The
                            // tab-separated line holds the path, milliseconds, speed, minimum and
                            // maximum.
                            if (iMilliseconds >= 10)
                            {
                                MessageUtils.LogMessage(AOLDebug.m_FilePathNameForOfflineToOnlineSpeed,
                                    m_dicAOLCxsNodeAll[lstPathU[0]].Path + "\t"
                                    + iMilliseconds.ToString() + "\t"
                                    + AOLDebug.m_OfflineToOnlineSpeed.ToString() + "\t"
                                    + AOLDebug.m_OfflineToOnlineSpeedMin.ToString() + "\t"
                                    + AOLDebug.m_OfflineToOnlineSpeedMax.ToString());
                            }
                        }
                        else
                        {
                            // Multi-path calls are always logged, with the path count in the first
                            // column in place of a path.
                            MessageUtils.LogMessage(AOLDebug.m_FilePathNameForOfflineToOnlineSpeed,
                                lstPathU.Count.ToString() + "\t"
                                + iMilliseconds.ToString() + "\t"
                                + AOLDebug.m_OfflineToOnlineSpeed.ToString() + "\t"
                                + AOLDebug.m_OfflineToOnlineSpeedMin.ToString() + "\t"
                                + AOLDebug.m_OfflineToOnlineSpeedMax.ToString());
                        }
                    }
                }
                catch {; }
            }
            // Empty when every path was read and finalized, or when the only failures were nodes
            // dropped by the per-path fallback.
            return sMessage;
        }
        /// <summary>
        /// Retrieves the attributes for the paths in the input list.
        /// Attributes will be stored in the AOLCxsNode object.
        /// </summary>
        /// <param name="xCxsCase">Current CxsCase object</param>
        /// <param name="lstPathU">List of paths.  Each of them is an upper-case string.</param>
        /// <returns>Error message</returns>
        public static string GetAttributesForAListOfPathsForAPEOVars(BelneLia.AspenCxs.CxsCase xCxsCase,
            List<string> lstPathU)
        {
            // A narrower variant of GetAttributesForAListOfPaths for EO variable nodes: it reads
            // five attributes in one batch and stores them on the shared nodes, with no
            // finalization and no per-path fallback.
            string sMessage = "";
            string[] arrPath = null;
            string[] arrPartner = null;
            string[] arrAttribute = null;

            DateTime sdt = System.DateTime.Now;
            try
            {
                arrPath = new string[lstPathU.Count];
                arrPartner = new string[lstPathU.Count];
                for (int i = 0; i < lstPathU.Count; i++)
                {
                    arrPartner[i] = "";
                    AOLCxsNode anAOLCxsNode = m_dicAOLCxsNodeAll[lstPathU[i]];
                    arrPath[i] = anAOLCxsNode.Path;
                }

                // Only status, type, dimension, uom and description are read; child and flag
                // attributes are not read for these nodes.
                arrAttribute = new string[5];
                arrAttribute[0] = "status";
                arrAttribute[1] = "type";
                arrAttribute[2] = "dimension";
                arrAttribute[3] = "uom";
                arrAttribute[4] = "description";

                object xOut;
                // Any BatchGet failure goes straight to the catch; there is no path-by-path retry
                // here.
                xOut = xCxsCase.BatchGet(arrPath, arrPartner, arrAttribute);

                ReadOnlyCollection<CxsBatchRequest> requests = (xOut as CxsBatchRequestData).Requests;

                string sPath;
                string sDescription;
                int index = -1;
                foreach (CxsBatchRequest xRequest in requests)
                {
                    index = index + 1;
                    // Follows the same upper-case key rule as the main reader; a returned path not
                    // in m_dicAOLCxsNodeAll throws and is reported.
                    sPath = xRequest.Path.ToUpper();
                    if (!m_dicAttribute.ContainsKey(xRequest.Attribute))
                    {
                        m_dicAttribute.Add(xRequest.Attribute, xRequest.Attribute);
                    }
                    switch (xRequest.Attribute)
                    {
                        case ("status"):
                            m_dicAOLCxsNodeAll[sPath].Status = xRequest.ValueAsString;
                            break;
                        case ("type"):
                            if (!m_dicNodeType.ContainsKey(xRequest.ValueAsString))
                            {
                                m_dicNodeType.Add(xRequest.ValueAsString, xRequest.ValueAsString);
                            }
                            m_dicAOLCxsNodeAll[sPath].NodeType = xRequest.ValueAsString;
                            break;
                        case ("dimension"):
                            m_dicAOLCxsNodeAll[sPath].Dimension = xRequest.ValueAsString;
                            break;
                        case ("uom"):
                            m_dicAOLCxsNodeAll[sPath].Units = xRequest.ValueAsString;
                            break;
                        case ("description"):
                            // Line breaks are flattened the same way as in the main reader, CR LF
                            // first.
                            sDescription = xRequest.ValueAsString;
                            sDescription = sDescription.Replace("\r\n", " ");
                            sDescription = sDescription.Replace("\n", " ");
                            sDescription = sDescription.Replace("\r", " ");
                            m_dicAOLCxsNodeAll[sPath].Description = sDescription;
                            break;
                        case ("value"):
                            m_dicAOLCxsNodeAll[sPath].Value = xRequest.ValueAsString;
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure is returned with the sent paths, and later the caller's keys,
                // appended.
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
                if (arrPath != null)
                {
                    sMessage = sMessage + "\r\n" + string.Join("\r\n", arrPath);
                }
            }
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n" + "\r\n" + string.Join("\r\n", lstPathU) + "\r\n";
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            else if (AOLDebug.m_DebugOfflineToOnline)
            {
                try
                {
                    // Speed logging is the same as in the main reader and writes to the same
                    // AOLDebug fields, so the minimum and maximum cover both kinds of call.
                    Int64 iMilliseconds = (Int64)(DateTime.Now - sdt).TotalMilliseconds;
                    if (iMilliseconds > 0)
                    {
                        AOLDebug.m_OfflineToOnlineSpeed = lstPathU.Count / (double)iMilliseconds;
                        if (AOLDebug.m_OfflineToOnlineSpeed > AOLDebug.m_OfflineToOnlineSpeedMax)
                        {
                            AOLDebug.m_OfflineToOnlineSpeedMax = AOLDebug.m_OfflineToOnlineSpeed;
                        }
                        if (AOLDebug.m_OfflineToOnlineSpeed < AOLDebug.m_OfflineToOnlineSpeedMin)
                        {
                            AOLDebug.m_OfflineToOnlineSpeedMin = AOLDebug.m_OfflineToOnlineSpeed;
                        }
                        if (lstPathU.Count == 1)
                        {
                            if (iMilliseconds >= 10)
                            {
                                MessageUtils.LogMessage(AOLDebug.m_FilePathNameForOfflineToOnlineSpeed,
                                    m_dicAOLCxsNodeAll[lstPathU[0]].Path + "\t"
                                    + iMilliseconds.ToString() + "\t"
                                    + AOLDebug.m_OfflineToOnlineSpeed.ToString() + "\t"
                                    + AOLDebug.m_OfflineToOnlineSpeedMin.ToString() + "\t"
                                    + AOLDebug.m_OfflineToOnlineSpeedMax.ToString());
                            }
                        }
                        else
                        {
                            MessageUtils.LogMessage(AOLDebug.m_FilePathNameForOfflineToOnlineSpeed,
                                lstPathU.Count.ToString() + "\t"
                                + iMilliseconds.ToString() + "\t"
                                + AOLDebug.m_OfflineToOnlineSpeed.ToString() + "\t"
                                + AOLDebug.m_OfflineToOnlineSpeedMin.ToString() + "\t"
                                + AOLDebug.m_OfflineToOnlineSpeedMax.ToString());
                        }
                    }
                }
                catch {; }
            }
            // Empty on success.
            return sMessage;
        }
        /// <summary>
        /// Gets the status of the solver
        /// </summary>
        /// <param name="xCxsCase">Current CxsCase object</param>
        /// <param name="sSolverStatus">On output, the solver status</param>
        /// <returns>Error message</returns>
        public static string GetSolverStatus(BelneLia.AspenCxs.CxsCase xCxsCase, out string sSolverStatus)
        {
            // Reads the status attribute of the case's Solver object directly rather than through
            // BatchGet.
            string sMessage = "";
            // Left empty when the call fails or returns null.
            sSolverStatus = "";
            try
            {
                object xOut = xCxsCase.Solver.GetAttribute("status");
                if (xOut == null)
                {
                    sMessage = Resources.FailedToRetrieveSolverStatus;
                    // A null status is treated as an error; the jump skips ToString but still adds
                    // the routine name at done.
                    goto done;
                }
                sSolverStatus = xOut.ToString();
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            done:
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Gets the status code of the application model
        /// </summary>
        /// <param name="xCxsCase">Current CxsCase object</param>
        /// <param name="iStatusCode">On output, the status code</param>
        /// <returns>Error message</returns>
        public static string GetStatusCode(BelneLia.AspenCxs.CxsCase xCxsCase, out int iStatusCode)
        {
            string sMessage = "";
            // -1 is what the caller receives when the read fails.
            iStatusCode = -1;
            try
            {
                // Reads status_code of Top.AppModel. The (int) unboxing succeeds only for a boxed
                // int, so a boxed value of another type throws InvalidCastException and a null
                // throws NullReferenceException, each returned as the error text.
                iStatusCode = (int)xCxsCase.BatchGet("Top.AppModel", "status_code");
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Gets the names of the child nodes of a given node.
        /// </summary>
        /// <param name="xCxsCase">Current CxsCase object</param>
        /// <param name="sParentPath">Path to the parent node</param>
        /// <param name="lstDataFitObject">On output, this list will contain the child names.</param>
        /// <returns>Error message</returns>
        public static string GetChildFolders(BelneLia.AspenCxs.CxsCase xCxsCase, string sParentPath,
            out List<string> lstDataFitObject)
        {
            string sMessage = "";
            // Created before the try, so the caller always gets a list; it stays empty when the
            // node has no children or GetChildIDs fails.
            lstDataFitObject = new List<string>();
            try
            {
                string sChildIDs;
                // GetChildIDs performs the single-path child_ids read and reports an error when no
                // child_ids result comes back.
                sMessage = GetChildIDs(xCxsCase, sParentPath, out sChildIDs);
                if (sMessage != "")
                {
                    goto done;
                }
                // Blank child_ids means no children, which is success with an empty list.
                if (string.IsNullOrWhiteSpace(sChildIDs))
                {
                    goto done;
                }
                sChildIDs = sChildIDs.Trim();
                // Splits on AOLConstants.CharArrayNewLineWOR and trims each piece. Empty pieces
                // from adjacent separators are kept, since Split is called without
                // RemoveEmptyEntries.
                string[] sIDs = sChildIDs.Split(AOLConstants.CharArrayNewLineWOR);
                for (int i = 0; i < sIDs.Length; i++)
                {
                    lstDataFitObject.Add(sIDs[i].Trim());
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            done:
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Gets the child_ids attribute of a given node.
        /// </summary>
        /// <param name="xCxsCase">Current CxsCase object</param>
        /// <param name="sParentPath">Path to the node</param>
        /// <param name="sChildIDs">On output, the child IDs separated by new lines</param>
        /// <returns>Error message</returns>
        public static string GetChildIDs(BelneLia.AspenCxs.CxsCase xCxsCase, string sParentPath, out string sChildIDs)
        {
            string sMessage = "";
            // Upper-cased once so each returned request can be matched to the requested path
            // regardless of case.
            string sParentPathU = sParentPath.ToUpper();
            string[] arrPath;
            string[] arrPartner;
            string[] arrAttribute;
            bool bFound = false;
            sChildIDs = "";
            try
            {
                arrPath = new string[1];
                arrPartner = new string[1];
                arrAttribute = new string[1];
                arrPartner[0] = "";
                arrPath[0] = sParentPath;
                arrAttribute[0] = "child_ids";
                object xOut = xCxsCase.BatchGet(arrPath, arrPartner, arrAttribute);
                foreach (CxsBatchRequest xRequest in (xOut as CxsBatchRequestData).Requests)
                {
                    // Only the result for the requested path and the child_ids attribute counts;
                    // if several match, the last one wins.
                    if (xRequest.Path.ToUpper() == sParentPathU)
                    {
                        string sAttribute = xRequest.Attribute;
                        if (sAttribute == "child_ids")
                        {
                            sChildIDs = xRequest.ValueAsString;
                            bFound = true;
                        }
                    }
                }
                // A batch that returns no matching result is an error, unlike a node whose
                // child_ids is blank, which sets bFound and returns an empty string.
                if (!bFound)
                {
                    sMessage = string.Format(Resources.FailedToRetrieveChildIDsForNode, sParentPath);
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Gets the trimmed string value of a leaf node.
        /// </summary>
        /// <param name="xCxsCase">Current CxsCase object</param>
        /// <param name="sPath">Path to the leaf node</param>
        /// <param name="sValue">On output, the value. Empty if not available.</param>
        /// <returns>Error message</returns>
        public static string GetLeafStringValue(BelneLia.AspenCxs.CxsCase xCxsCase, string sPath, out string sValue)
        {
            string sMessage = "";
            sValue = "";
            try
            {
                // The third argument is the unit, empty here. A null result leaves sValue empty
                // without an error, so a null read and an empty value look the same to the caller.
                object xOut = xCxsCase.BatchGet(sPath, "value", "");
                if (xOut != null)
                {
                    // The value is converted with ToString and trimmed of surrounding white space.
                    sValue = xOut.ToString().Trim();
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Sets the string value of a leaf node.
        /// </summary>
        /// <param name="xCxsCase">Current CxsCase object</param>
        /// <param name="sPath">Path to the leaf node</param>
        /// <param name="sValue">Value to be set</param>
        /// <returns>Error message</returns>
        public static string SetLeafStringValue(BelneLia.AspenCxs.CxsCase xCxsCase, string sPath, string sValue)
        {
            string sMessage = "";
            try
            {
                object xVal;
                // Builds a one-entry batch holding the path, the value attribute, an empty unit
                // and the string value.
                CxsBatchRequestData xRequest = new CxsBatchRequestData();
                xVal = sValue;
                xRequest.AddRequest(sPath, "value", "", xVal);
                // The inner try separates a BatchSet failure, reported with the path, the value
                // and an empty unit, from failures while the request is being built.
                try
                {
                    xCxsCase.BatchSet(xRequest);
                }
                catch (Exception ex)
                {
                    sMessage = Resources.ErrorEncounteredWhileSettingValueForAVariable + "\r\n"
                        + string.Format(Resources.VariableNameArg, sPath) + "\r\n"
                        + string.Format(Resources.ValueArg, sValue) + "\r\n"
                        + string.Format(Resources.UOM2, "") + "\r\n"
                        + ex.Message + "\r\n" + ex.StackTrace;
                    goto done;
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            done:
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Gets the lower limit of a variable.
        /// </summary>
        /// <param name="xCxsCase">Current CxsCase object</param>
        /// <param name="sPath">Path to the variable</param>
        /// <param name="sUOM">UOM of the value</param>
        /// <param name="dValue">On output, the lower limit</param>
        /// <returns>Error message</returns>
        public static string GetAMLowerLimit(BelneLia.AspenCxs.CxsCase xCxsCase, string sPath, string sUOM, out double dValue)
        {
            string sMessage = "";
            // 1e+35 is what the caller receives when the read fails or returns null.
            dValue = 1e+35;
            try
            {
                // The limit is read in the unit named by sUOM.
                object xOut = xCxsCase.BatchGet(sPath, "lower_limit", sUOM);
                if (xOut == null)
                {
                    sMessage = string.Format(Resources.LowerLimitForVariableIsNull, sPath);
                    goto done;
                }
                // The (double) unboxing accepts only a boxed double; a boxed float or int throws
                // InvalidCastException, which is returned as the error.
                dValue = (double)xOut;
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            done:
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Sets the lower limit of a variable.
        /// </summary>
        /// <param name="xCxsCase">Current CxsCase object</param>
        /// <param name="sPath">Path to the variable</param>
        /// <param name="sUOM">UOM of the value</param>
        /// <param name="dValue">Lower limit to be set</param>
        /// <returns>Error message</returns>
        public static string SetAMLowerLimit(BelneLia.AspenCxs.CxsCase xCxsCase, string sPath, string sUOM, double dValue)
        {
            string sMessage = "";
            try
            {
                CxsBatchRequestData xRequest = new CxsBatchRequestData();
                // dValue is taken to be in sUOM; a BatchSet failure is reported with the path, the
                // value and that unit.
                xRequest.AddRequest(sPath, "lower_limit", sUOM, dValue);
                try
                {
                    xCxsCase.BatchSet(xRequest);
                }
                catch (Exception ex)
                {
                    sMessage = Resources.ErrorEncounteredWhileSettingLowerLimitForAVariable + "\r\n"
                        + string.Format(Resources.VariableNameArg, sPath) + "\r\n"
                        + string.Format(Resources.ValueArg, dValue.ToString()) + "\r\n"
                        + string.Format(Resources.UOM2, sUOM) + "\r\n"
                        + ex.Message + "\r\n" + ex.StackTrace;
                    goto done;
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            done:
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Gets the upper limit of a variable.
        /// </summary>
        /// <param name="xCxsCase">Current CxsCase object</param>
        /// <param name="sPath">Path to the variable</param>
        /// <param name="sUOM">UOM of the value</param>
        /// <param name="dValue">On output, the upper limit</param>
        /// <returns>Error message</returns>
        public static string GetAMUpperLimit(BelneLia.AspenCxs.CxsCase xCxsCase, string sPath, string sUOM, out double dValue)
        {
            string sMessage = "";
            // The same 1e+35 default as the lower limit, kept on failure or a null read.
            dValue = 1e+35;
            try
            {
                // Reads upper_limit in the unit named by sUOM.
                object xOut = xCxsCase.BatchGet(sPath, "upper_limit", sUOM);
                if (xOut == null)
                {
                    sMessage = string.Format(Resources.UpperLimitForVariableIsNull, sPath);
                    goto done;
                }
                // Only a boxed double unboxes here; any other boxed type throws and becomes the
                // error text.
                dValue = (double)xOut;
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            done:
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Sets the upper limit of a variable.
        /// </summary>
        /// <param name="xCxsCase">Current CxsCase object</param>
        /// <param name="sPath">Path to the variable</param>
        /// <param name="sUOM">UOM of the value</param>
        /// <param name="dValue">Upper limit to be set</param>
        /// <returns>Error message</returns>
        public static string SetAMUpperLimit(BelneLia.AspenCxs.CxsCase xCxsCase, string sPath, string sUOM, double dValue)
        {
            string sMessage = "";
            try
            {
                CxsBatchRequestData xRequest = new CxsBatchRequestData();
                // dValue is taken to be in sUOM; failures are reported with the path, the value
                // and the unit, as for the lower limit.
                xRequest.AddRequest(sPath, "upper_limit", sUOM, dValue);
                try
                {
                    xCxsCase.BatchSet(xRequest);
                }
                catch (Exception ex)
                {
                    sMessage = Resources.ErrorEncounteredWhileSettingUpperLimitForAVariable + "\r\n"
                        + string.Format(Resources.VariableNameArg, sPath) + "\r\n"
                        + string.Format(Resources.ValueArg, dValue.ToString()) + "\r\n"
                        + string.Format(Resources.UOM2, sUOM) + "\r\n"
                        + ex.Message + "\r\n" + ex.StackTrace;
                    goto done;
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            done:
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Gets the flags of the paths that are already in the input dictionary.
        /// </summary>
        /// <param name="xCxsCase">Current CxsCase object</param>
        /// <param name="arrPath">Input paths</param>
        /// <param name="dicPathUIsLeaf">Dictionary of upper-case path -> flag. It will be updated as a result.</param>
        /// <returns>Error message</returns>
        private static string GetIsLeafFlags(BelneLia.AspenCxs.CxsCase xCxsCase, string[] arrPath,
            ref Dictionary<string, bool> dicPathUIsLeaf)
        {
            // Updates existing entries of dicPathUIsLeaf from one BatchGet. Result paths that are
            // not already keys are ignored, and keys with no result keep their old value.
            string sMessage = "";
            try
            {
                string[] arrPartner = new string[arrPath.Length];
                string[] arrAttribute = new string[1];
                string sPathU;
                bool bIsLeaf;
                bool bHasChildren;
                for (int i = 0; i < arrPartner.Length; i++)
                {
                    arrPartner[i] = "";
                }
                // Only has_children is requested, so each matched entry receives the has_children
                // value through the branch below.
                arrAttribute[0] = "has_children";
                object xOut = xCxsCase.BatchGet(arrPath, arrPartner, arrAttribute);
                foreach (CxsBatchRequest xRequest in (xOut as CxsBatchRequestData).Requests)
                {
                    sPathU = xRequest.Path.ToUpper();
                    // Result paths are upper-cased before the membership test so they match the
                    // dictionary keys.
                    if (!dicPathUIsLeaf.ContainsKey(sPathU))
                    {
                        continue;
                    }
                    switch (xRequest.Attribute)
                    {
                        case ("isleaf"):
                            // A missing boolean counts as false, in both branches.
                            if (!xRequest.ValueAsBoolean.HasValue)
                            {
                                bIsLeaf = false;
                            }
                            else
                            {
                                bIsLeaf = xRequest.ValueAsBoolean.Value;
                            }
                            dicPathUIsLeaf[sPathU] = bIsLeaf;
                            break;
                        case ("has_children"):
                            if (!xRequest.ValueAsBoolean.HasValue)
                            {
                                bHasChildren = false;
                            }
                            else
                            {
                                bHasChildren = xRequest.ValueAsBoolean.Value;
                            }
                            dicPathUIsLeaf[sPathU] = bHasChildren;
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Gets the AOLCxsNode.Status and AOLFlowsheet.Dimension attributes for the path in the input list
        /// </summary>
        /// <param name="xCxsCase">Current CxsCase object</param>
        /// <param name="lstPath">List of paths of AOLFlowsheet objects</param>
        /// <param name="dicPathUAOLCxsNode">Dictionary of Path->AOLCxsNode containing the current path.
        /// On output (if no error occurs), this dictionary will be updated.</param>
        /// <returns></returns>
        public static string GetAttributesForAListOfPaths(BelneLia.AspenCxs.CxsCase xCxsCase,
            List<string> lstPath, ref Dictionary<string, AOLCxsNode> dicPathUAOLCxsNode)
        {
            // Snapshot variant: reads type, status, dimension, uom and value for lstPath in one
            // batch, stores them on the nodes in dicPathUAOLCxsNode keyed by upper-case path, then
            // finalizes every node in that dictionary.
            string sMessage = "";
            try
            {
                // The paths go to BatchGet as given; only the dictionary lookup is upper-cased.
                string[] arrPath = lstPath.ToArray();
                string[] arrPartner = new string[lstPath.Count];
                for (int i = 0; i < lstPath.Count; i++)
                {
                    arrPartner[i] = "";
                }
                string[] arrAttribute = new string[5];
                arrAttribute[0] = "type";
                arrAttribute[1] = "status";
                arrAttribute[2] = "dimension";
                arrAttribute[3] = "uom";
                arrAttribute[4] = "value";
                object xOut = xCxsCase.BatchGet(arrPath, arrPartner, arrAttribute);

                ReadOnlyCollection<CxsBatchRequest> requests = (xOut as CxsBatchRequestData).Requests;

                string sPath;
                foreach (CxsBatchRequest xRequest in requests)
                {
                    // A result whose upper-cased path is not a key in the dictionary throws and is
                    // returned as an error, so the dictionary must cover every path in the list.
                    sPath = xRequest.Path.ToUpper();
                    switch (xRequest.Attribute)
                    {
                        case ("type"):
                            dicPathUAOLCxsNode[sPath].NodeType = xRequest.ValueAsString;
                            break;
                        case ("status"):
                            dicPathUAOLCxsNode[sPath].Status = xRequest.ValueAsString;
                            break;
                        case ("value"):
                            dicPathUAOLCxsNode[sPath].Value = xRequest.ValueAsString;
                            break;
                        case ("dimension"):
                            dicPathUAOLCxsNode[sPath].Dimension = xRequest.ValueAsString;
                            break;
                        case ("uom"):
                            dicPathUAOLCxsNode[sPath].Units = xRequest.ValueAsString;
                            break;
                        default:
                            break;
                    }
                }
                // FinalizeNodeForSnapshot runs for every node in the dictionary, including nodes
                // not in lstPath; the first error stops the loop.
                foreach (AOLCxsNode anAOLCxsNode in dicPathUAOLCxsNode.Values)
                {
                    sMessage = anAOLCxsNode.FinalizeNodeForSnapshot();
                    if (sMessage.Length > 0)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Gets the NodeType for an input list of paths
        /// </summary>
        /// <param name="xCxsCase">Current CxsCase object</param>
        /// <param name="lstPath">Input list of paths</param>
        /// <param name="lstNodeType">On output, this list contains the node type of each path</param>
        /// <returns>Error message</returns>
        public static string GetNodeTypeForAListOfPaths(BelneLia.AspenCxs.CxsCase xCxsCase,
            List<string> lstPath, out List<string> lstNodeType)
        {
            string sMessage = "";
            // A new list is always returned; it is filled only in the final loop, after every
            // result has been collected.
            lstNodeType = new List<string>();
            try
            {
                string[] arrPath = lstPath.ToArray();
                //Each partner has to be a string (not null) that is at least an empty string:
                string[] arrPartner = new string[lstPath.Count];
                for (int i = 0; i < lstPath.Count; i++)
                {
                    arrPartner[i] = "";
                }
                string[] arrAttribute = new string[1];
                arrAttribute[0] = "type";
                object xOut = xCxsCase.BatchGet(arrPath, arrPartner, arrAttribute);

                ReadOnlyCollection<CxsBatchRequest> requests = (xOut as CxsBatchRequestData).Requests;

                // Maps upper-case path to type, so the output follows the caller's order whatever
                // order the batch returns.
                Dictionary<string, string> dicPathUType = new Dictionary<string, string>();
                string sPath;
                foreach (CxsBatchRequest xRequest in requests)
                {
                    sPath = xRequest.Path.ToUpper();
                    string sAttribute = xRequest.Attribute;
                    if (sAttribute == "type")
                    {
                        // Add throws if the results contain the same path twice, for example two
                        // input paths that differ only in case; the exception becomes the error
                        // text.
                        dicPathUType.Add(sPath, xRequest.ValueAsString);
                    }
                }
                for (int i = 0; i < lstPath.Count; i++)
                {
                    // Every input path needs a result, or KeyNotFoundException is raised. With
                    // input paths B and a and results for A and B, the output is the type of B
                    // followed by the type of a.
                    lstNodeType.Add(dicPathUType[lstPath[i].ToUpper()]);
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Gets the integer contents of various variables.
        /// </summary>
        /// <param name="xCxsCase">Current CxsCase object</param>
        /// <param name="lstPath">Input list of paths</param>
        /// <param name="lstValue">On output, this list contains the corresponding node values</param>
        /// <returns>Error message</returns>
        public static string GetIntValuesForAListOfPaths(BelneLia.AspenCxs.CxsCase xCxsCase,
            List<string> lstPath, out List<int> lstValue)
        {
            string sMessage = "";
            lstValue = new List<int>();
            try
            {
                string[] arrPath = lstPath.ToArray();
                //Each partner has to be a string (not null) that is at least an empty string:
                string[] arrPartner = new string[lstPath.Count];
                for (int i = 0; i < lstPath.Count; i++)
                {
                    arrPartner[i] = "";
                }
                string[] arrAttribute = new string[1];
                arrAttribute[0] = "value";
                object xOut = xCxsCase.BatchGet(arrPath, arrPartner, arrAttribute);

                ReadOnlyCollection<CxsBatchRequest> requests = (xOut as CxsBatchRequestData).Requests;

                Dictionary<string, int> dicPathUValue = new Dictionary<string, int>();
                string sPath;
                foreach (CxsBatchRequest xRequest in requests)
                {
                    sPath = xRequest.Path.ToUpper();
                    string sAttribute = xRequest.Attribute;
                    if (sAttribute == "value")
                    {
                        string sValue = xRequest.ValueAsString;
                        int iValue;
                        // Blank or white-space values become 0; others are trimmed and parsed, so
                        // " 12 " gives 12 while "1.5" and "abc" are rejected.
                        if (string.IsNullOrWhiteSpace(sValue))
                        {
                            iValue = 0;
                        }
                        else if (!int.TryParse(sValue.Trim(), out iValue))
                        {
                            sMessage = string.Format(Resources.CannotBeParsedAsAnInteger, sValue);
                            // Stops at the first value that cannot be parsed. The jump skips the
                            // final copy, so lstValue comes back empty along with the error.
                            goto done;
                        }
                        dicPathUValue.Add(sPath, iValue);
                    }
                }
                for (int i = 0; i < lstPath.Count; i++)
                {
                    // The output follows lstPath order through upper-case lookup; a path with no
                    // value result throws and is reported.
                    lstValue.Add(dicPathUValue[lstPath[i].ToUpper()]);
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            done:
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Gets the string contents of various variables. In most cases, the same string content taken from the line input file.
        /// </summary>
        /// <param name="xCxsCase">Current CxsCase object</param>
        /// <param name="lstPath">Input list of paths</param>
        /// <param name="lstValue">On output, this list contains the corresponding node values</param>
        /// <returns>Error message</returns>
        public static string GetValuesForAListOfPaths(BelneLia.AspenCxs.CxsCase xCxsCase, 
            List<string> lstPath, out List<string> lstValue)
        {
            string sMessage = "";
            lstValue = new List<string>();
            try
            {
                string[] arrPath = lstPath.ToArray();
                //Each partner has to be a string (not null) that is at least an empty string:
                string[] arrPartner = new string[lstPath.Count];
                for (int i = 0; i < lstPath.Count; i++)
                {
                    arrPartner[i] = "";
                }
                string[] arrAttribute = new string[1];
                arrAttribute[0] = "value";
                object xOut = xCxsCase.BatchGet(arrPath, arrPartner, arrAttribute);

                ReadOnlyCollection<CxsBatchRequest> requests = (xOut as CxsBatchRequestData).Requests;

                // Maps upper-case path to the raw string value; values are neither trimmed nor
                // checked here.
                Dictionary<string, string> dicPathUValue = new Dictionary<string, string>();
                string sPath;
                foreach (CxsBatchRequest xRequest in requests)
                {
                    sPath = xRequest.Path.ToUpper();
                    string sAttribute = xRequest.Attribute;
                    if (sAttribute == "value")
                    {
                        dicPathUValue.Add(sPath, xRequest.ValueAsString);
                    }
                }
                for (int i = 0; i < lstPath.Count; i++)
                {
                    // Copies values out in the caller's order; a path without a result throws and
                    // is reported.
                    lstValue.Add(dicPathUValue[lstPath[i].ToUpper()]);
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Gets the string contents of various variables. In most cases, the same string content taken from the line input file.
        /// </summary>
        /// <param name="xCxsCase">Current CxsCase object</param>
        /// <param name="lstPath">Input list of paths</param>
        /// <param name="dicPathUValue">On output, this dictionary contains the corresponding node values</param>
        /// <returns>Error message</returns>
        public static string GetValuesForAListOfPaths(BelneLia.AspenCxs.CxsCase xCxsCase,
            List<string> lstPath, out Dictionary<string, string> dicPathUValue)
        {
            string sMessage = "";
            // The map is keyed by upper-case path, so callers must upper-case their keys to look
            // values up; paths with no result are simply absent.
            dicPathUValue = new Dictionary<string, string>();
            try
            {
                string[] arrPath = lstPath.ToArray();
                //Each partner has to be a string (not null) that is at least an empty string:
                string[] arrPartner = new string[lstPath.Count];
                for (int i = 0; i < lstPath.Count; i++)
                {
                    arrPartner[i] = "";
                }
                string[] arrAttribute = new string[1];
                arrAttribute[0] = "value";
                object xOut = xCxsCase.BatchGet(arrPath, arrPartner, arrAttribute);

                ReadOnlyCollection<CxsBatchRequest> requests = (xOut as CxsBatchRequestData).Requests;

                string sPath;
                foreach (CxsBatchRequest xRequest in requests)
                {
                    sPath = xRequest.Path.ToUpper();
                    string sAttribute = xRequest.Attribute;
                    if (sAttribute == "value")
                    {
                        // Add throws on a repeated result path, which ends the loop with an error
                        // and leaves the map partly filled.
                        dicPathUValue.Add(sPath, xRequest.ValueAsString);
                    }
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Gets the integer contents of various variables. In most cases, the same string content taken from the line input file.
        /// </summary>
        /// <param name="xCxsCase">Current CxsCase object</param>
        /// <param name="lstPath">Input list of paths</param>
        /// <param name="dicPathUValue">On output, this dictionary contains the corresponding node values</param>
        /// <returns>Error message</returns>
        public static string GetIntegerValuesForAListOfPaths(BelneLia.AspenCxs.CxsCase xCxsCase,
            List<string> lstPath, out Dictionary<string, short> dicPathUValue)
        {
            string sMessage = "";
            // Keyed by upper-case path with short values; it can be partly filled when parsing
            // stops early.
            dicPathUValue = new Dictionary<string, short>();
            try
            {
                string[] arrPath = lstPath.ToArray();
                //Each partner has to be a string (not null) that is at least an empty string:
                string[] arrPartner = new string[lstPath.Count];
                for (int i = 0; i < lstPath.Count; i++)
                {
                    arrPartner[i] = "";
                }
                string[] arrAttribute = new string[1];
                arrAttribute[0] = "value";
                object xOut = xCxsCase.BatchGet(arrPath, arrPartner, arrAttribute);

                ReadOnlyCollection<CxsBatchRequest> requests = (xOut as CxsBatchRequestData).Requests;

                short iValue;
                string sValue;
                string sPath;
                foreach (CxsBatchRequest xRequest in requests)
                {
                    sPath = xRequest.Path.ToUpper();
                    string sAttribute = xRequest.Attribute;
                    if (sAttribute == "value")
                    {
                        sValue = xRequest.ValueAsString;
                        // Parsed with the defaults of short.TryParse, which allow surrounding
                        // white space but not blanks. "40000" is above 32767 and fails, and an
                        // empty or null value fails too.
                        if (!(short.TryParse(sValue, out iValue)))
                        {
                            sMessage = string.Format(Resources.CannotBeParsedAsAnInteger, sValue);
                            // break ends the loop at the first bad value; entries added before it
                            // stay in the dictionary.
                            break;
                        }
                        else
                        {
                            dicPathUValue.Add(sPath, iValue);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Gets the input completion status (firewall) of a converged APSM model.
        /// </summary>
        /// <param name="xCxsCase">Current CxsCase object</param>
        /// <param name="iInputCompletionStatus">Input completion status</param>
        /// <returns>Error message</returns>
        public static string GetAPSMInputCompletion(BelneLia.AspenCxs.CxsCase xCxsCase,
            out APSMInputCompletionStatusEnum iInputCompletionStatus)
        {
            string sMessage = "";
            // 9999 is only a starting value; GetStatusCode overwrites it, with -1 on failure.
            int iStatusCode = 9999;
            iInputCompletionStatus = APSMInputCompletionStatusEnum.Unknown;
            try
            {
                // On failure the status stays Unknown.
                sMessage = GetStatusCode(xCxsCase, out iStatusCode);
                if (sMessage.Length > 0)
                {
                    goto done;
                }
                // Only the incomplete_input code means incomplete; every other code, error codes
                // included, is reported as complete.
                if (iStatusCode == (int)AOLConstants.ConvergedStatusCodeAPSM.incomplete_input)
                {
                    iInputCompletionStatus = APSMInputCompletionStatusEnum.RequiredInputIncomplete;
                }
                else
                {
                    iInputCompletionStatus = APSMInputCompletionStatusEnum.RequiredInputComplete;
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            done:
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Gets the convergence status of a converged APSM model
        /// </summary>
        /// <param name="xCxsCase">Current CxsCase object</param>
        /// <param name="lstPathToAIBlock">List of paths to the AI blocks</param>
        /// <param name="iConvergenceStatus">Convergence status</param>
        /// <param name="lstMessage">Messages for violating the variable range</param>
        /// <returns>Error message</returns>
        public static string GetAPConvergenceStatus(BelneLia.AspenCxs.CxsCase xCxsCase,
            List<string> lstPathToAIBlock, out ConvergenceStatusEnum iConvergenceStatus,
            out List<string> lstMessage)
        {
            string sMessage = "";
            int iStatusCode = 9999;
            int iViolationCount = 0;
            iConvergenceStatus = ConvergenceStatusEnum.Unknown;
            lstMessage = new List<string>();
            try
            {
                sMessage = GetStatusCode(xCxsCase, out iStatusCode);
                if (sMessage.Length > 0)
                {
                    goto done;
                }
                // Maps the APSM status code: converged, warnings and errors map to their enum
                // values, and any other code gives Unknown.
                if (iStatusCode == (int)AOLConstants.ConvergedStatusCodeAPSM.converged)
                {
                    iConvergenceStatus = ConvergenceStatusEnum.Converged;
                }
                else if (iStatusCode == (int)AOLConstants.ConvergedStatusCodeAPSM.warnings)
                {
                    iConvergenceStatus = ConvergenceStatusEnum.CompleteWithWarning;
                }
                else if (iStatusCode == (int)AOLConstants.ConvergedStatusCodeAPSM.errors)
                {
                    iConvergenceStatus = ConvergenceStatusEnum.CompleteWithError;
                }
                else
                {
                    iConvergenceStatus = ConvergenceStatusEnum.Unknown;
                }
                iViolationCount = 0;
                // Range checks run only when AI block paths are given; lstMessage then holds the
                // messages returned by APlusModelUtils.GetVariableRangeStatus.
                if (lstPathToAIBlock.Count > 0)
                {
                    sMessage = APlusModelUtils.GetVariableRangeStatus(xCxsCase, lstPathToAIBlock,
                        out lstMessage, out iViolationCount);
                    if (sMessage != "")
                    {
                        goto done;
                    }
                    // Any range violation overrides the code-based result, so a converged code
                    // with 2 violations gives CompleteWithError.
                    if (iViolationCount > 0)
                    {
                        iConvergenceStatus = ConvergenceStatusEnum.CompleteWithError;
                    }
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            done:
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Determines whether an object in a HYSYS model is ignored in the calculation of the firewall
        /// </summary>
        /// <param name="xCxsCase">Current CxsCase object</param>
        /// <param name="sPath">Path to the HYSYS object in question.  It does not contain the trailing ".Object"</param>
        /// <param name="bIgnored">True if the object is ignored in the calculation of the firewall, false if otherwise.</param>
        /// <returns>Error message</returns>
        private static string IsObjectIgnoredInCalculation(BelneLia.AspenCxs.CxsCase xCxsCase, string sPath,
            out bool bIgnored)
        {
            string sMessage = "";
            bIgnored = false;
            try
            {
                // The flag is stored at the object path plus
                // AOLConstants.DotVariablesDotObject_is_Ignored_in_Calculations, so callers pass
                // the path without that suffix.
                string sPathToIgnored = sPath + AOLConstants.DotVariablesDotObject_is_Ignored_in_Calculations;
                object xOut = xCxsCase.BatchGet(sPathToIgnored, "value", "");
                if (xOut == null)
                {
                    sMessage = string.Format(Resources.RetrievedValueForVariableIsNull, sPathToIgnored);
                    goto done;
                }
                // Only the text Not Ignored, compared without regard to case, means the object is
                // included; any other text, such as Ignored, sets bIgnored.
                if (string.Compare(xOut.ToString(), "Not Ignored", true) != 0)
                {
                    bIgnored = true;
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            done:
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Gets the convergence status variable in a converged HYSYS model
        /// </summary>
        /// <param name="xCxsCase">Current CxsCase object</param>
        /// <param name="lstPathToAIBlock">List of paths to the AI blocks</param>
        /// <param name="iConvergenceStatus">Convergence status</param>
        /// <param name="lstMessage">Messages for violating the variable range</param>
        /// <returns>Error message</returns>
        public static string CheckHYSYSConvergence(BelneLia.AspenCxs.CxsCase xCxsCase, bool bIsForRefSYSCalibration,
            List<string> lstHEOSubflowsheet, List<string> lstPathToAIBlock,
            out ConvergenceStatusEnum iConvergenceStatus, out List<string> lstMessage)
        {
            string sMessage = "";
            int iFlowsheetElementErrorCount = 9999; //Flowsheet Objects in Error
            int iFlowsheetElementNotSolvedCount = 9999; //Flowsheet Objects in Not Solved
            int iFlowsheetElementOKCount = 9999; //Flowsheet Objects in OK
            int iFlowsheetElementUnderSpecCount = 9999; //Flowsheet Objects in Under-Spec
            int iFlowsheetElementWarningCount = 9999; //Flowsheet Objects in Warning
            // Counts EO subflowsheets that are not ignored and are judged unconverged by the rule
            // further down.
            int iUnconvergedSubflowsheetCount = 0;
            short iNumberOfIteration = 0;
            int iViolationCount = 0;
            string sSubflowsheetPath;
            string sConvgSum;
            int iConvg;
            bool bIgnored;
            iConvergenceStatus = ConvergenceStatusEnum.Unknown;
            lstMessage = new List<string>();
            try
            {
                string sPath;
                // The five flowsheet object counts are read in one batch from fixed paths under
                // Top.appModel.Variables.
                string[] arrPath = new string[5];
                string[] arrPartner = new string[arrPath.Length];
                string[] arrAttribute = new string[1];
                arrAttribute[0] = "value";
                arrPath[0] = "Top.appModel.Variables.Flowsheet Objects in Error";
                arrPath[1] = "Top.appModel.Variables.Flowsheet Objects in Not Solved";
                arrPath[2] = "Top.appModel.Variables.Flowsheet Objects in OK";
                arrPath[3] = "Top.appModel.Variables.Flowsheet Objects in Under-Spec";
                arrPath[4] = "Top.appModel.Variables.Flowsheet Objects in Warning";
                Dictionary<string, int> dicVarPathUValue = new Dictionary<string, int>();
                for (int i = 0; i < arrPath.Length; i++)
                {
                    // Each count starts at 9999 in the dictionary, so a variable the batch does
                    // not return stays at 9999 and pushes the total above zero.
                    dicVarPathUValue.Add(arrPath[i].ToUpper(), 9999);
                    arrPartner[i] = "";
                }
                object xOut = xCxsCase.BatchGet(arrPath, arrPartner, arrAttribute);
                foreach (CxsBatchRequest xRequest in (xOut as CxsBatchRequestData).Requests)
                {
                    sPath = xRequest.Path.ToUpper();
                    string attribute = xRequest.Attribute;
                    if (attribute == "value")
                    {
                        // Each returned value replaces its 9999 default under the upper-cased
                        // result path.
                        dicVarPathUValue[sPath] = (int)xRequest.ValueAsInteger;
                    }
                }
                iFlowsheetElementErrorCount = dicVarPathUValue[arrPath[0].ToUpper()];
                iFlowsheetElementNotSolvedCount = dicVarPathUValue[arrPath[1].ToUpper()];
                iFlowsheetElementNotSolvedCount = 0;//iFlowsheetElementNotSolvedCount is not be included in the calcualtion of the firewall, hence setting it to 0 does not affect the firewall calcuation.
                iFlowsheetElementOKCount = dicVarPathUValue[arrPath[2].ToUpper()];
                iFlowsheetElementUnderSpecCount = dicVarPathUValue[arrPath[3].ToUpper()];
                iFlowsheetElementWarningCount = dicVarPathUValue[arrPath[4].ToUpper()];
                // Detailed counts are logged only at message level All and when an engine log file
                // name is set.
                if (AppContentBase.m_MessageLevel >= (int)AOLConstants.MessageLevelEnum.All
                    && AppContentBase.m_fnEngine != "")
                {
                    MessageUtils.LogMessageToEngineLog(AppContentBase.m_fnEngine,
                        "Number of Flowsheet Objects in OK: " + iFlowsheetElementOKCount.ToString(),
                        true);
                    MessageUtils.LogMessageToEngineLog(AppContentBase.m_fnEngine,
                        "Number of Flowsheet Objects in Warning: " + iFlowsheetElementWarningCount.ToString(),
                        true);
                    MessageUtils.LogMessageToEngineLog(AppContentBase.m_fnEngine,
                        "Number of Flowsheet Objects in Error: " + iFlowsheetElementErrorCount.ToString(),
                        true);
                    MessageUtils.LogMessageToEngineLog(AppContentBase.m_fnEngine,
                        "Number of Flowsheet Objects Under-Spec: " + iFlowsheetElementUnderSpecCount.ToString(),
                        true);
                }
                //Note: the number of flowsheet objects not solved (F) does not seem to affect the convergence of the model.
                //In that case, although the CS intentionall put F in the fire wall in, it does not show up in a violation logic.
                //Therefore, to avoid the inconsistancy, we do not check whether there are F.
                iViolationCount = 0;
                // Range checks fill lstMessage and iViolationCount; they run only when AI block
                // paths are given.
                if (lstPathToAIBlock.Count > 0)
                {
                    sMessage = HYSYSModelUtils.GetVariableRangeStatus(xCxsCase, lstPathToAIBlock,
                        out lstMessage, out iViolationCount);
                    if (sMessage != "")
                    {
                        goto done;
                    }
                }
                // Each EO subflowsheet name is turned into a path and checked for the ignored
                // flag; if included, its convergence summary and iteration count are read.
                foreach (string sSubflowsheet in lstHEOSubflowsheet)
                {
                    sMessage = HYSYSModelUtils.GetPathToHEOSubflowsheet(sSubflowsheet, out sSubflowsheetPath);
                    if (sMessage != "")
                    {
                        goto done;
                    }
                    sMessage = IsObjectIgnoredInCalculation(xCxsCase, sSubflowsheetPath, out bIgnored);
                    if (sMessage != "")
                    {
                        goto done;
                    }
                    if (!bIgnored)
                    {
                        // A convergence code of 0 means converged under the rule below; any other
                        // value counts the subflowsheet as unconverged.
                        sMessage = HYSYSModelUtils.InquireConvgSumForHYSYSEOSubflowsheet(xCxsCase, sSubflowsheetPath,
                            out sConvgSum, out iConvg);
                        if (sMessage != "")
                        {
                            goto done;
                        }
                        if (AppContentBase.m_MessageLevel >= (int)AOLConstants.MessageLevelEnum.All
                            && AppContentBase.m_fnEngine != "")
                        {
                            if (iConvg == 0)
                            {
                                MessageUtils.LogMessageToEngineLog(AppContentBase.m_fnEngine,
                                    sSubflowsheetPath + " converged.  " + sConvgSum,
                                    true);
                            }
                            else
                            {
                                MessageUtils.LogMessageToEngineLog(AppContentBase.m_fnEngine,
                                    "Convergence status (" + sSubflowsheetPath + "): " + iConvg.ToString() + ".  " + sConvgSum,
                                    true);
                            }
                        }
                        // The iteration count is read using a path built from
                        // AOLConstants.PathToUnitOps and the plain subflowsheet name, not from
                        // sSubflowsheetPath.
                        sMessage = HYSYSModelUtils.InqNumberOfIterForAHYSYSSubflowsheet(xCxsCase,
                            AOLConstants.PathToUnitOps + "." + sSubflowsheet, out iNumberOfIteration);
                        if (sMessage != "")
                        {
                            goto done;
                        }
                        if (AppContentBase.m_MessageLevel >= (int)AOLConstants.MessageLevelEnum.All
                            && AppContentBase.m_fnEngine != "")
                        {
                            MessageUtils.LogMessageToEngineLog(AppContentBase.m_fnEngine,
                                "Number of iteration for (" + sSubflowsheetPath + "): " + iNumberOfIteration.ToString(),
                                true);
                        }
                        // A subflowsheet counts as unconverged if its code is non-zero or it ran
                        // zero iterations, so a code of 0 with 0 iterations still counts.
                        if (iConvg != 0 || iNumberOfIteration == 0)
                        {
                            iUnconvergedSubflowsheetCount++;
                        }

                    }
                }
                if (bIsForRefSYSCalibration)
                {//By this time, APC decided that a REFSYS model cannot have Underspec elements.
                    //Therefore, code above can not check the number of under-spec elements.
                    //RefSYS case study Calibrator needs to invoke case.Solver.Run right after the HYSYS model was opened.
                    //This model could have Underspec elements at that time. Because HEO was not turned on, Underspec element
                    //will not stop HEO HIS from working.  However, they are considered as violation, and the case study
                    //Calibrator will need to unturn on HEO and invoke case.solver run again in these cases.
                    iFlowsheetElementUnderSpecCount = 0;
                }
                // Errors, under-spec objects, unconverged subflowsheets and range violations each
                // force CompleteWithError; not-solved objects are always 0 here. For example, 0
                // errors, 1 under-spec, 0 subflowsheets and 0 violations give CompleteWithError,
                // unless bIsForRefSYSCalibration has zeroed the under-spec count, in which case
                // the warning count decides.
                if ((iFlowsheetElementErrorCount + iFlowsheetElementNotSolvedCount 
                    + iFlowsheetElementUnderSpecCount + iUnconvergedSubflowsheetCount + iViolationCount) > 0)
                {
                    iConvergenceStatus = ConvergenceStatusEnum.CompleteWithError;
                    if (AppContentBase.m_MessageLevel >= (int)AOLConstants.MessageLevelEnum.All
                        && AppContentBase.m_fnEngine != "")
                    {
                        MessageUtils.LogMessageToEngineLog(AppContentBase.m_fnEngine,
                            "Number of Flowsheet Objects in Error: " + iFlowsheetElementErrorCount.ToString(),
                            true);
                        MessageUtils.LogMessageToEngineLog(AppContentBase.m_fnEngine,
                            "Number of Flowsheet Objects Under-Spec: " + iFlowsheetElementUnderSpecCount.ToString(),
                            true);
                        MessageUtils.LogMessageToEngineLog(AppContentBase.m_fnEngine,
                            "Number of EO subflowsheet convergence issues: " + iUnconvergedSubflowsheetCount.ToString(),
                            true);
                    }
                }
                else if (iFlowsheetElementWarningCount > 0)
                {
                    // Warnings matter only when every count summed above is zero.
                    iConvergenceStatus = ConvergenceStatusEnum.CompleteWithWarning;
                }
                else
                {
                    iConvergenceStatus = ConvergenceStatusEnum.Converged;
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            done:
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Determines whether an input list of objects involves at least one node with input node type.
        /// </summary>
        /// <param name="xCxsCase">Current CxsCase object</param>
        /// <param name="sNodeTypeIn">Input node type</param>
        /// <param name="arrPath">Input paths of the objects in question</param>
        /// <param name="bInvoleNodeType">If true, involves at least one node with input node type.</param>
        /// <returns>Error message</returns>
        public static string InvolvesNodeType(BelneLia.AspenCxs.CxsCase xCxsCase, string sNodeTypeIn,
            string[] arrPath, out bool bInvoleNodeType)
        {
            // Checks the ancestors of the given paths rather than the paths themselves:
            // UniqueParentPath collects each distinct intermediate ancestor, and one batch reads
            // their type attributes.
            string sMessage = "";
            string[] arrUniqueParentPath;
            string[] arrPartner;
            string[] arrAttribute = new string[1];
            bInvoleNodeType = false;
            try
            {
                // Fails on a null or empty array, a blank path, or a path with fewer than two
                // segments.
                sMessage = UniqueParentPath(arrPath, out arrUniqueParentPath);
                if (sMessage != "")
                {
                    goto done;
                }
                arrPartner = new string[arrUniqueParentPath.Length];
                for (int i = 0; i < arrUniqueParentPath.Length; i++)
                {
                    arrPartner[i] = "";
                }
                arrAttribute[0] = "type";
                object xOut = xCxsCase.BatchGet(arrUniqueParentPath, arrPartner, arrAttribute);
                string attribute;
                foreach (CxsBatchRequest xRequest in (xOut as CxsBatchRequestData).Requests)
                {
                    attribute = xRequest.Attribute;
                    // The type match ignores case, and the first match ends the scan with true.
                    if (attribute == "type" && string.Compare(sNodeTypeIn, xRequest.ValueAsString, true) == 0)
                    {
                        bInvoleNodeType = true;
                        goto done;
                    }
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            done:
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Gets the unique parent path from an input paths
        /// </summary>
        /// <param name="arrPath">Input paths</param>
        /// <param name="arrUniqueParentPath">On output, this array contains the unique parent path.</param>
        /// <returns>Error message</returns>
        private static string UniqueParentPath(string[] arrPath, out string[] arrUniqueParentPath)
        {
            string sMessage = "";
            // Keyed by upper-case ancestor path, so ancestors that differ only in case collapse
            // into one; the value keeps the casing seen first.
            Dictionary<string, string> dicUniqueParentPathUPath = new Dictionary<string, string>();
            arrUniqueParentPath = null;
            try
            {
                // Null and empty input produce the same message.
                if (arrPath == null)
                {
                    sMessage = Resources.ArrayForInputPathCannotBeEmpty;
                    goto done;
                }
                if (arrPath.Length == 0)
                {
                    sMessage = Resources.ArrayForInputPathCannotBeEmpty;
                    goto done;
                }
                for (int i = 0; i < arrPath.Length; i++)
                {
                    sMessage = UniqueParentPath(arrPath[i], ref dicUniqueParentPathUPath);
                    if (sMessage != "")
                    {
                        goto done;
                    }
                }
                // The stored real-case paths become the output array; it is empty when every input
                // path has fewer than four segments.
                arrUniqueParentPath = dicUniqueParentPathUPath.Values.ToArray();
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            done:
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Gets the unique parent path from an input path
        /// </summary>
        /// <param name="sPath">Input path</param>
        /// <param name="dicUniqueParentPathUPath">On output, this dictionary contains the unique paths
        /// from the input path that are not already added to it.  If the input path is already in the dictionary,
        /// this method will do nothing (returns silently).</param>
        /// <returns></returns>
        private static string UniqueParentPath(string sPath, ref Dictionary<string, string> dicUniqueParentPathUPath)
        {
            string sMessage = "";
            try
            {
                if (string.IsNullOrWhiteSpace(sPath))
                {
                    sMessage = Resources.PathCannotBeBlank;
                    goto done;
                }
                string sPathU;
                // CxsPath.Split breaks the path into segments; fewer than two segments counts as
                // an invalid path.
                string[] arrPath = CxsPath.Split(sPath);
                if (arrPath.Length < 2)
                {
                    sMessage = string.Format (Resources.InvalidPathEncountered,sPath);
                    goto done;
                }
                // The first two segments form the starting prefix and are never added themselves.
                string sTemp = CxsPath.CombinePathAndId(arrPath[0], arrPath[1]);
                // Adds each prefix that ends at segment index 2 up to the segment before the last.
                // With five segments s0 to s4 it adds s0..s2 and s0..s3; s0..s1 and the full path
                // are left out, and a path of three or fewer segments adds nothing.
                for (int i = 2; i < arrPath.Length - 1; i++)
                {
                    sTemp = CxsPath.CombinePathAndId(sTemp, arrPath[i]);
                    sPathU = sTemp.ToUpper();
                    // A prefix already present, in any case, keeps its first casing.
                    if (!dicUniqueParentPathUPath.ContainsKey(sPathU))
                    {
                        dicUniqueParentPathUPath.Add(sPathU, sTemp);
                    }
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            done:
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Waits for HYSYS to complete its computing
        /// </summary>
        /// <param name="xCxsCase">Current CxsCase object</param>
        /// <param name="nMillisecondsToWait">Milliseconds to wait before timing out.</param>
        /// <param name="bIncludeDynamicIntegratorSolver">True if the program also needs to query the state of the dynamic integrate.</param>
        /// <param name="bCxsSolverFailed">Will be set to true if the cxs solver.run statement has encountered an unexpected situation.</param>
        /// <param name="bCxsSolverCompleted">Will be set to true if the cxs solver.run statement has completed.  This can occur while Squid-voyage has not completed.</param>
        /// <param name="bTimedOut">If true, HYSYS has timed out.</param>
        /// <returns>Error message</returns>
        public static string WaitForHYSYSToComplete(BelneLia.AspenCxs.CxsCase xCxsCase,
            int nMillisecondsToWait, bool bIncludeDynamicIntegratorSolver,
            ref bool bCxsSolverFailed, ref bool bCxsSolverCompleted, int MaxSolverRunningTimeInSeconds,
            out bool bTimedOut)
        {
            // Polls one status value until enough consecutive reads show completion, the solver
            // holds for too long, a read fails or an unexpected value appears. The ref flags and
            // bTimedOut tell the caller which of these happened.
            string sMessage = "";
            string[] arrPath;
            string[] arrPartner;
            string[] arrAttribute;
            BelneLia.AspenCxs.CxsBatchRequestData xOut;
            BelneLia.AspenCxs.CxsBatchRequest xRequest;
            Int64 iConsecutiveNumberOfCompleting = 0;
            Int64 iConsecutiveNumberOfHolding = 0;
            Int64 iConsecutiveNumberOfOnSolving = 0;
            string sValue;
            string sSolverStateRunning;
            string sSolverStateReady;
            Int64 iSolverStateRunning;
            Int64 iMillisecondsToWaitEachHysysQuery;
            // In dynamic mode up to ten BatchGet failures in a row are tolerated; each successful
            // read resets the count.
            int iMaxConsecutiveError = 10;
            bTimedOut = false;
            int iConsecutiveError = 0;
            try
            {
                // Clamped to at least 10 ms before the required number of reads is derived from
                // it.
                nMillisecondsToWait = Math.Max(10, nMillisecondsToWait);
                arrPath = new string[1];
                arrPartner = new string[1];
                arrAttribute = new string[1];
                arrPartner[0] = "";
                // Steady-state mode reads the status attribute of Top every 500 ms; dynamic mode
                // reads the integrator's Running/Stopped Status value every 10 ms.
                if (!bIncludeDynamicIntegratorSolver)
                {
                    arrPath[0] = "Top";
                    arrAttribute[0] = "status";
                    sSolverStateRunning = "Solver running.";
                    sSolverStateReady = "2";
                    iMillisecondsToWaitEachHysysQuery = 500;
                }
                else
                {
                    arrPath[0] = "Top.appModel.Variables.Main FlowSheet.Variables.Flowsheet Dynamic Solver.Integrator.Running/Stopped Status";
                    arrAttribute[0] = "value";
                    sSolverStateRunning = "Ready";
                    sSolverStateReady = "1";
                    iMillisecondsToWaitEachHysysQuery = 10;
                }
                iConsecutiveNumberOfCompleting = 0;
                iConsecutiveNumberOfHolding = 0;
                iConsecutiveNumberOfOnSolving = 0;
                // Number of consecutive completed reads required: nMillisecondsToWait divided by
                // the poll interval, using integer division. 3000 ms at 500 ms per poll needs 6
                // reads, while 300 ms gives 0, so the first read with an expected value ends the
                // wait as completed.
                iSolverStateRunning = nMillisecondsToWait / iMillisecondsToWaitEachHysysQuery;
                // Limit on consecutive solving reads: 2000 * MaxSolverRunningTimeInSeconds /
                // interval. With 60 seconds at 500 ms this gives 240 polls, about 120 s of
                // polling; in dynamic mode at 10 ms it gives 12000 polls.
                Int64 MaxConsecutiveNumberOfOnSolving = 2000L * MaxSolverRunningTimeInSeconds / iMillisecondsToWaitEachHysysQuery;
                while (true)
                {
                    if (!bIncludeDynamicIntegratorSolver) //This is Squid, not Voyage
                    {
                        // In steady-state mode any BatchGet failure ends the wait at once as a
                        // failed and completed solve.
                        try
                        {
                            xOut = xCxsCase.BatchGet(arrPath, arrPartner, arrAttribute);
                        }
                        catch (Exception ex)
                        {
                            sMessage = ex.Message + "\r\n" + ex.StackTrace;
                            bCxsSolverFailed = true;
                            bCxsSolverCompleted = true;
                            goto done;
                        }
                        // Only the first request is read, because one path and one attribute were
                        // requested.
                        xRequest = xOut.Requests[0];
                        sValue = xRequest.ValueAsString;
                    }
                    else
                    {
                        try
                        {
                            xOut = xCxsCase.BatchGet(arrPath, arrPartner, arrAttribute);
                            iConsecutiveError = 0;
                        }
                        catch (Exception ex)
                        {//we have encountered an unexpected issue with voyage
                            // Failures are counted and retried after the normal delay; the tenth
                            // failure in a row ends the wait as a failure.
                            iConsecutiveError++;
                            if (iConsecutiveError >= iMaxConsecutiveError)
                            {
                                sMessage = ex.Message + "\r\n" + ex.StackTrace;
                                bCxsSolverFailed = true;
                                bCxsSolverCompleted = true;
                                goto done;
                            }
                            else
                            {
                                // Jumps straight to the sleep and leaves the state counters as
                                // they were.
                                goto wait;
                            }
                        }
                        xRequest = xOut.Requests[0];
                        sValue = xRequest.ValueAsString;
                    }
                    if (bIncludeDynamicIntegratorSolver)
                    {
                        // In dynamic mode any value other than 1 counts toward completion and 1
                        // counts as still solving; there is no holding or unexpected state in this
                        // mode.
                        if (sValue != sSolverStateReady)
                        {
                            // Each state increments its own counter and zeroes the other two, so
                            // only unbroken runs of a single state count.
                            iConsecutiveNumberOfCompleting++;
                            iConsecutiveNumberOfHolding = 0;
                            iConsecutiveNumberOfOnSolving = 0;
                        }
                        else
                        {
                            iConsecutiveNumberOfCompleting = 0;
                            iConsecutiveNumberOfHolding = 0;
                            iConsecutiveNumberOfOnSolving++;
                        }
                    }
                    else
                    {
                        // Steady-state mode: Ready in any case counts toward completion, text
                        // starting with Holding counts toward the hold limit, and Solver running.
                        // counts as solving; any other text ends the wait as a failure, with that
                        // text in the message.
                        if (string.Compare(sValue, "Ready", true) == 0)
                        {
                            iConsecutiveNumberOfCompleting++;
                            iConsecutiveNumberOfHolding = 0;
                            iConsecutiveNumberOfOnSolving = 0;
                        }
                        else if (sValue.StartsWith("Holding", StringComparison.InvariantCultureIgnoreCase))
                        {
                            iConsecutiveNumberOfCompleting = 0;
                            iConsecutiveNumberOfHolding++;
                            iConsecutiveNumberOfOnSolving = 0;
                        }
                        else if (string.Compare(sValue, sSolverStateRunning, true) == 0)
                        {
                            iConsecutiveNumberOfCompleting = 0;
                            iConsecutiveNumberOfHolding = 0;
                            iConsecutiveNumberOfOnSolving++;
                        }
                        else
                        {
                            sMessage = string.Format(Resources.UnexpectedValueForHYSYSSolverStatusEncountered, sValue);
                            bCxsSolverFailed = true;
                            bCxsSolverCompleted = true;
                            goto done;
                        }
                    }
                    // Completion is tested first; it clears bCxsSolverFailed and sets
                    // bCxsSolverCompleted.
                    if (iConsecutiveNumberOfCompleting >= iSolverStateRunning)
                    {
                        bCxsSolverFailed = false;
                        bCxsSolverCompleted = true;
                        goto done;
                    }
                    else if (iConsecutiveNumberOfHolding >= iSolverStateRunning)
                    {
                        // Holding for as many consecutive polls as completion requires is treated
                        // as a failed and completed solve.
                        sMessage = string.Format(Resources.HYSYSSolverIsOnHold, sValue);
                        bCxsSolverFailed = true;
                        bCxsSolverCompleted = true;
                        goto done;
                    }
                    else if (iConsecutiveNumberOfOnSolving >= MaxConsecutiveNumberOfOnSolving)
                    {
                        // The time-out sets bTimedOut, but the method returns only when
                        // AppContentBase.AOLApplicationType is InHYSYS. Otherwise polling
                        // continues, bTimedOut stays true, and the wait ends later through
                        // completion, holding or failure.
                        bTimedOut = true;
                        if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.InHYSYS) {
                            goto done;
                        }
                    }
                    // Sleeps one poll interval before the next read; the dynamic-mode error retry
                    // also lands here.
                    wait:
                    System.Threading.Thread.Sleep((int)iMillisecondsToWaitEachHysysQuery);
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            done:
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Writes a variable value to a given CXS path using CxsCase object
        /// </summary>
        /// <param name="xModel">Current BelneLia.OfflineLink.Model.IEngModel object</param>
        /// <param name="xVar"> AOLVar object whose CXS path is in question</param>
        /// <param name="dVal">Value to be written</param>
        /// <returns>Error message</returns>
        public static string WriteValueViaCxs(IEngModel xModel, AOLVar xVar, double dVal)
        {
            string sMessage = "";
            try
            {
                // The AOLVar's DisplayName is used as the case path and its UnitsInModel as the
                // unit of dVal.
                CxsBatchRequestData xRequest = new CxsBatchRequestData();
                xRequest.AddRequest(xVar.DisplayName, "value", xVar.UnitsInModel, dVal);
                try
                {
                    xModel.CxsCase.BatchSet(xRequest);
                }
                catch (Exception ex)
                {
                    // A BatchSet failure is reported with the variable name, value and unit before
                    // the exception text.
                    sMessage = Resources.ErrorEncounteredWhileSettingValueForAVariable + "\r\n"
                        + string.Format(Resources.VariableNameArg, xVar.DisplayName) + "\r\n"
                        + string.Format(Resources.ValueArg, dVal.ToString()) + "\r\n"
                        + string.Format(Resources.UOM2, xVar.UnitsInModel) + "\r\n"
                        + ex.Message + "\r\n" + ex.StackTrace;
                    goto done;
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            done:
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Gets the value of an AOLVar object with float output.
        /// </summary>
        /// <param name="xModel">Current BelneLia.OfflineLink.Model.IEngModel object</param>
        /// <param name="xVar">AOLVar object in question</param>
        /// <param name="fVal">Value of the AOLVar object.  This value equals NotAPC.AppStatus.NumericValueNotAvailableFloat
        /// if the variable is not in the model</param>
        /// <returns>Error message</returns>
        public static string GetVariableValue(IEngModel xModel, AOLVar xVar, out float fVal)
        {
            string sMessage = "";
            // m_NumericValueNotAvailableFloat is what the caller receives when the read fails.
            fVal = AppContentBase.m_NumericValueNotAvailableFloat;
            try
            {
                double dVal;
                // Delegates to the double overload, then narrows its result to float.
                sMessage = GetVariableValue(xModel, xVar, out dVal);
                if (sMessage != "")
                {
                    goto done;
                }
                fVal = (float)dVal;
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            done:
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Gets the value of an AOLVar object.
        /// </summary>
        /// <param name="xModel">Current BelneLia.OfflineLink.Model.IEngModel object</param>
        /// <param name="xVar">AOLVar object in question</param>
        /// <param name="dVal">Value of the AOLVar object.  This value equals 1e+35
        /// if the variable is not in the model</param>
        /// <returns>Error message</returns>
        public static string GetVariableValue(IEngModel xModel, AOLVar xVar, out double dVal)
        {
            string sMessage = "";
            // 1e+35 stays in dVal when the read fails or returns null.
            dVal = 1e+35;
            try
            {
                // Read in the variable's UnitsInModel, with the DisplayName as the path.
                object xOut = xModel.CxsCase.BatchGet(xVar.DisplayName, "value", xVar.UnitsInModel);
                if (xOut == null)
                {
                    sMessage = string.Format(Resources.ResultForVariableIsNotAvailable, xVar.DisplayName) + "\r\n";
                    goto done;
                }
                // The unboxed double passes through float, so the stored value carries single
                // precision; a boxed value of any type other than double throws
                // InvalidCastException.
                dVal = (float)(double)xOut;
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            done:
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Gets the shadow price of an input AOLVAr
        /// </summary>
        /// <param name="xModel">Current BelneLia.OfflineLink.Model.IEngModel object</param>
        /// <param name="xVar">AOLVar object in question</param>
        /// <param name="dVal">Shadow price.  This value equals NotAPC.AppStatus.NumericValueNotAvailableFloat
        /// if the variable is not in the model</param>
        /// <returns>Error message</returns>
        public static string GetHEOVarShadowPrice(IEngModel xModel, AOLVar xVar, out double dVal)
        {
            string sMessage = "";
            // Default returned when the variable is not an EO variable or the read fails.
            dVal = AppContentBase.m_NumericValueNotAvailableFloat;
            try
            {
                // Only VariableTypeEnum.HYSYSEO variables have a shadow price path; other types
                // get an error without any read.
                if (xVar.VariableType != VariableTypeEnum.HYSYSEO)
                {
                    sMessage = string.Format(Resources.OnlyAnEOVariableHasShadowPriceThisIsNotAnEOVariable, xVar.DisplayName);
                    goto done;
                }
                // The shadow price is a separate node at xVar.CxsPath_Shadow_Price, read in the
                // variable's unit.
                object xOut = xModel.CxsCase.BatchGet(xVar.CxsPath_Shadow_Price, "value", xVar.UnitsInModel);
                if (xOut == null)
                {
                    sMessage = string.Format(Resources.ResultForVariableIsNotAvailable, xVar.CxsPath_Shadow_Price) + "\r\n";
                    goto done;
                }
                dVal = (double)xOut;
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            done:
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Gets the Lower-Bound variable of an input HYSYS EO variable.
        /// </summary>
        /// <param name="xModel">Current BelneLia.OfflineLink.Model.IEngModel object</param>
        /// <param name="xVar">AOLVar object in question</param>
        /// <param name="dVal">Value of the Lower-Bound.  This value equals NotAPC.AppStatus.NumericValueNotAvailableFloat
        /// if the variable is not in the model</param>
        /// <returns>Error message</returns>
        public static string GetHEOVarLowerBound(IEngModel xModel, AOLVar xVar, out double dVal)
        {
            string sMessage = "";
            dVal = AppContentBase.m_NumericValueNotAvailableFloat;
            try
            {
                // Non-EO variables are rejected before any read, leaving the default in dVal.
                if (xVar.VariableType != VariableTypeEnum.HYSYSEO)
                {
                    sMessage = string.Format(Resources.OnlyAnEOVariableHasLowerBoundThisIsNotAnEOVariable, xVar.DisplayName);
                    goto done;
                }
                // The lower bound is its own node at xVar.CxsPath_Lower_Bound; a null result is an
                // error here.
                object xOut = xModel.CxsCase.BatchGet(xVar.CxsPath_Lower_Bound, "value", xVar.UnitsInModel);
                if (xOut == null)
                {
                    sMessage = string.Format(Resources.ResultForVariableIsNotAvailable, xVar.CxsPath_Lower_Bound) + "\r\n";
                    goto done;
                }
                dVal = (double)xOut;
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            done:
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Gets the Step-Bound variable of an input HYSYS EO variable.
        /// </summary>
        /// <param name="xModel">Current BelneLia.OfflineLink.Model.IEngModel object</param>
        /// <param name="xVar">AOLVar object in question</param>
        /// <param name="dVal">Value of the Step-Bound.  This value equals NotAPC.AppStatus.NumericValueNotAvailableFloat
        /// if the variable is not in the model</param>
        /// <returns>Error message</returns>
        public static string GetHEOVarStepBound(IEngModel xModel, AOLVar xVar, out double dVal)
        {
            string sMessage = "";
            dVal = AppContentBase.m_NumericValueNotAvailableFloat;
            try
            {
                // The same EO-only rule as the other bound readers.
                if (xVar.VariableType != VariableTypeEnum.HYSYSEO)
                {
                    sMessage = string.Format(Resources.OnlyAnEOVariableHasStepBoundThisIsNotAnEOVariable, xVar.DisplayName);
                    goto done;
                }
                // The step bound node at xVar.CxsPath_Step_Bound is read in the variable's unit.
                object xOut = xModel.CxsCase.BatchGet(xVar.CxsPath_Step_Bound, "value", xVar.UnitsInModel);
                //A null value is not an error because it can be null if the variable is a dependent variable
                if (xOut == null)
                {
                    // The jump returns an empty message with the default still in dVal.
                    goto done;
                }
                dVal = (double)xOut;
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            done:
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Gets the Upper-Bound variable of an input HYSYS EO variable.
        /// </summary>
        /// <param name="xModel">Current BelneLia.OfflineLink.Model.IEngModel object</param>
        /// <param name="xVar">AOLVar object in question</param>
        /// <param name="dVal">Value of the Upper-Bound.  This value equals NotAPC.AppStatus.NumericValueNotAvailableFloat
        /// if the variable is not in the model</param>
        /// <returns>Error message</returns>
        public static string GetHEOVarUpperBound(IEngModel xModel, AOLVar xVar, out double dVal)
        {
            string sMessage = "";
            dVal = AppContentBase.m_NumericValueNotAvailableFloat;
            try
            {
                // Rejects variables that are not EO before any read.
                if (xVar.VariableType != VariableTypeEnum.HYSYSEO)
                {
                    sMessage = string.Format(Resources.OnlyAnEOVariableHasUpperBoundThisIsNotAnEOVariable, xVar.DisplayName);
                    goto done;
                }
                // Reads the upper bound node in the variable's unit; a null result is reported as
                // an error.
                object xOut = xModel.CxsCase.BatchGet(xVar.CxsPath_Upper_Bound, "value", xVar.UnitsInModel);
                if (xOut == null)
                {
                    sMessage = string.Format(Resources.ResultForVariableIsNotAvailable, xVar.CxsPath_Upper_Bound) + "\r\n";
                    goto done;
                }
                dVal = (double)xOut;
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            done:
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Gets the Active-Bound status of an input HYSYS EO variable.
        /// </summary>
        /// <param name="xModel">Current BelneLia.OfflineLink.Model.IEngModel object</param>
        /// <param name="xVar">AOLVar object in question</param>
        /// <param name="iActiveBound">Value of the Active-Bound status.  This value equals 9999
        /// if the variable is not in the model</param>
        /// <returns>Error message</returns>
        public static string GetHEOVarActiveBound(IEngModel xModel, AOLVar xVar, out int iActiveBound)
        {
            string sMessage = "";
            iActiveBound = 9999;
            try
            {
                // Active bound exists only for EO variables; others return an error and 9999.
                if (xVar.VariableType != VariableTypeEnum.HYSYSEO)
                {
                    sMessage = string.Format(Resources.OnlyAnEOVariableHasActiveBoundThisIsNotAnEOVariable, xVar.DisplayName);
                    goto done;
                }
                // Read with an empty unit, since the value is a status number rather than a
                // quantity.
                object xOut = xModel.CxsCase.BatchGet(xVar.CxsPath_Active_Bound, "value", "");
                if (xOut == null)
                {
                    sMessage = string.Format(Resources.ResultForVariableIsNotAvailable, xVar.CxsPath_Active_Bound) + "\r\n";
                    goto done;
                }
                // The boxed double is truncated toward zero into an int, so 1.0 becomes 1 and -1.0
                // becomes -1.
                iActiveBound = (int)(double)xOut;
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            done:
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Gets the qualtity of an input HYSYS EO variable.
        /// </summary>
        /// <param name="xModel">Current BelneLia.OfflineLink.Model.IEngModel object</param>
        /// <param name="xVar">AOLVar object in question</param>
        /// <param name="iQual">Value of the quality.  This value equals 9999
        /// if the variable is not in the model</param>
        /// <returns>Error message</returns>
        public static string GetHEOVarQuality(IEngModel xModel, AOLVar xVar, out short iQual)
        {
            string sMessage = "";
            iQual = 9999;
            try
            {
                // Quality is read only for EO variables.
                if (xVar.VariableType != VariableTypeEnum.HYSYSEO)
                {
                    sMessage = string.Format(Resources.OnlyAnEOVariableHasQualityThisIsNotAnEOVariable, xVar.DisplayName);
                    goto done;
                }
                // Read with an empty unit from xVar.CxsPath_Quality.
                object xOut = xModel.CxsCase.BatchGet(xVar.CxsPath_Quality, "value", "");
                if (xOut == null)
                {
                    sMessage = string.Format(Resources.ResultForVariableIsNotAvailable, xVar.CxsPath_Quality) + "\r\n";
                    goto done;
                }
                // The cast to short drops any fraction; the 9999 default also fits in a short.
                iQual = (short)(double)xOut;
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            done:
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Gets the variable spec type of an input HYSYS EO variable.
        /// </summary>
        /// <param name="xModel">Current BelneLia.OfflineLink.Model.IEngModel object</param>
        /// <param name="xVar">AOLVar object in question</param>
        /// <param name="iSpecType">Value of the spec type.  This value equals 9999
        /// if the variable is not in the model</param>
        /// <returns>Error message</returns>
        public static string GetHEOVarSpecType(IEngModel xModel, AOLVar xVar, out short iSpecType)
        {
            string sMessage = "";
            iSpecType = 9999;
            try
            {
                // Spec type is read only for EO variables.
                if (xVar.VariableType != VariableTypeEnum.HYSYSEO)
                {
                    sMessage = string.Format(Resources.OnlyAnEOVariableHasSpecTypeThisIsNotAnEOVariable, xVar.DisplayName);
                    goto done;
                }
                // Read with an empty unit from xVar.CxsPath_Spec_Type.
                object xOut = xModel.CxsCase.BatchGet(xVar.CxsPath_Spec_Type, "value", "");
                if (xOut == null)
                {
                    sMessage = string.Format(Resources.ResultForVariableIsNotAvailable, xVar.CxsPath_Spec_Type) + "\r\n";
                    goto done;
                }
                // Truncated into a short the same way as quality.
                iSpecType = (short)(double)xOut;
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            done:
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Gets the primary block status enum for a HYSYS ATI variable.
        /// </summary>
        /// <param name="xModel">Current BelneLia.OfflineLink.Model.IEngModel object</param>
        /// <param name="xVar">AOLVar object in question</param>
        /// <param name="iPrimStatus">Value of the block status.  This value equals NotAPC.AppStatus.BlockStatusUnknown
        /// if the variable is not in the model</param>
        /// <returns>Error message</returns>
        public static string GetBlockStatusForHEO(IEngModel xModel, AOLVar xVar, out short iPrimStatus)
        {
            string sMessage = "";
            // Variables that are not EO skip the whole block and return Unknown with no error.
            iPrimStatus = (short)AOLConstants.BlockStatusEnum.Unknown;
            try
            {
                if (xVar.VariableType == VariableTypeEnum.HYSYSEO)
                {
                    bool bUseIndex = true;
                    // Finds the first occurrence of .Variables.EO Variable. in the display name; a
                    // result of 0 or -1 means the name does not have the expected form.
                    int iLastDotPosU = xVar.DisplayName.IndexOf(".Variables.EO Variable."); 
                    if (iLastDotPosU <= 0)
                    {
                        sMessage = string.Format(Resources.TheFormatOfTheHYSYSEOVariableIsIncorrect, xVar.DisplayName);
                        goto done;
                    }
                    // sLeftPath keeps everything up to and including the dot that starts the
                    // marker, and sModelUOMName is the same text without that dot. For
                    // A.B.Variables.EO Variable.X the index is 3, giving A.B. and A.B.
                    string sLeftPath = xVar.DisplayName.Substring(0, iLastDotPosU + 1);
                    string sModelUOMName = sLeftPath.Substring(0, sLeftPath.Length - 1);
                    // The remainder starts AOLConstants.Length_DotVariablesDotEO_VariableDot
                    // characters after the match;
                    // StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString then works on it.
                    string sRight = xVar.DisplayName.Substring(iLastDotPosU + AOLConstants.Length_DotVariablesDotEO_VariableDot);
                    sMessage = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sRight);
                    if (sMessage != "")
                    {
                        goto done;
                    }
                    // The text before the first dot of the remainder is passed with the model name
                    // to xModel.GetUnitOpOrStreamNameFromOOMFName, which returns the unit-op or
                    // stream name and says which of the two it is.
                    string sHPT = StringUtils.GetSubStringInFrontOfDelimiter(sRight, ".");
                    string sStreamOrOpName;
                    bool bIsUnitOp;
                    sMessage = xModel.GetUnitOpOrStreamNameFromOOMFName(sModelUOMName, sHPT, out sStreamOrOpName, out bIsUnitOp);
                    if (sMessage != "")
                    {
                        goto done;
                    }
                    string sCxsPath;
                    if (bUseIndex)
                    {
                        if (bIsUnitOp)
                        {
                            // Builds the status path under UnitOps or Streams; a left part of A.B.
                            // with unit op U1 gives A.B.UnitOps.U1.EO Block Status Index.
                            sCxsPath = sLeftPath + "UnitOps." + sStreamOrOpName + ".EO Block Status Index";
                        }
                        else
                        {
                            sCxsPath = sLeftPath + "Streams." + sStreamOrOpName + ".EO Block Status Index";
                        }
                    }
                    else
                    {
                        if (bIsUnitOp)
                        {
                            sCxsPath = sLeftPath + "UnitOps." + sStreamOrOpName + ".EO Block Status";
                        }
                        else
                        {
                            sCxsPath = sLeftPath + "Streams." + sStreamOrOpName + ".EO Block Status";
                        }
                    }
                    object xOut = xModel.CxsCase.BatchGet(sCxsPath, "value", "");
                    if (xOut == null)
                    {
                        sMessage = string.Format(Resources.ResultForVariableIsNotAvailable, sCxsPath) + "\r\n";
                        goto done;
                    }
                    string sValue;
                    if (bUseIndex)
                    {
                        // The index is read as text and parsed as an integer; text that does not
                        // parse is an error.
                        sValue= xOut.ToString();
                        int iValue;
                        if (!int.TryParse(sValue, out iValue))
                        {
                            sMessage = string.Format(Resources.CannotBeParsedAsAnInteger, sValue);
                            goto done;
                        }
                        // 1 maps to Included, -1 to Excluded and 0 to NotExist; any other integer
                        // leaves Unknown and returns an error naming the path.
                        if (iValue == 1)
                        {
                            iPrimStatus = (short)AOLConstants.BlockStatusEnum.Included;
                        }
                        else if (iValue == -1)
                        {
                            iPrimStatus = (short)AOLConstants.BlockStatusEnum.Excluded;
                        }
                        else if (iValue == 0)
                        {
                            iPrimStatus = (short)AOLConstants.BlockStatusEnum.NotExist;
                        }
                        else
                        {
                            sMessage = string.Format(Resources.UnexpectedValueForEOBlockStatusEncoutneredFor, sCxsPath);
                        }
                    }
                    else
                    {
                        sValue = xOut.ToString();
                        if (string.Compare(sValue, "Block included in EO", true) == 0)
                        {
                            iPrimStatus = (short)AOLConstants.BlockStatusEnum.Included;
                        }
                        else if (string.Compare(sValue, "Block excluded in EO", true) == 0)
                        {
                            iPrimStatus = (short)AOLConstants.BlockStatusEnum.Excluded;
                        }
                        else if (string.Compare(sValue, "Block does not exist in EO", true) == 0)
                        {
                            iPrimStatus = (short)AOLConstants.BlockStatusEnum.NotExist;
                        }
                        else
                        {
                            sMessage = string.Format(Resources.UnexpectedValueForEOBlockStatusEncoutneredFor, sCxsPath);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            done:
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Gets the measurement variables
        /// </summary>
        /// <param name="theCxsCase">Current CxsCase object</param>
        /// <param name="sTopPath">Path to Top node</param>
        /// <param name="sSubPath">Path to the output parent node</param>
        /// <param name="sCurrentID">Current hierarchy ID of the block</param>
        /// <param name="dictPathMeasIDMaps">On output, this dictionary will contain all paths of the measurement variables
        /// and their corresponding IDs.</param>
        /// <returns>Error message</returns>
        public static string GetMeasurements(BelneLia.AspenCxs.CxsCase theCxsCase, string sTopPath, string sSubPath,
            string sCurrentID, out Dictionary<string, string> dictPathMeasIDMaps)
        {
            // Builds a map from measurement ID to full case path for the block at sTopPath +
            // sSubPath, then descends into each child block whose is_hierarchy is true.
            string sMessage = string.Empty;
            // Measurement IDs come from the child_ids of top + sub +
            // AOLConstants.MeasurementPathExt, and child blocks from top + sub +
            // AOLConstants.BlockPathExt.
            string sTrimedCurrentBlockPath = sTopPath + sSubPath + AOLConstants.MeasurementPathExt;
            string sChildIDs_MeaurementBlockPath = sTopPath + sSubPath + AOLConstants.BlockPathExt;

            string id2upd = string.Empty;
            Dictionary<string, string> dictBlockPathMeasIDMaps = new Dictionary<string, string>();
            dictPathMeasIDMaps = new Dictionary<string, string>();
            try
            {
                // A null case returns an empty map and no error.
                if (null == theCxsCase)
                {
                    goto done;
                }
                // 1. measurement variables
                string[] arrMeaurements = CxsConverter.ValueToStringArray(
                    theCxsCase.BatchGet(sTrimedCurrentBlockPath, "child_ids"));
                if (null != arrMeaurements)
                {
                    foreach (string sMeasument in arrMeaurements)
                    {
                        // At the top level the ID is the measurement name; inside a hierarchy
                        // block it is the block ID, then AOLConstants.BlockPathExt, a dot and the
                        // measurement name.
                        if (string.IsNullOrEmpty(sCurrentID)) id2upd = sMeasument;
                        else id2upd = sCurrentID + AOLConstants.BlockPathExt + "." + sMeasument;
                        // The indexer assigns, so a repeated ID overwrites the earlier entry
                        // instead of throwing.
                        dictPathMeasIDMaps[id2upd]=sTrimedCurrentBlockPath + "." + sMeasument;
                        
                    }
               }
                // 2. hierarchy blocks
                string[] arrBlocks= CxsConverter.ValueToStringArray(
                        theCxsCase.BatchGet(sChildIDs_MeaurementBlockPath, "child_ids"));
                // With no child block list the search ends with whatever measurements were found.
                if (null == arrBlocks)
                {
                    goto done;
                }
                foreach (string sBlock in arrBlocks)
                {
                    string sChildIDs_BlockPathExt = sChildIDs_MeaurementBlockPath + "." + sBlock;
                    // Each child block is queried on its own for is_hierarchy; a null or non-true
                    // result skips it.
                    object result = theCxsCase.BatchGet(
                        sChildIDs_BlockPathExt, "is_hierarchy");
                    if (null == result) continue;
                    bool? bIsHierarchy = CxsConverter.ValueToBoolean(result);
                    if (bIsHierarchy != true) continue;
                    // we only have hiarchy blocks here now
                    sMessage = GetMeasurements(theCxsCase, sChildIDs_BlockPathExt, 
                        ".Data", sBlock, out dictBlockPathMeasIDMaps);
                    // The recursive call uses the block path as its top, .Data as its sub path and
                    // the block name as the ID prefix; its entries are merged in and overwrite
                    // equal keys.
                    if (null!=dictBlockPathMeasIDMaps 
                        && dictBlockPathMeasIDMaps.Count>0)
                    {
                        foreach (KeyValuePair<string,string> kv 
                            in dictBlockPathMeasIDMaps)
                        {
                             dictPathMeasIDMaps[kv.Key] = kv.Value;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
        done:
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Sets the value of a CXS variable
        /// </summary>
        /// <param name="xCxsCase">Current CxsCase object</param>
        /// <param name="sCxsPath">Path of the CXS variable in question.</param>
        /// <param name="sUOM">UOM of the value in sUOM</param>
        /// <param name="xValue">Value of the node to be set</param>
        /// <returns>sMessage</returns>
        public static string CxsSetValueForAVariable(BelneLia.AspenCxs.CxsCase xCxsCase, string sCxsPath, string sUOM, 
            object xValue)
        {
            string sMessage = "";
            try
            {
                // xValue is sent as given, with the value attribute and unit sUOM.
                CxsBatchRequestData xRequest = new CxsBatchRequestData();
                xRequest.AddRequest(sCxsPath, "value", sUOM, xValue);
                try
                {
                    xCxsCase.BatchSet(xRequest);
                }
                catch (Exception ex)
                {
                    // A BatchSet failure is reported with the path and value before the exception
                    // text.
                    sMessage = Resources.ErrorEncounteredWhileSettingValueForAVariable + "\r\n"
                        + string.Format(Resources.VariableNameArg, sCxsPath) + "\r\n"
                        + string.Format(Resources.ValueArg, xValue.ToString()) + "\r\n"
                        + string.Format(Resources.UOM2, "") + "\r\n"
                        + ex.Message + "\r\n" + ex.StackTrace;
                    goto done;
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            done:
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Checks the validity of each element of an input variable name list by opening the input model.
        /// Please note that, after this is done, the CxsCase object will not point to an open model.
        /// </summary>
        /// <param name="cn">SqlConnection object</param>
        /// <param name="iMID">Input MID</param>
        /// <param name="lstVar">List of variable names to be checked</param>
        /// <param name="lstDanglingVar">List of variables that cannot be retrieved after the input model is opened</param>
        /// <returns>Error message</returns>
        public static string CheckDanglingVariablesUsingCxsByOpenModel(SqlConnection cn, int iMID,
            List<string> lstVar, out List<string> lstDanglingVar)
        {
            // Opens the model recorded for iMID, lists the variables in lstVar that read back
            // null, and closes the case again, leaving ConfigUtils.m_CxsCase null.
            string sMessage = "";
            Int16 iModelType;
            bool bIsPerCaseSetting;
            string sModelPath;
            string sModelFileName;
            string sGatherPath;
            string sGatherFileName;
            string sObjectsIgnoredInCalculation;
            Int16 iModelTypeInt=0;
            ModelTypeEnum xModelType = ModelTypeEnum.UNKNOWN;
            bool bRefSYS;
            List<string> lstObjectIgnored = new List<string>();
            List<string> lstTopHEOSubflowsheet = new List<string>();
            lstDanglingVar = new List<string>();
            try
            {
                // The model path, file name, gather location and ignored-object list come from the
                // database for this MID.
                sMessage = SQLDBUtils.GetModelAttrsByMID(cn, iMID, out iModelType, out bIsPerCaseSetting,
                    out sModelPath, out sModelFileName, out sGatherPath, out sGatherFileName,
                    out sObjectsIgnoredInCalculation);
                if (sMessage != "")
                {
                    goto done;
                }
                int iWaitAfterModelOpen;
                // The wait time after opening is stored for each model and passed to
                // ConfigUtils.OpenModelFile.
                sMessage = SQLDBUtils.GetWaitAfterModelOpen(cn, iMID, out iWaitAfterModelOpen);
                if (sMessage != "")
                {
                    goto done;
                }
                // The model type is derived from the model path by TypeUtils.GetModelType.
                iModelTypeInt = TypeUtils.GetModelType(sModelPath);
                xModelType = (ModelTypeEnum)iModelTypeInt;
                // For HSC and HSCZ models the stored ignored-object text has its semicolon
                // placeholder restored before parsing, and a non-empty list of top EO
                // subflowsheets marks the model as RefSYS when it is opened.
                if (xModelType == ModelTypeEnum.HSC || xModelType == ModelTypeEnum.HSCZ)
                {
                    sMessage = HYSYSModelUtils.ObjectListToTopHEOSubflowsheetListAndHEOVarPrefixList(
                        sObjectsIgnoredInCalculation.Replace(AOLConstants.SemicolonReplacement, ";"),
                        ref lstTopHEOSubflowsheet, ref lstObjectIgnored);
                    if (sMessage != "")
                    {
                        goto done;
                    }
                    bRefSYS = lstTopHEOSubflowsheet.Count > 0;
                }
                else
                {
                    bRefSYS = false;
                }
                sMessage = ConfigUtils.OpenModelFile (sModelFileName, iModelTypeInt, bRefSYS,
                    sModelPath, iWaitAfterModelOpen);
                if (sMessage.Length > 0)
                {
                    goto done;
                }
                // The check runs against ConfigUtils.m_CxsCase after the open call.
                sMessage = CheckDanglingVariablesUsingCxsOnly(ConfigUtils.m_CxsCase,
                    lstVar, out lstDanglingVar);
                if (sMessage != "")
                {
                    goto done;
                }
                // HSC and HSCZ cases are closed through CloseAndThenKillHYSYSCase, which can end
                // the simulator process; other types use CloseCase.
                if (xModelType == ModelTypeEnum.HSC || xModelType == ModelTypeEnum.HSCZ)
                {
                    CloseAndThenKillHYSYSCase();
                }
                else
                {
                    ConfigUtils.m_CxsCase.CloseCase();
                }
                // Setting the field to null stops the cleanup at done from closing the case a
                // second time.
                ConfigUtils.m_CxsCase = null;
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            done:
            if (ConfigUtils.m_CxsCase != null)
            {
                if (xModelType == ModelTypeEnum.HSC || xModelType == ModelTypeEnum.HSCZ)
                {
                    CloseAndThenKillHYSYSCase();
                }
                else
                {
                    ConfigUtils.m_CxsCase.CloseCase();
                }
                ConfigUtils.m_CxsCase = null;
            }
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Checks the validity of each element of an input variable name list using CxsCase.BatchGet only
        /// Please note that the CxsCase object must been to an open model.
        /// </summary>
        /// <param name="xCxsCase">Current CxsCase object.</param>
        /// <param name="lstVar">List of variable names to be checked</param>
        /// <param name="lstDanglingVar">List of variables that cannot be retrieved after the input model is opened</param>
        /// <returns>Error message</returns>
        public static string CheckDanglingVariablesUsingCxsOnly(BelneLia.AspenCxs.CxsCase xCxsCase,
            List<string> lstVar, out List<string> lstDanglingVar)
        {
            // One BatchGet per variable, and a null value marks the variable as dangling. An
            // exception stops the check, leaving only the variables checked so far in the list.
            string sMessage = "";
            lstDanglingVar = new List<string>();
            try
            {
                object xOut;
                string sVar;
                for (int i = 0; i < lstVar.Count; i++)
                {
                    sVar = lstVar[i].ToString();
                    // Reads the value attribute without a unit argument.
                    xOut = xCxsCase.BatchGet(sVar, "value");
                    if (xOut == null)
                    {
                        lstDanglingVar.Add(sVar);
                    }
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Gets the block names.
        /// </summary>
        /// <param name="xCxsCase">Current CxsCase object</param>
        /// <param name="sParentPath">Parent path, expected to be the top node.</param>
        /// <param name="lstBlock">On output, this list will contain the block names.</param>
        /// <returns>Error message</returns>
        public static string GetBlocks(BelneLia.AspenCxs.CxsCase xCxsCase, string sParentPath,
            out List<string> lstBlock, out List<bool> lstIsHierarchy)
        {
            // Lists the IDs under parentPath.Blocks, along with a parallel list of flags that mark
            // hierarchy blocks.
            string sMessage = "";
            lstBlock = new List<string>();
            lstIsHierarchy = new List<bool>();
            try
            {
                string sBlocksPath = CxsPath.CombinePathAndId(sParentPath, "Blocks");
                string sChildIDs;
                sMessage = GetChildIDs(xCxsCase, sBlocksPath, out sChildIDs);
                if (sMessage != "")
                {
                    goto done;
                }
                // A blank child list is success, with both lists empty.
                if (string.IsNullOrWhiteSpace(sChildIDs))
                {
                    goto done;
                }
                string[] sIDs = sChildIDs.Split (AOLConstants.CharArrayNewLineWOR);
                string sID;
                List<string> lstPath = new List<string>();
                string sPath;
                Dictionary<string, int> dicPathUIdx = new Dictionary<string, int>();
                // Blank entries are skipped, and the stored index is the position in the output
                // lists, so indexes in dicPathUIdx match lstIsHierarchy.
                for (int i = 0; i < sIDs.Length; i++)
                {
                    if (!string.IsNullOrWhiteSpace(sIDs[i]))
                    {
                        // IDs are trimmed before they are combined into paths.
                        sID = sIDs[i].Trim();
                        sPath = CxsPath.CombinePathAndId(sBlocksPath, sID);
                        lstPath.Add(sPath);
                        lstBlock.Add(sID);
                        lstIsHierarchy.Add(false);
                        // Add throws if two IDs differ only in case, since the keys are
                        // upper-cased.
                        dicPathUIdx.Add(sPath.ToUpper(), lstIsHierarchy.Count - 1);
                    }
                }
                // One batch reads every block's type and sets the matching flags to true.
                sMessage = IdentifyHierarchyBlocks(xCxsCase, lstPath, dicPathUIdx, ref lstIsHierarchy);
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            done:
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Gets the Reaction names.
        /// </summary>
        /// <param name="xCxsCase">Current CxsCase object</param>
        /// <param name="sParentPath">Parent path, expected to be the top node.</param>
        /// <param name="lstReaction">On output, this list will contain the reaction names.</param>
        /// <returns>Error message</returns>
        public static string GetReactions(BelneLia.AspenCxs.CxsCase xCxsCase, string sParentPath,
            out List<string> lstReaction)
        {
            string sMessage = "";
            lstReaction = new List<string>();
            try
            {
                // The child list is read from the Reactions node under the parent's own Reactions
                // node.
                string sBlocksPath = CxsPath.CombinePathAndId(sParentPath, "Reactions");
                sBlocksPath = CxsPath.CombinePathAndId(sBlocksPath, "Reactions");
                string sChildIDs;
                sMessage = GetChildIDs(xCxsCase, sBlocksPath, out sChildIDs);
                if (sMessage != "")
                {
                    goto done;
                }
                if (string.IsNullOrWhiteSpace(sChildIDs))
                {
                    goto done;
                }
                string[] sIDs = sChildIDs.Split(AOLConstants.CharArrayNewLineWOR);
                string sID;
                List<string> lstPath = new List<string>();
                string sPath;
                Dictionary<string, int> dicPathUIdx = new Dictionary<string, int>();
                for (int i = 0; i < sIDs.Length; i++)
                {
                    // Blank entries are skipped and the rest trimmed before they are returned.
                    if (!string.IsNullOrWhiteSpace(sIDs[i]))
                    {
                        sID = sIDs[i].Trim();
                        sPath = CxsPath.CombinePathAndId(sBlocksPath, sID);
                        lstPath.Add(sPath);
                        lstReaction.Add(sID);
                        dicPathUIdx.Add(sPath.ToUpper(), i);
                    }
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            done:
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Gets the items under the given item type under Flowsheeting Options.
        /// </summary>
        public static string GetItemsUnderFlowsheetingOptions(BelneLia.AspenCxs.CxsCase xCxsCase, string sParentPath,
            string sItemTypeName, out List<string> lstMeasurementBlock)
        {
            string sMessage = "";
            lstMeasurementBlock = new List<string>();
            try
            {
                // Reads the children of parentPath.Flowsheeting Options.<sItemTypeName>.
                string sBlocksPath = CxsPath.CombinePathAndId(sParentPath, "Flowsheeting Options");
                sBlocksPath = CxsPath.CombinePathAndId(sBlocksPath, sItemTypeName);
                string sChildIDs;
                sMessage = GetChildIDs(xCxsCase, sBlocksPath, out sChildIDs);
                if (sMessage != "")
                {
                    goto done;
                }
                if (string.IsNullOrWhiteSpace(sChildIDs))
                {
                    goto done;
                }
                string[] sIDs = sChildIDs.Split(AOLConstants.CharArrayNewLineWOR);
                // Pieces are returned as split, without trimming or removing empty entries, unlike
                // GetBlocks.
                lstMeasurementBlock = sIDs.ToList();
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            done:
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Gets the stream names
        /// </summary>
        /// <param name="xCxsCase">Current CxsCase object</param>
        /// <param name="sParentPath">Parent path, expected to be the top node.</param>
        /// <returns>Error message</returns>
        public static string GetStreams(BelneLia.AspenCxs.CxsCase xCxsCase, string sParentPath,
            out List<string> lstStream)
        {
            string sMessage = "";
            lstStream = new List<string>();
            try
            {
                // Reads the children of the Streams node under the parent.
                string sStreamsPath = CxsPath.CombinePathAndId(sParentPath, "Streams");
                string sChildIDs;
                sMessage = GetChildIDs(xCxsCase, sStreamsPath, out sChildIDs);
                if (sMessage != "")
                {
                    goto done;
                }
                if (string.IsNullOrWhiteSpace(sChildIDs))
                {
                    goto done;
                }
                string[] sIDs = sChildIDs.Split(AOLConstants.CharArrayNewLineWOR);
                // Returned as split, untrimmed, with any empty pieces kept.
                lstStream = sIDs.ToList();
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            done:
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Identifies hierarchy blocks among a path list
        /// </summary>
        /// <param name="xCxsCase">Current CxsCase object</param>
        /// <param name="lstPath">List of paths</param>
        /// <param name="dicPathUIdx">lstPath in a dictionary format: key=path, value=index.
        /// All entries in this dictionary are corresponding to the block paths, not blocks.</param>
        /// <param name="lstIsHierarchy">List of flags that indicate whether a path is a hierarchical block.
        /// This list will be updated as a result.</param>
        /// <returns>Error message</returns>
        public static string IdentifyHierarchyBlocks(BelneLia.AspenCxs.CxsCase xCxsCase, List<string> lstPath,
            Dictionary<string, int> dicPathUIdx, ref List<bool> lstIsHierarchy)
        {
            // Sets the flag at the mapped index to true for each path whose type is Hierarchy,
            // ignoring case; flags are never set back to false, and dicPathUIdx maps upper-case
            // path to flag index.
            string sMessage = "";
            string[] arrPath = null;
            try
            {
                arrPath = lstPath.ToArray();
                string[] arrPartner = new string[lstPath.Count];
                for (int i = 0; i < lstPath.Count; i++)
                {
                    arrPartner[i] = "";
                }
                string[] arrAttribute = new string[1];
                arrAttribute[0] = "type";
                object xOut = xCxsCase.BatchGet(arrPath, arrPartner, arrAttribute);

                ReadOnlyCollection<CxsBatchRequest> requests = (xOut as CxsBatchRequestData).Requests;

                string sPath;
                foreach (CxsBatchRequest xRequest in requests)
                {
                    sPath = xRequest.Path.ToUpper();
                    switch (xRequest.Attribute)
                    {
                        case ("type"):
                            // Any other type leaves the flag as it was.
                            if (string.Compare(xRequest.ValueAsString,"Hierarchy",true)==0)
                            {
                                // A result path missing from dicPathUIdx throws, and the error
                                // then lists the paths that were sent.
                                lstIsHierarchy[dicPathUIdx[sPath]] = true;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
                if (arrPath != null)
                {
                    sMessage = sMessage + "\r\n" + string.Join("\r\n", arrPath);
                }
            }
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n" + "\r\n" + string.Join("\r\n", lstPath) + "\r\n";
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Gets the string value of a variable
        /// </summary>
        /// <param name="xCxsCase">Current CxsCase object</param>
        /// <param name="sPath">Path to the variable</param>
        /// <param name="sValue">On output, the value of the variable</param>
        /// <returns>Error message</returns>
        public static string GetStringValueForAPath(BelneLia.AspenCxs.CxsCase xCxsCase, string sPath, out string sValue)
        {
            string sMessage = "";
            sValue = "";
            try
            {
                // The unit argument is null. The as-cast yields null for a null read or any value
                // that is not a string, so sValue can come back null even though it starts empty.
                sValue = xCxsCase.BatchGet(sPath, "value", null) as string;
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Sets the value of the Paradigm variable in HYSYS
        /// </summary>
        /// <param name="xCxsCase">Current CxsCase object</param>
        /// <param name="sPARADIGM">Value of the Paradigm variable to be set</param>
        /// <returns>Error message</returns>
        public static string SetAPlusParadigm(BelneLia.AspenCxs.CxsCase xCxsCase, string sPARADIGM)
        {
            string sMessage = "";
            try
            {
                object xVal = sPARADIGM;
                CxsBatchRequestData xRequest = new CxsBatchRequestData();
                // Writes sPARADIGM to the node at AOLConstants.PathToAPlusPARADIGM with an empty
                // unit.
                xRequest.AddRequest(AOLConstants.PathToAPlusPARADIGM, "value", "", xVal);
                try
                {
                    xCxsCase.BatchSet(xRequest);
                }
                catch (Exception ex)
                {
                    sMessage = string.Format(Resources.ErrorEncounteredWhileSettingTo, AOLConstants.PathToAPlusPARADIGM,
                        sPARADIGM) + "\r\n"
                        + ex.Message + "\r\n" + ex.StackTrace;
                    goto done;
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            done:
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Solves APSM
        /// </summary>
        /// <returns>Error message</returns>
        public static string SolveAPSM()
        {
            // Runs the solver on ConfigUtils.m_CxsCase and blocks until CxsCase_Message signals
            // completion.
            string sMessage = "";
            bool bSubscribed = false;
            EventHandler<CxsMessageEventArgs> xCxsMessageEvent = null;
            try
            {
                // Cleared before subscribing, so a flag left true by an earlier run cannot end
                // this wait early.
                m_SolveAPSMComplete = false;
                xCxsMessageEvent = new EventHandler<CxsMessageEventArgs>(CxsCase_Message);
                // The handler is attached before Solver.Run, so a completion message raised during
                // the run is not missed.
                ConfigUtils.m_CxsCase.Message += xCxsMessageEvent;
                bSubscribed = true;
                ConfigUtils.m_CxsCase.Solver.Run();
                // Polls every 200 ms with no time limit.
                sMessage = WaitForSolveAPSMToComplete();
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            // Detached on every path that attached it, errors included, so handlers do not pile up
            // across calls.
            if (bSubscribed && xCxsMessageEvent != null)
            {
                ConfigUtils.m_CxsCase.Message -= xCxsMessageEvent;
            }
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Waits for the APSM solve to complete
        /// </summary>
        /// <returns>Error message</returns>
        public static string WaitForSolveAPSMToComplete()
        {
            string sMessage = "";
            try
            {
                // Returns only after the handler sets the flag; each pass sleeps 200 ms.
                while (!m_SolveAPSMComplete)
                {
                    System.Threading.Thread.Sleep(200);
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Solves APEO
        /// </summary>
        /// <returns>Error message</returns>
        public static string SolveAPEO()
        {
            // The APEO counterpart of SolveAPSM, with the same subscribe, run, wait and
            // unsubscribe order.
            string sMessage = "";
            bool bSubscribed = false;
            EventHandler<CxsMessageEventArgs> xCxsMessageEvent = null;
            try
            {
                // Reset first so that a completion from a previous solve is not taken as this one.
                m_SolveAPEOComplete = false;
                xCxsMessageEvent = new EventHandler<CxsMessageEventArgs>(CxsCase_Message);
                // Subscribed before Run so that a message raised during Run still reaches the
                // handler.
                ConfigUtils.m_CxsCase.Message += xCxsMessageEvent;
                bSubscribed = true;
                ConfigUtils.m_CxsCase.Solver.Run();
                sMessage = WaitForSolveAPEOToComplete();
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            // Unsubscribed on success and on failure alike.
            if (bSubscribed && xCxsMessageEvent != null)
            {
                ConfigUtils.m_CxsCase.Message -= xCxsMessageEvent;
            }
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Waits for the APEO solve to complete
        /// </summary>
        /// <returns>Error message</returns>
        public static string WaitForSolveAPEOToComplete()
        {
            string sMessage = "";
            try
            {
                // Waits on the APEO flag only; System and InfoWindow messages set it.
                while (!m_SolveAPEOComplete)
                {
                    System.Threading.Thread.Sleep(200);
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Invokes the action that does the EO Sync
        /// </summary>
        public static string SyncAPEO()
        {
            // Same pattern as the solves, but triggered by a custom action instead of Solver.Run.
            string sMessage = "";
            bool bSubscribed = false;
            EventHandler<CxsMessageEventArgs> xCxsMessageEvent = null;
            try
            {
                // Reset before the action is invoked, for the same reason as the solve flags.
                m_APEOSyncComplete = false;
                xCxsMessageEvent = new EventHandler<CxsMessageEventArgs>(CxsCase_Message);
                ConfigUtils.m_CxsCase.Message += xCxsMessageEvent;
                bSubscribed = true;
                // Invokes the EO Sync custom action on Top.appModelV8 with the arguments false and
                // 1, and completion is signalled through the shared handler.
                ConfigUtils.m_CxsCase.InvokeAction("Top.appModelV8.Custom Actions", "EO Sync", new object[] { false, 1 });
                sMessage = WaitForAPEOSyncToComplete();
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            // The handler is removed whether or not the action succeeded.
            if (bSubscribed && xCxsMessageEvent != null)
            {
                ConfigUtils.m_CxsCase.Message -= xCxsMessageEvent;
            }
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Waits for the EO sync to complete
        /// </summary>
        /// <returns>Error message</returns>
        public static string WaitForAPEOSyncToComplete()
        {
            string sMessage = "";
            try
            {
                // Ends when a System or InfoWindow message sets the sync flag, polling every 200
                // ms.
                while (!m_APEOSyncComplete)
                {
                    System.Threading.Thread.Sleep(200);
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Exports the current in-memory version of the model to a given INP file
        /// </summary>
        /// <param name="sInpFilePathName">Full path name of the INP file</param>
        /// <returns>Error message</returns>
        public static string ExportAPInp(string sInpFilePathName)
        {
            // Writes the model to an INP file through a custom action and waits until the handler
            // or the file itself shows the export is done.
            string sMessage = "";
            bool bSubscribed = false;
            EventHandler<CxsMessageEventArgs> xCxsMessageEvent = null;
            try
            {
                // An existing file is deleted first, so the stability check cannot accept an old
                // file with the same name.
                if (File.Exists(sInpFilePathName))
                {
                    File.Delete(sInpFilePathName);
                }
                // Resets the stability baseline: a size of 0 can never pass the size > 0 test, and
                // a previous timestamp of now means the first check normally only records values.
                m_InpFileSize = 0;
                // Backdating by two seconds lets a file stamped up to two seconds before this call
                // still pass the later-than-start test.
                m_StartTime = DateTime.Now.AddSeconds(-2);
                m_InpFileTimestampPrevious = DateTime.Now;
                m_ExportAPInpComplete = false;
                xCxsMessageEvent = new EventHandler<CxsMessageEventArgs>(CxsCase_Message);
                ConfigUtils.m_CxsCase.Message += xCxsMessageEvent;
                bSubscribed = true;
                // Export custom action with the arguments 4 and the file path; the numeric
                // argument is passed through as given.
                ConfigUtils.m_CxsCase.InvokeAction("Top.appModelV8.Custom Actions", "Export",
                    new object[] { 4, sInpFilePathName });
                // Returns when either the handler flag or the file-stability check says the file
                // is complete.
                sMessage = WaitForExportAPInpToComplete(sInpFilePathName);
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (bSubscribed && xCxsMessageEvent != null)
            {
                ConfigUtils.m_CxsCase.Message -= xCxsMessageEvent;
            }
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Waits for an INP file is created
        /// </summary>
        /// <returns>Error message</returns>
        public static string WaitForExportAPInpToComplete(string sInpFilePathName)
        {
            string sMessage = "";
            try
            {
                Int64 iFileSize;
                DateTime xTimeStamp;
                int iCounter = 0;
                // Polls the flag every 200 ms, and on every 15th poll, about every 3 s, also
                // inspects the file.
                while (!m_ExportAPInpComplete)
                {
                    System.Threading.Thread.Sleep(200);
                    iCounter++;
                    if (iCounter >= 15)
                    {
                        iCounter = 0;
                        // Until the file exists nothing is recorded, and the loop keeps waiting on
                        // the flag.
                        if (File.Exists(sInpFilePathName))
                        {
                            FileInfo fi = new FileInfo(sInpFilePathName);
                            iFileSize = fi.Length;
                            xTimeStamp = fi.LastWriteTime;
                            // The file is accepted when it is non-empty, its size and last write
                            // time equal those seen 3 s earlier, and that time is after
                            // m_StartTime. Check 1 sees 10,000 bytes at T1 and records them, and
                            // check 2 sees 10,000 bytes at T1 and ends the wait; any growth or new
                            // timestamp records the new pair and waits another 3 s.
                            if (iFileSize > 0 && iFileSize == m_InpFileSize
                                && xTimeStamp == m_InpFileTimestampPrevious
                                && xTimeStamp > m_StartTime)
                            {
                                break;
                            }
                            else
                            {
                                m_InpFileSize = iFileSize;
                                m_InpFileTimestampPrevious = xTimeStamp;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Exports contents of the current model to a new APPDF file.
        /// </summary>
        /// <param name="sAppdfFilePathName">Full path name of the APPDF file</param>
        /// <returns>Error message</returns>
        public static string ExportAPAppdf(string sAppdfFilePathName)
        {
            // The APPDF counterpart of ExportAPInp, with the same delete, reset, subscribe, invoke
            // and wait order.
            string sMessage = "";
            bool bSubscribed = false;
            EventHandler<CxsMessageEventArgs> xCxsMessageEvent = null;
            try
            {
                // Deleting any old file keeps the wait from accepting it.
                if (File.Exists(sAppdfFilePathName))
                {
                    File.Delete(sAppdfFilePathName);
                }
                // A size of 0 and a timestamp of now make the first file check only record values.
                m_AppdfFileSize = 0;
                m_StartTime = DateTime.Now.AddSeconds(-2);
                m_AppdfFileTimestampPrevious = DateTime.Now;
                m_ExportAPAppdfComplete = false;
                xCxsMessageEvent = new EventHandler<CxsMessageEventArgs>(CxsCase_Message);
                ConfigUtils.m_CxsCase.Message += xCxsMessageEvent;
                bSubscribed = true;
                // Export custom action with the arguments 15 and the file path; the numeric
                // argument is passed through as given.
                ConfigUtils.m_CxsCase.InvokeAction("Top.appModelV8.Custom Actions", "Export",
                    new object[] { 15, sAppdfFilePathName });
                // Ends on a System message or when the file stops changing.
                sMessage = WaitForExportAPAppdfToComplete(sAppdfFilePathName);
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (bSubscribed && xCxsMessageEvent != null)
            {
                ConfigUtils.m_CxsCase.Message -= xCxsMessageEvent;
            }
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Waits for an APPDF file is created
        /// </summary>
        /// <returns>Error message</returns>
        public static string WaitForExportAPAppdfToComplete(string sAppdfFilePathName)
        {
            string sMessage = "";
            try
            {
                Int64 iFileSize;
                DateTime xTimeStamp;
                int iCounter = 0;
                // Loops until the handler sets the APPDF flag or the file test below succeeds.
                while (!m_ExportAPAppdfComplete)
                {
                    System.Threading.Thread.Sleep(200);
                    iCounter++;
                    // Checks the file on every 10th poll, about every 2 s.
                    if (iCounter >= 10)
                    {
                        iCounter = 0;
                        if (File.Exists(sAppdfFilePathName))
                        {
                            FileInfo fi = new FileInfo(sAppdfFilePathName);
                            iFileSize = fi.Length;
                            xTimeStamp = fi.LastWriteTime;
                            // Same test as the INP wait, except that the timestamp may be equal to
                            // or later than the one recorded, so a file whose size held steady for
                            // 2 s passes even if its time moved.
                            if (iFileSize > 0 && iFileSize == m_AppdfFileSize
                                && xTimeStamp >= m_AppdfFileTimestampPrevious
                                && xTimeStamp > m_StartTime)
                            {
                                break;
                            }
                            else
                            {
                                m_AppdfFileSize = iFileSize;
                                m_AppdfFileTimestampPrevious = xTimeStamp;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Event handler for the CxsCase object
        /// </summary>
        /// <param name="sender">Caller of this method</param>
        /// <param name="e">Message event arguments</param>
        private static void CxsCase_Message(object sender, CxsMessageEventArgs e)
        {
            // Shared completion handler for the solve, sync and export methods. It scans every
            // message in the event and sets static flags by message type, without checking which
            // operation is waiting.
            string sMessage = "";
            try
            {
                foreach (CxsMessage cxsMessage in e.Messages)
                {
                    switch (cxsMessage.MessageType)
                    {
                        // A System message completes the APEO and APSM solves, the EO sync and the
                        // APPDF export, but not the INP export.
                        case CxsMessageType.System:
                            // from Cxs
                            m_SolveAPEOComplete = true;
                            m_SolveAPSMComplete = true;
                            m_ExportAPAppdfComplete = true;
                            m_APEOSyncComplete = true;
                            break;
                        case CxsMessageType.InfoWindow:
                            //VB6 code will change this but Cxs may not change.
                            //Therefore, we will use this indicator to set APSM and APEO flags.
                            m_SolveAPEOComplete = true;
                            m_SolveAPSMComplete = true;
                            m_APEOSyncComplete = true;
                            break;
                        // Only a SimulatorMessage completes the INP export.
                        case CxsMessageType.SimulatorMessage:
                            m_ExportAPInpComplete = true;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are caught here so they do not reach the code that raised the event.
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
        }
        /// <summary>
        /// Executes command for HYSYS case via CxsCase object.
        /// </summary>
        /// <param name="xCxsCase">Current CxsCase object</param>
        /// <param name="sTopLevelEOSubflowsheet">Top level EO subflowsheet. ATI for example.</param>
        /// <param name="sCommand">Command to be invoked.</param>
        /// <returns>Error message</returns>
        public static string ExecuteScriptCommandForHEOSubflowsheet(BelneLia.AspenCxs.CxsCase xCxsCase, string sTopLevelEOSubflowsheet,
            string sCommand)
        {
            string sMessage = "";
            try
            {
                // Invokes SendMessageFS on the unit-op path of the subflowsheet, passing
                // ExecuteScriptCXS, a space and sCommand as one string.
                xCxsCase.InvokeAction(AOLConstants.PathToUnitOps + "." + sTopLevelEOSubflowsheet, "SendMessageFS",
                    new object[] { "ExecuteScriptCXS " + sCommand });
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Determines whether a variable exists via CxsCase object
        /// </summary>
        /// <param name="xCxsCase">Current CxsCase object</param>
        /// <param name="sPath">Path string</param>
        /// <param name="bExists">True if the variable exists, false otherwise.</param>
        /// <returns>error message</returns>
        public static string DoesVariableExist(BelneLia.AspenCxs.CxsCase xCxsCase, string sPath, out bool bExists)
        {
            string sMessage = "";
            bExists = false;
            try
            {
                string[] arrPath = new string[1];
                string[] arrPartner = new string[1];
                arrPath[0] = sPath;
                arrPartner[0] = "";
                string[] arrAttribute = new string[1];
                // Existence is judged by the isleaf attribute, so an existing node that is not a
                // leaf and a path with no isleaf result both give false.
                arrAttribute[0] = "isleaf";
                object xOut = xCxsCase.BatchGet(arrPath, arrPartner, arrAttribute);

                ReadOnlyCollection<CxsBatchRequest> requests = (xOut as CxsBatchRequestData).Requests;

                string sPathU;
                bool bIsLeaf;
                foreach (CxsBatchRequest xRequest in requests)
                {
                    sPathU = xRequest.Path.ToUpper();
                    switch (xRequest.Attribute)
                    {
                        case ("isleaf"):
                            // A missing boolean counts as false.
                            if (!xRequest.ValueAsBoolean.HasValue)
                            {
                                bIsLeaf = false;
                            }
                            else
                            {
                                bIsLeaf = xRequest.ValueAsBoolean.Value;
                            }
                            bExists = bIsLeaf;
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Closes the objects for the current input model in CxsCase and then force it to die.
        /// </summary>
        public static string CloseAndThenKillHYSYSCase()
        {
            // Asks the simulator to end its session on a helper thread, polls its process every
            // 250 ms, and falls back to KillCase if the process neither exits nor can be checked.
            string sMessage = "";
            bool bIsStillRunning;
            int ixSimProcID;
            // Counts polls rather than milliseconds: 600 polls of 250 ms allow about 150 s before
            // the forced kill.
            int iWaitMiliSeconds = 600;

            try
            {
                // The process ID is taken from ConfigUtils.m_CxsCase, so that field must hold an
                // open case.
                ixSimProcID = ConfigUtils.m_CxsCase.SimulatorProcessId;
                // If the process check itself fails, the case is killed at once and the check
                // error is discarded, giving an empty result.
                sMessage = AppUtils.ProcessExists(ixSimProcID, FileNames.ASPENHYSYS, out bIsStillRunning);
                if (sMessage != "")
                {
                    try
                    {
                        ConfigUtils.m_CxsCase.KillCase();
                    }
                    catch (Exception)
                    {
                        //this exception is expected
                    }
                    sMessage = "";
                    goto done;
                }
                // A process that is already gone needs no closing.
                if (!bIsStillRunning)
                {
                    goto done;
                }
                // The KillSession action runs on its own thread, so this method can keep polling
                // and fall back to a kill if the action never returns.
                m_CloseCaseThread = new Thread(new ThreadStart(CloseHYSYSDocument));
                m_CloseCaseThread.Start();
                // Sleep(0) gives up the rest of the time slice so the new thread can start.
                System.Threading.Thread.Sleep(0);
                int iTryTimes = 0;
                do
                {
                    iTryTimes++;
                    System.Threading.Thread.Sleep(250);
                    // The same rule applies inside the loop: a failed check triggers KillCase and
                    // an empty message, and an exited process ends the wait.
                    sMessage = AppUtils.ProcessExists(ixSimProcID, FileNames.ASPENHYSYS, out bIsStillRunning);
                    if (sMessage != "")
                    {
                        try
                        {
                            ConfigUtils.m_CxsCase.KillCase();
                        }
                        catch (Exception)
                        {
                            //this exception is expected
                        }
                        sMessage = "";
                        goto done;
                    }
                    if (!bIsStillRunning)
                    {
                        goto done;
                    }
                } while (iTryTimes < iWaitMiliSeconds);
                // After all polls the process is still running, so KillCase is forced and its
                // exceptions are ignored.
                try
                {
                    ConfigUtils.m_CxsCase.KillCase();
                }
                catch (Exception)
                {
                    //this exception is expected
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            done:
            if (m_CloseCaseThread != null) {
                try
                {
                    // The helper thread is aborted whether or not KillSession returned, and the
                    // field is cleared in finally so the next call starts fresh.
                    m_CloseCaseThread.Abort();
                }
                catch (Exception) { }
                finally {
                    m_CloseCaseThread = null;
                }
            }
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
        /// <summary>
        /// Closes the HYSYS document via Cxs.
        /// </summary>
        private static void CloseHYSYSDocument()
        {
            string sMessage = "";
            try
            {
                // Invokes KillSession on Top.appModel with no arguments. Errors are caught here
                // because this runs on its own thread, where an unhandled exception would end the
                // process.
                ConfigUtils.m_CxsCase.InvokeAction("Top.appModel", "KillSession", null);
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\n"
                    + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
        }
    }
}
