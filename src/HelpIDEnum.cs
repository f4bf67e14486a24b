/*
 * Assigns fixed integer values to named forms, sheets, dialog boxes and topics. Every member has
 * an explicit value, so declaration order and the #region blocks, which the compiler ignores, do
 * not affect any number. Members are grouped in regions by screen, but their values come from
 * separate ranges: low values up to 125, a 200-range, the single 9999, and a 48000-range for the
 * Simulator_ members. Moving or regrouping a member is harmless, but changing a number changes
 * what every stored or passed value means.
 */
using System.Collections.Generic;

namespace WelraRel
{
    public enum HelpIDEnum
    {
        #region "Simulator form"
        /// <summary>
        /// Default_Help_IndexID and Setup_Specifications_Form both equal 1, so they compare equal
        /// and (HelpIDEnum)1 matches both. ToString on that value may return either name, and one
        /// switch that lists both as case labels will not compile because the labels collide.
        /// </summary>
        Default_Help_IndexID = 1,
        Setup_Specifications_Form = 1,
        Setup_Specifications_General_Sheet = 2,
        Setup_Specifications_CIM_IO_Sheet = 3,
        Setup_Specifications_Steady_State_Detection_Sheet = 4,
        Setup_Specifications_History_Sheet = 5,
        Setup_Specifications_Reports_Sheet = 6,
        Setup_Options_Form = 7,
        Setup_Options_Scripts_Sheet = 8,
        Setup_Options_Commands_Sheet = 9,
        Setup_Options_Journals_Sheet = 10,
        Setup_Options_X_Files_Sheet = 11,
        Setup_Options_Read_Suppress_Sheet = 12,
        Setup_Options_Ramp_Sheet = 13,
        Setup_Options_Miscellaneous_Sheet = 14,
        #endregion

        #region "Tags form"

        Tags_Specifications_Form = 15,
        Tags_Specifications_Specs_Sheet = 16,
        Tags_Specifications_CIM_IO_Sheet = 17,
        Tags_Specifications_Data_Validation_Sheet = 18,
        Tags_Specifications_Steady_State_Sheet = 19,
        /// <summary>
        /// The Tags_Specifications sheets skip 20 here. That value belongs to
        /// Tags_Specifications_Average_Sheet, which is declared further down in the Other region.
        /// </summary>
        Tags_Specifications_Parameter_Sheet = 21,
        Tags_Specifications_Links_Sheet = 22,

        Tags_Grid_View_Form = 23,
        Tags_Grid_View_Tag_Definition_Sheet = 24,
        Tags_Grid_View_CIM_IO_Sheet = 25,
        Tags_Grid_View_Formula_Sheet = 26,
        Tags_Grid_View_Data_Validation_Sheet = 27,
        Tags_Grid_View_SS_Detection_Sheet = 28,
        Tags_Grid_View_Initialization_Sheet = 29,
        Tags_Grid_View_Average_Sheet = 30,
        Tags_Grid_View_Manual_Input_Sheet = 31,

        /// <summary>
        /// Clone is 214 and Add is 213. Both come from the 200-range used by the ribbon and menu
        /// members near the end, not from the 1 to 125 run around them.
        /// </summary>
        Tags_Standalone_Clone = 214,
        Tags_Standalone_Add = 213,

        #endregion

        #region "Models form"
        Models_Form = 32,
        Models_Model_Selector_Sheet = 33,
        Models_Mapping_Summary_Sheet = 34,
        Models_Specifications_Sheet = 35,
        Models_Schedule_Sheet = 36,
        Models_Variable_Tag_Mapping_Sheet = 37,
        Models_Aspen_Plus_Optimizer_Sheet = 38,
        #endregion

        #region "Variables form"
        Variables_Specifications_Form = 39,
        Variables_Specifications_Specifications_Sheet = 40,
        Variables_Specifications_Specifications_Alternate_source = 41,
        Variables_Specifications_Specifications_Critical_flag = 42,
        Variables_Specifications_Specifications_Bad_flag_frozen_values_flag = 43,
        Variables_Specifications_Specifications_Dont_process_specs_on_bad_flag = 44,
        Variables_Specifications_Backup_Data_Sheet = 45,
        Variables_Specifications_Bounds_Sheet = 46,
        Variables_Specifications_Opt_Inputs_Sheet = 47,
        Variables_Specifications_Opt_Outputs_Sheet = 48,
        Variables_Specifications_Ramp_Sheet = 49,

