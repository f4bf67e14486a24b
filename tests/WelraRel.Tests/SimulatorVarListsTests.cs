/*
 * Drives the variable-list builders in ConfigUtils, CxsUtils and NameUtils against small case and
 * model text files written to temp folders. Walk sets the static state a case walk needs, namely
 * units, the case, node counters, the node dictionary and the top node, and then runs
 * FetchAttributesForALevel. AUWalk does the same for a model file and returns row positions keyed
 * by long name from ConfigUtils' parallel arrays. Because all of this state is static, the class
 * joins the AppContentBase statics collection, and each helper resets the statics before use.
 * Other tests check that the m_CxsInUse busy flag refuses a concurrent run and is released
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AOLLocalization.Properties;
using BelneLia.AspenCxs;
using WelraRel;
using WelraRel.Services;
using Xunit;

namespace WelraRel.Tests
{
    // Variable lists from a case of the simulator-automation stand-in and from the modeling
    // host's model object. The callers (the product's programs, the COM host) are played here.
    [Collection("AppContentBase statics")]
    public class SimulatorVarListsTests
    {
        /// <summary>
        /// Sections are bracketed dotted paths followed by key = value lines. Top.Skip has type
        /// Case Studies, which the walk excludes.
        /// </summary>
        const string ThreeLevelCase = @"
[Top.Data]
description = Data folder
[Top.Data.T1]
type = Real
value = 12.5
uom = C
dimension = TEMPERATURE
status = Specified
description = Inlet temperature
[Top.Data.MODE]
type = String
value = Auto
[Top.Skip]
type = Case Studies
[Top.Skip.X]
type = Real
value = 1
";

        static string WriteTemp(string sName, string sContent)
        {
            // Each call gets its own folder, so tests that all write case.bkp never share a file.
            string sDir = Path.Combine(Path.GetTempPath(), "j19_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sDir);
            string sFile = Path.Combine(sDir, sName);
            File.WriteAllText(sFile, sContent);
            return sFile;
        }

        static void LoadUnits()
        {
            Assert.Equal("", AOLSystemHelper.InitializeSchema());
            // A new static ProjInfo replaces any left by an earlier test, and its built-in units
            // are loaded for the walks that follow.
            AppContentBase.m_TheStaticProjInfo = new ProjInfo();
            Assert.Equal("", AppContentBase.m_TheStaticProjInfo.LoadBuildInUnits());
        }

        static CxsCase Open(string sFile)
        {
            CxsCase xCase = new CxsCase { CaseFilePath = sFile };
            xCase.OpenCase();
            return xCase;
        }

        // The set-up of OffToOnInsimulator and GenerateVariableList, then the level walk.
        static CxsCase Walk(string sCaseContent)
        {
            LoadUnits();
            string sFile = WriteTemp("case.bkp", sCaseContent);
            CxsCase xCase = Open(sFile);
            ICallBackAgent xAgent = null;
            // The flag is cleared so the initialization is not refused as busy, and it is cleared
            // again afterwards before the walk.
            ConfigUtils.m_CxsInUse = false;
            // The model type is derived from the file name, and the case's folder is passed for
            // both directory arguments.
            Assert.Equal("", ConfigUtils.InitializationForOff2On(TypeUtils.GetModelType(sFile), Path.GetDirectoryName(sFile), Path.GetDirectoryName(sFile), 100, ref xAgent));
            ConfigUtils.m_CxsInUse = false;
            // The opened case is installed after the initialization. The node IDs, the count of
            // nodes ready to save and the node dictionary are then reset so this walk starts
            // fresh.
            ConfigUtils.m_CxsCase = xCase;
            AOLCxsNode.NextID = 0;
            AOLCxsNode.NumberOfNodesReadyToBeSavedToDB = 0;
            CxsUtils.m_dicAOLCxsNodeAll = new Dictionary<string, AOLCxsNode>();
            // The top node gets ID 0 and no parent, and it is where FetchAttributesForALevel(0)
            // starts.
            ConfigUtils.m_TopAOLCxsNode = new AOLCxsNode(0, null, "Top", "Top");
            Assert.Equal("", ConfigUtils.FetchAttributesForALevel(0));
            return xCase;
        }

        [Fact]
        public void ThreeLevelCase_GivesNodesAndSnapshotLines()
        {
            CxsCase xCase = Walk(ThreeLevelCase);
            // Top.Skip, of an excluded node type, is left out with its child.
            Assert.Equal(new[] { "Top", "Top.Data", "Top.Data.T1", "Top.Data.MODE" },
                CxsUtils.m_dicAOLCxsNodeAll.Values.OrderBy(x => x.ID).Select(x => x.Path));
            // The node dictionary is keyed by the upper-cased path.
            AOLCxsNode xT1 = CxsUtils.m_dicAOLCxsNodeAll["TOP.DATA.T1"];
            // Levels count from Top at 0, so T1 is at level 2.
            Assert.Equal(2, xT1.Level);
            Assert.Equal("Top.Data", xT1.Parent.Path);
            Assert.Equal(AOLCxsNodeStatusEnum.ReadyToBeSavedToDB, xT1.NodeStatus);

            List<string> lstPath = new List<string> { "Top.Data.T1", "Top.Data.MODE" };
            // Each requested path gets a new node under its upper-cased key, and
            // GetAttributesForAListOfPaths fills its attributes from the case.
            var dic = lstPath.ToDictionary(s => s.ToUpper(), s => new AOLCxsNode(s, s.ToUpper(), ""));
            Assert.Equal("", CxsUtils.GetAttributesForAListOfPaths(xCase, lstPath, ref dic));
            string sLine1, sLine2;
            Assert.Equal("", dic["TOP.DATA.T1"].ToSnapshotLine(out sLine1));
            Assert.Equal("", dic["TOP.DATA.MODE"].ToSnapshotLine(out sLine2));
            // Real T1 gives 2 with its dimension, unit and value, and its Specified status becomes
            // Input. String MODE gives 3, a quoted value and, with no status, Blank.
            Assert.Equal("\"Top.Data.T1\";;TEMPERATURE;C;2;12.5;" + (int)AOLSpecEnum.Input, sLine1);
            Assert.Equal("\"Top.Data.MODE\";;;;3;\"Auto\";" + (int)AOLSpecEnum.Blank, sLine2);
        }

        [Fact]
        public void Off2OnInitialization_WhileAConversionRuns_IsRefusedWithoutResettingIt()
        {
            Walk(ThreeLevelCase);
            string sOffDir = ConfigUtils.m_OffDir;
            int iNodes = AOLCxsNode.m_NumberOfNodesCreated;
            // Setting the flag makes the next initialization find the converter busy.
            ConfigUtils.m_CxsInUse = true;
            ICallBackAgent xAgent = null;
            string sErr = ConfigUtils.InitializationForOff2On((short)ModelTypeEnum.BKP, "other", "other", 100, ref xAgent);
            ConfigUtils.m_CxsInUse = false;
            Assert.StartsWith(Resources.ConfigurationServerIsBusyPleaseTryAgainLater, sErr);
            // Neither the off-line directory nor the node count changes, so the refused call left
            // the running walk's state as it was.
            Assert.Equal(sOffDir, ConfigUtils.m_OffDir);
            Assert.Equal(iNodes, AOLCxsNode.m_NumberOfNodesCreated);
        }

        // The model walk of AUOffToOn after its refused database steps (GenerateVarListDBForAU): the rows by
        // long name.
        static Dictionary<string, int> AUWalk(string sModelContent)
        {
            LoadUnits();
            string sModel = WriteTemp("plant.auf", sModelContent);
            ICallBackAgent xAgent = null;
            // A utilities object over the model file is installed before the initialization and
            // removed once the tree is built.
            ConfigUtils.m_AMApp = new AspenCustomModelerLibrary.AspenUtilities(sModel);
            Assert.Equal("", ConfigUtils.InitializationForAUOff2On(Path.GetDirectoryName(sModel), "plant.auf", ref xAgent));
            Assert.Equal("", ConfigUtils.LoadModelNames());
            int iRootID = 0;
            // Root is added first. Its ID comes back in iRootID, and BuildAUTree hangs the rest of
            // the tree under it.
            Assert.Equal("", ConfigUtils.AddANodeToAUTree(0, 2, "Root", "", "", "", 44, 554, ref iRootID, ref ConfigUtils.m_XID, "Root", 0, 9999));
            Assert.Equal("", ConfigUtils.BuildAUTree("Root", "Root", iRootID));
            ConfigUtils.m_AMApp = null;
            // m_Pos is the last filled position, so positions 0 to m_Pos are mapped from long name
            // to index. A repeated long name would make ToDictionary throw.
            return Enumerable.Range(0, ConfigUtils.m_Pos + 1).ToDictionary(i => ConfigUtils.m_arrLongName[i]);
        }

        [Fact]
        public void AUModel_BlocksAndStreams_GiveExpectedRows()
        {
            // Two hierarchies named G (H1.G and G) each list their own variables.
            var rows = AUWalk(@"
block B1 Boiler
block H1 AM_HTYPE_Area
block H1.B2 Turbine
block H1.G AM_HTYPE_Group
block G AM_HTYPE_Group
stream S1
var FeedRate|0|Flow_mass|t/h|Fixed|120
var B1.T|0|Temperature|C|Free|450
var H1.B2.W|0|Power|MW|Free|30
var H1.G.Steam|0|Flow_mass|t/h|Free|50
var G.Extra|0|Power|MW|Free|7
var S1.F|0|Flow_mass|t/h|Free|118
");
            // Each hierarchy expands into a "<name> Vars" node for its own variables plus Blocks
            // and Streams nodes, even when those are empty, as G shows. Plain blocks and streams
            // list their variables directly.
            Assert.Equal(new[] { "Root", "Root.Flowsheet Vars", "Root.Flowsheet Vars.FeedRate", "Root.Blocks", "Root.Blocks.B1",
                "Root.Blocks.B1.T", "Root.Blocks.H1", "Root.Blocks.H1.H1 Vars", "Root.Blocks.H1.Blocks", "Root.Blocks.H1.Blocks.B2",
                "Root.Blocks.H1.Blocks.B2.W", "Root.Blocks.H1.Blocks.G", "Root.Blocks.H1.Blocks.G.G Vars", "Root.Blocks.H1.Blocks.G.G Vars.Steam",
                "Root.Blocks.H1.Blocks.G.Blocks", "Root.Blocks.H1.Blocks.G.Streams", "Root.Blocks.H1.Streams",
                "Root.Blocks.G", "Root.Blocks.G.G Vars", "Root.Blocks.G.G Vars.Extra", "Root.Blocks.G.Blocks", "Root.Blocks.G.Streams",
                "Root.Streams", "Root.Streams.S1", "Root.Streams.S1.F" },
                rows.Keys);
            // ID maps a long name to the node ID stored at its row.
            Func<string, int> ID = s => ConfigUtils.m_arrID[rows[s]];
            // Root's parent is 0, and every other node's parent ID is the ID of the node one path
            // segment up.
            Assert.Equal(0, ConfigUtils.m_arrParentID[rows["Root"]]);
            Assert.Equal(ID("Root"), ConfigUtils.m_arrParentID[rows["Root.Streams"]]);
            Assert.Equal(ID("Root.Streams.S1"), ConfigUtils.m_arrParentID[rows["Root.Streams.S1.F"]]);
            Assert.Equal(ID("Root.Blocks.H1.Blocks"), ConfigUtils.m_arrParentID[rows["Root.Blocks.H1.Blocks.B2"]]);
            // Plain blocks, hierarchies and streams get different object types, with the values
            // shown.
            Assert.Equal(new[] { 2, 6, 1 }, new[] { "Root.Blocks.B1", "Root.Blocks.H1", "Root.Streams.S1" }.Select(s => ConfigUtils.m_arrObjectType[rows[s]]));
            Assert.Equal(AOLConstants.NOTETYPE_LEAF, ConfigUtils.m_arrNodeType[rows["Root.Blocks.B1.T"]]);
            // A Fixed variable gets the Fixed spec, stored as its integer in text.
            Assert.Equal(((int)AOLSpecEnum.Fixed).ToString(), ConfigUtils.m_arrSpec[rows["Root.Flowsheet Vars.FeedRate"]]);
        }

        [Fact]
        public void AUModel_SecondRunInOneProcess_KeepsNoHierarchyMarkerOfTheFirst()
        {
            // In the first model P.Q is a hierarchy, and in the second Q is a Turbine block.
            AUWalk("block P AM_HTYPE_Area\nblock P.Q AM_HTYPE_Area\n");
            var rows = AUWalk("block P AM_HTYPE_Area\nblock P.Q Turbine\n");
            // Q gets the plain-block type 2, so nothing that marked it as a hierarchy carries over
            // from the first run.
            Assert.Equal(2, ConfigUtils.m_arrObjectType[rows["Root.Blocks.P.Blocks.Q"]]);
        }

        [Fact]
        public void EOVariableName_ConvertsToCaseNameAndBack()
        {
            CxsCase xCase = Open(WriteTemp("case.bkp", @"
[Top.appModel.Streams.S1]
[Top.appModel.Flowsheeting Options.Measurement]
[Top.appModel.Flowsheeting Options.Design-Spec]
[Top.appModel.Flowsheeting Options.Calculator]
[Top.appModel.Reactions.Reactions]
[Top.appModel.Blocks.B1]
[Top.appModel.Blocks.H1]
type = Hierarchy
[Top.appModel.Blocks.H1.Data.Streams]
[Top.appModel.Blocks.H1.Data.Flowsheeting Options.Measurement]
[Top.appModel.Blocks.H1.Data.Flowsheeting Options.Design-Spec]
[Top.appModel.Blocks.H1.Data.Flowsheeting Options.Calculator]
[Top.appModel.Blocks.H1.Data.Blocks.B2]
"));
            // Builds m_dicAPEOVarNamePathCxsNamePath from the block and hierarchy sections of the
            // case.
            Assert.Equal("", NameUtils.InitializeAPEOVarNameCxsNameDictionary(xCase, true));
            string sCxs, sBack;
            bool bDangling;
            // B2 sits inside hierarchy H1, so its path runs through H1's Blocks under EO
            // Flowsheet. The variable part TEMP.OUT contains a dot and is quoted.
            Assert.Equal("", NameUtils.GetCxsVarFullNameByAPEOVarFullName(NameUtils.m_dicAPEOVarNamePathCxsNamePath, "Root.H1.B2.TEMP.OUT", out sCxs, out bDangling));
            Assert.Equal("Top.appModel.EO Flowsheet.appModel.Blocks.H1.Blocks.B2.Variables.\"TEMP.OUT\"", sCxs);
            // Converting back removes the quoting and gives the original name.
            Assert.Equal("", NameUtils.GetAPEOVarFullNameByCxsFullName(sCxs, out sBack));
            Assert.Equal("Root.H1.B2.TEMP.OUT", sBack);
            // B9 has no section in the case, so the lookup fails and flags the name as dangling.
            Assert.NotEqual("", NameUtils.GetCxsVarFullNameByAPEOVarFullName(NameUtils.m_dicAPEOVarNamePathCxsNamePath, "Root.B9.X", out sCxs, out bDangling));
            Assert.True(bDangling);
        }

        [Fact]
        public void SecondVariableListRun_IsNotRefusedAsBusy()
        {
            LoadUnits();
            string sFile = WriteTemp("case.bkp", ThreeLevelCase), sDir = Path.GetDirectoryName(sFile);
            // A single model row whose paths point at this folder lets the config object find
            // case.bkp.
            File.WriteAllText(Path.Combine(sDir, "Models.txt"), "MID;ModelName;ModelPath;OnLinePath;APRunType\n1;case.bkp;" + sDir + ";" + sDir + ";1\n");
            IAOLConfig xConfig = ConfigServiceStandIn.Create(sDir);
            ConfigUtils.m_CxsInUse = false;
            // Two runs in a row: the second would be refused as busy if the first left m_CxsInUse
            // set.
            for (int i = 0; i < 2; i++)
            {
                ICallBackAgent xAgent = new CallBackAgent { MessageQueue = new AOLMessageQueue() };
                string sErr = ConfigUtils.OffToOnInsimulator(AppContentBase.m_TheStaticProjInfo, AppContentBase.m_TheStaticProjInfo.theUnitsGroup,
                    Open(sFile), xConfig, "", false, 1, 100, ref xAgent, false);
                // Each run gets as far as creating the variable-list database, which Mono refuses.
                Assert.Contains("CreateVarDB", sErr);
                Assert.DoesNotContain(Resources.ConfigurationServerIsBusyPleaseTryAgainLater, sErr);
                // The busy flag is released even though the run ended in an error.
                Assert.False(ConfigUtils.m_CxsInUse);
            }
        }
    }
}