        Variables_Grid_View_Form = 50,
        Variables_Grid_View_Specifications_Sheet = 51,
        /// <summary>
        /// Grid-view values jump from 51 to 53 because 52 is Setup_Options_WebModel_Sheet in the
        /// Web Model region. Before a new member takes a number, check the whole enum, not just the
        /// neighbouring members.
        /// </summary>
        Variables_Grid_View_Backup_Data_Sheet = 53,
        Variables_Grid_View_Bounds_Sheet = 54,
        Variables_Grid_View_Opt_Inputs_Sheet = 55,
        Variables_Grid_View_Opt_Outputs_Sheet = 56,
        Variables_Grid_View_Misc_Outputs_Sheet = 57,
        #endregion

        #region "Unit Conversion Editor form"
        Units_Conversion_Form = 58,
        Units_Conversion_Specifications_Sheet = 59,
        Units_Conversion_View_All_Units_Sheet = 60,
        #endregion

        #region "User GUI form"
        User_GUI_Form = 61,

        GUI_Builder_Tags = 62,
        GUI_Builder_Grids = 63,
        GUI_Builder_Text = 64,
        GUI_Builder_Buttons = 65,

        /// <summary>
        /// The numbers 66 to 75, between GUI_Builder_Buttons and GUI_Builder_Images, are held by
        /// members declared later: the Sections members, the export and import entries, the signals
        /// sheet, Check_Current_Sizing and the Web Model sheets.
        /// </summary>
        GUI_Builder_Images = 76,
        GUI_Builder_Lines = 77,
        GUI_Builder_Cut_Copy_Paste_Delete = 78,
        GUI_Builder_Save = 79,

        Formatting_User_GUI_Objects = 80,
        Aligning_Objects = 81,
        Resizing_Objects = 82,
        Conditional_Displays = 83,
        Formatting_Fonts = 84,
        Formatting_Colors = 85,
        Formatting_Numbers = 86,
        #endregion

        #region "Control Panel"
        Control_Panel = 87,
        Control_Panel_Status_Sheet = 88,
        Control_Panel_Engine_Sheet = 89,
        Control_Panel_Run_Time_User_GUI_Sheet = 90,
        Control_Panel_Run_Time_User_GUI_Engine_Watch_Mode = 91,
        Control_Panel_Run_Time_User_GUI_Interactive_Mode = 92,
        Control_Panel_Tags_Sheet = 93,
        Control_Panel_Statistics_Sheet = 94,
        Control_Panel_Options_Sheet = 95,
        #endregion

        #region "Project Menu"
        Aspen_OnLine_Project_Manager = 96,
        Models_Specifications_Offline_to_Online_Button = 97,
        Models_Specifications_Run_Types = 98,
        Generating_a_DB_report = 99,
        Loading_an_Aspen_Plus_Online_RT_EXEC_dump_file = 100,
        Data_Browser = 101,
        #endregion

        #region "Other"
        Failure_to_connect_to_DCOM_server_error = 102,

        Aspen_OnLine_Startup_Dialog_Box = 103,
        Convert_Units_to_Aspen_OnLine_Units_System_Dialog_Box = 104,

        Aspen_Online_Client_GUI_definition = 105,
        Aspen_OnLine_Project_definition = 106,

        /// <summary>
        /// Although it is declared here, its value of 20 fills the gap left in the Tags form
        /// region. (int)Tags_Specifications_Average_Sheet is 20, and (HelpIDEnum)20 gives this
        /// member.
        /// </summary>
        Tags_Specifications_Average_Sheet = 20,
        User_GUI_Builder = 107,

        Select_CIM_IO_Device_Dialog_Box = 108,

        #region "Reportable Error Topics"
        /// <summary>
        /// This nested region only groups these five values, 109 to 113, in the editor. They are
        /// ordinary members of the same enum.
        /// </summary>
        Abnormal_Execution = 109,
        Gross_Error_Detection_failed = 110,
        Steady_State_Detection_failed = 111,
        Model_Input_Incomplete = 112,
        Run_Finished_with_errors = 113,

        #endregion

        #endregion

        #region "SignalsSheet form"
        Setup_Specifications_Signals_Sheet = 71,
        #endregion

        #region "Variable List"
        Models_Variable_List_Sheet = 116,
        #endregion

        #region "Help"
        Finding_a_Tag_or_Variable = 117,
        #endregion

        #region "File operations"
        Deleting_the_Project_Cache = 118,
        Performing_a_Consistency_Check = 119,
        #endregion

        #region "Aspen OnLine Options"
        Aspen_OnLine_Options = 120,
        #endregion

        #region "IMPL_FLAG Values"
        IMPL_Flag_Values = 121,
        #endregion

        Exporting_Project_Configuration = 69,
        Importing_Project_Configuration = 70,

        Check_Current_Sizing = 72,

        #region "Web Model"
        Setup_Options_WebModel_Sheet = 52,

        Sections_Form = 66,
        Sections_Sections_Sheet = 67,
        Sections_Summary_Sheet = 68,

        Tags_Grid_View_WebModel_Sheet = 73,
        Models_Data_Sheet = 74,
        Variables_Specifications_Data_Sheet = 75,

        /// <summary>
        /// Control_Panel_Process_Values_Sheet takes 114, which continues the run after
        /// Run_Finished_with_errors at 113. The values 115 and 116 follow in later regions.
        /// </summary>
        Control_Panel_Process_Values_Sheet = 114,
        #endregion

        #region "Data Values Dialog Box"
        Load_Tag_Values_Dialog_Box = 115,
        Dump_Tag_Values_Dialog_Box = 122,
        #endregion

        #region "Set Variable Units Dialog Box"
        Set_Variable_Units_Dialog_Box = 123,
        #endregion

        #region "CIM_IO Configuration"
        CIM_IO_Configuration = 124,
        #endregion

        /// <summary>
        /// 125 is the highest value in the low range, and later members continue at 201.
        /// </summary>
        Offline_to_Online_for_All_Models = 125,

        /// <summary>
        /// The 200-range members are declared out of numeric order. Together with the two
        /// Tags_Standalone entries they cover 201 to 217 except 205 and 216.
        /// </summary>
        Ribbon_Differ_X_Files = 207,
        OpenProject = 201,
        CreateProject = 202,
        VarTagMap_AddVar_SelectVariables = 203,
        HomeRibbon_TagUOM = 204,
        HomeRibbon_Validation = 210,
        HomeRibbon_ViewChanges = 206,
        FileMenu_ViewProcesses = 208,
        FileMenu_ServiceLog = 211,
        Variables_Spec_Data_Options = 209,

        Offline_to_Online_Fails = 212,
        Troubleshooting_Test_Run_ASpen_With_Simulators_Visible = 215,

        Data_Service_Import = 217,

        #region "Unknown"
        /// <summary>
        /// 9999 lies between the 200-range and 48000, and no other member has it. A cast never maps
        /// an unlisted integer to this member: (HelpIDEnum)205 keeps the value 205, and
        /// Enum.IsDefined reports false for it.
        /// </summary>
        Unknown_HelpID = 9999,
        #endregion


        #region "Simulator Form"

        /// <summary>
        /// Simulator_ members use the 48000-range with no fixed offset from their counterparts.
        /// Tags_Grid_View_Average_Sheet is 30 but Simulator_Tags_Grid_View_Average_Sheet is 48052,
        /// and the Tag_Definition sheets are 24 and 48059. A simulator value must therefore be
        /// taken by name, not computed.
        /// </summary>
        Simulator_Import_From_Excel = 48000,
        Simulator_Tag_Raw_Data_Form = 48001,
        Simulator_Import_From_Historian = 48002,
        Simulator_Tag_Manager = 48003,
        Simulator_Add_New_Tag = 48009,
        Simulator_Tag_Detail = 48008,
        Simulator_Tags_UOM = 48010,
        Simulator_Clone_Tag = 48011,

        Simulator_PD_Install_DataSource = 48012,

        Simulator_DC_Run_Dialog = 48013,
        Simulator_DC_Form = 48014,
        Simulator_Data_Used = 48015,
        Simulator_Conditioned_DS = 48016,
        Simulator_DC_Runs = 48017,
        Simulator_Compare_Data_Used = 48018,

        Simulator_Selected_Variable_Form = 48019,
        Simulator_Snapshots_Form = 48020,
        Simulator_Snapshot_Chosen_Dialog = 48021,
        Simulator_Restore_Variables_Values_Form = 48022,

        Simulator_Manage_Run_Sequences = 48023,
        Simulator_Manage_Run_Sequence = 48024,
        Simulator_ModelRun_VTComparison = 48025,
        Simulator_ModelRun_TagDetails = 48026,
        Simulator_Compare_Result_Sets = 48027,
        Simulator_Select_Result_Sets = 48028,
        Simulator_Plot_Variables = 48029,
        Simulator_Variable_Trend = 48030,
        Simulator_Cleanup_Dlg = 48031,
        Simulator_Create_Meas = 48032,
        Simulator_Map_Meas = 48033,
        Simulator_ResultsPlots = 48030,

        SQLExpress_InstallationAndConfiguration = 48035,

        Simulator_CIM_IO_Configuration = 48037  ,

        Simulator_EO_Setup_Options_Commands_Sheet = 48038,
        Simulator_EO_Setup_Options_Form = 48039,
        Simulator_EO_Setup_Options_Journals_Sheet = 48040,
        Simulator_EO_Setup_Options_Miscellaneous_Sheet = 48041,
        Simulator_EO_Setup_Options_Ramp_Sheet = 48042,
        Simulator_EO_Setup_Options_Read_Suppress_Sheet = 48043,
        Simulator_EO_Setup_Options_Scripts_Sheet = 48044,
         Simulator_EO_Setup_Options_X_Files_Sheet = 48045,

        Simulator_Schedule_Sheet = 48046,
        Simulator_Specifications_Sheet = 48047,

       Simulator_Offline_to_Online_Button = 48048,

       Simulator_Variables_Grid_View_Specifications_Sheet = 48019,
        Simulator_Variables_Grid_View_Backup_Data_Sheet = 48049,
        Simulator_Variables_Grid_View_Opt_Sheet = 48050,
        Simulator_Variables_Grid_View_Ramp_Sheet = 48051,

         /// <summary>
         /// The tag grid-view sheets take 48052 to 48059 but are listed out of numeric order. The
         /// specifications sheets below continue with 48060 to 48067, also unordered.
         /// </summary>
         Simulator_Tags_Grid_View_Tag_Definition_Sheet = 48059,
        Simulator_Tags_Grid_View_CIM_IO_Sheet = 48053,
        Simulator_Tags_Grid_View_Formula_Sheet = 48055,
        Simulator_Tags_Grid_View_Data_Validation_Sheet = 48054,
        Simulator_Tags_Grid_View_SS_Detection_Sheet = 48058,
        Simulator_Tags_Grid_View_Initialization_Sheet = 48056,
        Simulator_Tags_Grid_View_Average_Sheet = 48052,
        Simulator_Tags_Grid_View_Manual_Input_Sheet = 48057,

        Simulator_Tags_Specifications_Specs_Sheet = 48066,
        Simulator_Tags_Specifications_CIM_IO_Sheet = 48061,
        Simulator_Tags_Specifications_Data_Validation_Sheet = 48062,
        Simulator_Tags_Specifications_Steady_State_Sheet = 48067,
        Simulator_Tags_Specifications_Parameter_Sheet = 48065,
        Simulator_Tags_Specifications_Links_Sheet = 48064,
        Simulator_Tags_Specifications_Average_Sheet = 48060,
        Simulator_Tags_Specifications_Form = 48063,

        Simulator_Performing_a_Consistency_Check = 48069,

        Simulator_Setup_Specifications_Signals_Sheet = 48071,

        Simulator_Publish_Plant_Data = 48072,

        Simulator_DC_Inputs_BD_Slicing = 48073,
        Simulator_DC_Inputs_General = 48074,
        Simulator_DC_Inputs_OD_SS = 48075,
        Simulator_DC_Inputs_Pattern_Search = 48076,
        Simulator_Slice_Bad_Data = 48077,
        Simulator_Edit_Bad_Data_Slice = 48078,

        Simulator_VarTagMap_AddVar_SelectVariables = 48079,

        /// <summary>
        /// The variables specifications members occupy 48080 to 48085, just after 48079 above, in
        /// an order unrelated to their values.
        /// </summary>
        Simulator_Variables_Specifications_Form = 48083,
        Simulator_Variables_Specifications_Specifications_Sheet = 48085,
        Simulator_Variables_Specifications_Backup_Data_Sheet = 48080,
        Simulator_Variables_Specifications_Bounds_Sheet = 48081,
        Simulator_Variables_Specifications_Ramp_Sheet = 48084,
        Simulator_Variables_Specifications_Data_Sheet = 48082,

        /// <summary>
        /// Customize_Table_Layout is declared last, and its value of 48070 fills the slot between
        /// the consistency check at 48069 and the signals sheet at 48071.
        /// </summary>
        Customize_Table_Layout = 48070,
        #endregion
    }
}
