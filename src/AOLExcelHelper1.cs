/*
 * Reads a plant-data worksheet through late-bound Excel automation and turns it into tag attribute
 * records and per-dataset value/quality rows. It can also write such data out as tab-separated
 * text, which it converts into a macro-enabled workbook. TryOpenExcel starts Excel and picks the
 * sheet. GetExcelRange then scans the used area for the fixed tag and dataset heading texts,
 * decides between a normal layout (tags down rows, datasets across column pairs) and a transposed
 * one, and caches the coordinates it finds in m_ExcelRange and the layout in ExcelType.
 * ReadExcelTags, ReadExcelDatasetsNames and ReadExcelDatasetsValues each open the file and locate
 * the range themselves when that has not happened yet, and they share the cached range,
 * dataset-name dictionary and formula list. Most methods report failure as a returned error string
 * ending in a routine suffix, while ReadExcelDatasetsNames and getExcelDatasetHeading throw;
 * Dispose or UnloadExcel shuts Excel down.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using AOLLocalization.Properties;
using WelraRel.BaseClasses;
using Microsoft.Office.Interop.Excel;

namespace WelraRel
{
    /// <summary>
    /// Excel Help. Read data from datasets excel file and convert into datatable.
    /// </summary>
    public class AOLExcelHelper1 : IDisposable, BaseClasses.IAOLExcelHelper
    {

        #region Private properties
        /// <summary>
        ///     Tags' data. Strings are divided with ';' and lines are divided with line breaks.
        /// </summary>
        private string m_ExcelTagsData;

        /// <summary>
        /// Late-bound Excel application object created from the ProgID in TryOpenExcel; the reading
        /// and writing methods take a non-null value here as meaning the file is already open and
        /// skip TryOpenExcel.
        /// </summary>
        private object m_app;

        /// <summary>
        /// Workbook returned by Workbooks.Open for m_SourceFilePathName; WriteTagsToExcel saves it,
        /// and Dispose and UnloadExcel close it without saving.
        /// </summary>
        private object m_workbook;
        /// <summary>
        /// Workbooks collection of m_app, kept so that Dispose can close it and UnloadExcel can
        /// release it after the workbook itself.
        /// </summary>
        private object books;

        /// <summary>
        /// Worksheets collection of the open workbook, walked by 1-based index in TryOpenExcel
        /// while looking for m_SheetName.
        /// </summary>
        private object m_sheets;

        /// <summary>
        /// The sheet every range read and cell write in this class goes through; TryOpenExcel
        /// leaves it on the sheet whose Name equals m_SheetName exactly.
        /// </summary>
        private object m_workSheet;

        /// <summary>
        /// Last formatted tag text; the FormatedExcelTagsData getter overwrites it whenever raw tag
        /// data is present.
        /// </summary>
        private string m_FormatedExcelTagsData;

        private string m_SourceFilePathName;

        private string m_SheetName;
        /// <summary>
        /// ProgID resolved with Type.GetTypeFromProgID in TryOpenExcel; nothing in the class
        /// changes it.
        /// </summary>
        private string progID = "Excel.Application";

        /// <summary>
        /// Cached result of GetExcelRange: heading positions plus the last used row and column. It
        /// is computed once on first need and reused by every reader and writer; header coordinates
        /// left at zero mean no heading block was found.
        /// </summary>
        private ExcelRange m_ExcelRange;

        /// <summary>
        /// Layout chosen by GetExcelRange; every layout-dependent branch in the class reads it
        /// through ExcelType, and values other than Normal and Transpose make most readers skip
        /// their work.
        /// </summary>
        private HistDataExcelTypeEnum m_ExcelType;

        /// <summary>
        /// Tags whose value cells hold real Excel formulas, each rewritten in terms of bracketed
        /// tag names; built lazily by GetListFormulaTag while null, or supplied ahead of time
        /// through LstTagsFormula.
        /// </summary>
        private List<TagFormula> m_lstTagsFormula;

        /// <summary>
        ///     Store dataset name and whether it has data.
        /// </summary>
        private Dictionary<string, bool> _dicDatasetsNames;

        /// <summary>
        ///     Required column headers of tag info.
        /// </summary>
        private List<string> _lstTagHeaders;

        /// <summary>
        ///     Required row headers of dataset info.
        /// </summary>
        private List<string> _lstDatasetHeaders;

        #endregion

        #region Publioc properties
        /// <summary>
        /// Set by ReadExcelTags to the ';'-joined tag lines, heading line first, one line per tag
        /// separated by CRLF.
        /// </summary>
        public string ExcelTagsData
        {
            get => m_ExcelTagsData;
            set => m_ExcelTagsData = value;
        }

        public string FormatedExcelTagsData
        {
            get
            {
                // Each read with raw data present passes m_ExcelTagsData by ref to
                // AOLSystemHelper.FormatTagsFromExcel, so the raw field itself is replaced by the
                // formatted text and both fields end up equal; later reads format that text again.
                if (!string.IsNullOrEmpty(m_ExcelTagsData))
                {
                    AOLSystemHelper.FormatTagsFromExcel("Tags", ref m_ExcelTagsData, null);
                    m_FormatedExcelTagsData = m_ExcelTagsData;
                    return m_FormatedExcelTagsData;
                }

                // With no raw data, the last value set through the setter or produced by an
                // earlier read is returned.
                return m_FormatedExcelTagsData;
            }
            set => m_FormatedExcelTagsData = value;
        }

        public string SourceFilePath
        {
            get => m_SourceFilePathName;
            set => m_SourceFilePathName = value;
        }

        public string SheetName
        {
            get => m_SheetName;
            set => m_SheetName = value;
        }

        /// <summary>
        /// Public and settable; the value here decides which layout branch the reading methods take
        /// and which layout WriteDataToExcel writes.
        /// </summary>
        public HistDataExcelTypeEnum ExcelType
        {
            get => m_ExcelType;
            set => m_ExcelType = value;
        }
        #endregion

        #region Overriden

        /// <summary>
        /// Only stores the path and sheet name; Excel is started lazily by the first method that
        /// finds m_app null.
        /// </summary>
        public AOLExcelHelper1(string sSourceFilePathName, string sSheetName)
        {
            m_SourceFilePathName = sSourceFilePathName;
            m_SheetName = sSheetName;
        }

        #endregion

        #region Public
        /// <summary>
        /// A non-null list set here is used as is by getTagsDicValue and getExcelDataRow, which
        /// then skip the formula scan of the sheet.
        /// </summary>
        public List<TagFormula> LstTagsFormula
        {
            get => m_lstTagsFormula;
            set => m_lstTagsFormula = value;
        }
        /// <summary>
        /// Try to open a excel file
        /// </summary>
        /// <param name="xCallBackAgent">Enable to send error message</param>
        /// <param name="bSuccessful">True if open file successfully</param>
        /// <returns></returns>
        public string TryOpenExcel(ICallBackAgent xCallBackAgent, out bool bSuccessful, out bool bAlreadyOpen, out bool bExcelHelperWork)
        {
            // Starts Excel, opens m_SourceFilePathName and selects the sheet named m_SheetName,
            // leaving m_app, books, m_workbook, m_sheets and m_workSheet set for the rest of the
            // class. The result is empty or a log that begins with dStep, the last progress marker
            // reached, followed by the message and routine name. bAlreadyOpen reports that nothing
            // new was opened, and bExcelHelperWork that the workbook itself opened.
            var strLog = string.Empty;
            bAlreadyOpen = false;
            bSuccessful = false;
            bExcelHelperWork = false;
            //Progress marker reported with the error message.
            var dStep = -1d;
            try
            {
                // Re-entry case: when all three objects survive from an earlier call, nothing is
                // reopened, all three flags become true and the log stays empty.
                if (m_app != null && m_workbook != null && m_workSheet != null)
                {
                    bSuccessful = true;
                    bAlreadyOpen = true;
                    bExcelHelperWork = true;
                    goto theOut;
                }

                if (xCallBackAgent != null) xCallBackAgent.SendMessage(Resources.CreatingExcelApplicationObject);

                // A null type means the ProgID is not registered. The method then leaves with an
                // empty log and bSuccessful false, because the step number is only written into
                // the log when the log already holds text; callers therefore check bSuccessful as
                // well as the returned string.
                var t = Type.GetTypeFromProgID(progID);
                if (t == null)
                {
                    dStep = 0;
                    goto theOut;
                }

                dStep = 0.5;
                // Creates the Excel application object; every later member access goes through
                // reflection InvokeMember on it, so no interop types are bound at compile time.
                m_app = Activator.CreateInstance(t);
                if (m_app == null)
                {
                    dStep = 1;
                    goto theOut;
                }

                dStep = 1.5;
                if (xCallBackAgent != null) xCallBackAgent.SendMessage(Resources.ExcelApplicationObjectCreated);

                // Path and sheet name are checked only after Excel has been created, so a blank
                // path still leaves m_app set for later calls and for Dispose.
                if (string.IsNullOrEmpty(m_SourceFilePathName))
                {
                    strLog = @"Source file path name is blank.";
                    goto theOut;
                }

                if (string.IsNullOrEmpty(m_SheetName))
                {
                    strLog = @"Sheet name is blank.";
                    goto theOut;
                }

                if (xCallBackAgent != null)
                    xCallBackAgent.SendMessage(string.Format(Resources.OpeningExcelFile, m_SourceFilePathName));

                // Workbooks property of the application, needed to call Open.
                books = m_app.GetType().InvokeMember("Workbooks", BindingFlags.GetProperty, null, m_app, null);
                if (books == null)
                {
                    dStep = 2;
                    goto theOut;
                }

                dStep = 2.5;
                // Reused argument array: it holds the file path for Open here and the sheet index
                // for Item inside the loop below.
                object[] parameters = new object[1];
                parameters[0] = m_SourceFilePathName;
                // bExcelHelperWork goes true only once Workbooks.Open has returned a workbook, so
                // a caller can tell a failure to open the file from a failure before or after it.
                bExcelHelperWork = false;
                m_workbook = books.GetType()
                    .InvokeMember("Open", BindingFlags.InvokeMethod, null, books, parameters);

                if (m_workbook == null)
                {
                    dStep = 3;
                    goto theOut;
                }

                dStep = 3.5;
                bExcelHelperWork = true;
                if (xCallBackAgent != null) xCallBackAgent.SendMessage(Resources.ExcelFileOpened);

                // Worksheets collection of the opened workbook, walked by index below.
                m_sheets = m_workbook.GetType()
                    .InvokeMember("Worksheets", BindingFlags.GetProperty, null, m_workbook, null);
                if (m_sheets == null)
                {
                    dStep = 4;
                    goto theOut;
                }

                dStep = 4.5;
                // Count comes back boxed; anything other than an int skips the sheet loop, leaving
                // m_workSheet null and the method failing at step 7.
                object count = m_sheets.GetType()
                    .InvokeMember("Count", BindingFlags.GetProperty, null, m_sheets, null);
                if (count != null)
                {
                    int ic = count is int iCount ? iCount : default;
                    if (count is int)
                        for (var i = 0; i < ic; i++)
                        {
                            //below code only works for 1 based indexes.
                            parameters[0] = i + 1;
                            // Worksheets.Item is indexed from 1, hence i + 1 in the argument set
                            // just above.
                            m_workSheet = m_sheets.GetType()
                                .InvokeMember("Item", BindingFlags.GetProperty, null, m_sheets, parameters);
                            if (m_workSheet == null)
                            {
                                dStep = 5;
                                goto theOut;
                            }

                            dStep = 5.5;
                            object m_sheets_name = m_workSheet.GetType().InvokeMember("Name", BindingFlags.GetProperty,
                                null, m_workSheet, null);
                            if (m_sheets_name != null)
                            {
                                // A non-string Name is treated as no match; the comparison is
                                // ordinal and case-sensitive.
                                var m_sheets_name_str = m_sheets_name as string;
                                if (m_sheets_name_str != null &&
                                    string.Equals(m_SheetName, m_sheets_name_str))
                                {
                                    // Records which sheet matched: the third sheet (i = 2) gives
                                    // 6.3, so a later log shows where the search stopped.
                                    dStep = 6 + (i + 1) * 0.1;
                                    break;
                                }
                            }

                            // Marks that the sheet at this index was examined without a match
                            // before the loop moves on.
                            dStep = 6;
                        }
                }

                // m_workSheet stays null only when no sheet was read at all, for example when the
                // workbook reported no sheets.
                if (m_workSheet == null)
                {
                    dStep = 7;
                    strLog = "m_workSheet object is null.";
                    goto theOut;
                }

                dStep = 7.5;
                bSuccessful = true;
            }
            catch (Exception ex)
            {
                // Any COM or reflection exception lands here; the exception text and stack become
                // the log, so it is non-empty and gets the step prefix below.
                bSuccessful = false;
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            theOut:
            if (strLog.Length > 0)
                strLog = dStep + "\r\n" + strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();
            return strLog;
        }

        /// <summary>
        /// Get an range for what begining and ending cell are.
        /// </summary>
        /// <param name="xCallBackAgent"></param>
        /// <returns></returns>
        private ExcelRange GetExcelRange(ICallBackAgent xCallBackAgent)
        {
            // Finds where the tag and dataset heading blocks sit. It reads every cell from A1 to
            // the last used cell, then tries each non-empty cell as the start of the 11 tag
            // headings laid out left to right (normal) and top to bottom (transposed). A match
            // counts only when the 7 dataset headings follow in the expected place, after which
            // GetActiveRange sets the last row and column. When no block matches, the range from
            // GetCurrentRange comes back with only Row and Col set, which callers detect through
            // zero dataset coordinates.
            var strLog = "";
            ExcelRange xExcelRange = null;
            try
            {
                if (xCallBackAgent != null) xCallBackAgent.SendMessage(Resources.GettingCurrentRange);

                xExcelRange = GetCurrentRange();
                // Null here means the last used cell could not be found; callers report it as an
                // unrecognized heading.
                if (xExcelRange == null) return xExcelRange;

                object[,] arrDatas = new object[0, 0];
                // Anchoring the read at A1 rather than at the first used cell keeps array indexes
                // equal to sheet coordinates: arrDatas[5, 2] is cell B5. All offsets below rely on
                // that.
                object rangeStart = m_workSheet.GetType()
                    .InvokeMember("Cells", BindingFlags.GetProperty, null, m_workSheet, new object[] { 1, 1 });
                object rangeEnd = m_workSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null,
                    m_workSheet, new object[] { xExcelRange.Row, xExcelRange.Col });

                if (xCallBackAgent != null) xCallBackAgent.SendMessage(Resources.GettingRangeData);

                strLog = GetRangeData(rangeStart, rangeEnd, out arrDatas);
                if (strLog != "") goto theOut;

                // Heading lists are built once and shared with the other methods, which derive
                // offsets from their counts of 11 and 7.
                if (_lstTagHeaders == null) _lstTagHeaders = GetColumnHeadersForTag();
                if (_lstDatasetHeaders == null) _lstDatasetHeaders = GetRowHeadersForDataset();
                if (xCallBackAgent != null) xCallBackAgent.SendMessage(Resources.CheckingExcelFileFormat);
                // Row by row, left to right, so the first complete heading block in reading order
                // wins.
                for (var i = 1; i <= arrDatas.GetLength(0); i++)
                {
                    for (var j = 1; j <= arrDatas.GetLength(1); j++)
                    {
                        if (arrDatas[i, j] == null) continue;

                        // Bounds test: j + 10 must not pass the last column, so all 11 headings
                        // fit in this row before cells are indexed.
                        if (_lstTagHeaders.Count > 0 && _lstDatasetHeaders.Count > 0 &&
                            arrDatas.GetLength(1) >= j + _lstTagHeaders.Count - 1)
                        {
                            // flag survives only if each of the 11 cells equals its heading text
                            // exactly apart from letter case.
                            var flag = true;
                            for (var k = 0; k < _lstTagHeaders.Count; k++)
                            {
                                //Search tag headers form the left to right
                                if (arrDatas[i, j + k] == null ||
                                    !string.Equals(arrDatas[i, j + k].ToString(), _lstTagHeaders[k],
                                        StringComparison.InvariantCultureIgnoreCase))
                                {
                                    flag = false;
                                    break;
                                }
                            }

                            if (flag)
                            {
                                // Tag heading position is recorded at once, even though the
                                // dataset headings are still unchecked.
                                xExcelRange.TagRow = i;
                                xExcelRange.TagCol = j;

                                // j now points just past the tag headings, where the dataset
                                // heading column must be. Example: headings from B5 (j = 2) end in
                                // column 12, so j becomes 13 and the seven dataset headings must
                                // fill M5:M11. Because j is the loop variable, a failed check
                                // continues the scan from this column.
                                j += _lstTagHeaders.Count;

                                // ExcelType is set as soon as the tag headings match, before the
                                // dataset headings are confirmed.
                                ExcelType = HistDataExcelTypeEnum.Normal; //Plant data table in a normal excel format 

                                // i + 6 must stay inside the array for the seven dataset headings
                                // down column j.
                                if (arrDatas.GetLength(0) >= i + _lstDatasetHeaders.Count)
                                {
                                    for (var k = 0; k < _lstDatasetHeaders.Count; k++)
                                    {
                                        //Search dataset headders below all tag headers
                                        if (arrDatas[i + k, j] == null ||
                                            !string.Equals(arrDatas[i + k, j].ToString(), _lstDatasetHeaders[k],
                                                StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            flag = false;
                                            break;
                                        }
                                    }

                                    if (flag)
                                    {
                                        xExcelRange.DatasetRow = i;
                                        // Dataset names start one column right of the 'Data Set'
                                        // heading: with the example above, row 5, column 14 (N5).
                                        xExcelRange.DatasetCol = j + 1;

                                        if (ExcelType != HistDataExcelTypeEnum.Normal)
                                            ExcelType = HistDataExcelTypeEnum.Wrong;

                                        // A gap in the tag or dataset list makes GetActiveRange
                                        // return text, and the whole range is discarded as null.
                                        strLog = GetActiveRange(arrDatas, xExcelRange);
                                        if (strLog.Length > 0)
                                        {
                                            xExcelRange = null;
                                            if (xCallBackAgent != null)
                                                xCallBackAgent.SendMessage(Resources.ExcelFileFormatCheckedFail);
                                        }
                                        else
                                        {
                                            if (xCallBackAgent != null)
                                                xCallBackAgent.SendMessage(Resources.ExcelFileFormatChecked);
                                        }

                                        // The first complete match ends the search; later blocks
                                        // on the sheet are never considered.
                                        return xExcelRange;
                                    }
                                }
                            }
                        }

                        // Room check for the vertical case: the 11 headings down column j must fit
                        // inside the array.
                        if (_lstTagHeaders.Count > 0 && _lstDatasetHeaders.Count > 0 &&
                            arrDatas.GetLength(0) >= i + _lstTagHeaders.Count + 1)
                        {
                            // Same exact, case-insensitive comparison as the horizontal test, but
                            // walking down the column.
                            var flag = true;
                            for (var k = 0; k < _lstTagHeaders.Count; k++)
                            {
                                //Search tag headers form top to bottom
                                if (arrDatas[i + k, j] == null ||
                                    !string.Equals(arrDatas[i + k, j].ToString(), _lstTagHeaders[k],
                                        StringComparison.InvariantCultureIgnoreCase))
                                {
                                    flag = false;
                                    break;
                                }
                            }

                            if (flag)
                            {
                                xExcelRange.TagRow = i;
                                xExcelRange.TagCol = j;
                                // i now points to the row under the tag headings, where the
                                // dataset headings must run across. Example: headings down B2:B12
                                // (i = 2, j = 2) give i = 13, so 'Data Set' must be at B13 and the
                                // rest in C13:H13. Since i is the outer loop variable, a failed
                                // check continues the scan from that row.
                                i += _lstTagHeaders.Count;

                                ExcelType = HistDataExcelTypeEnum.Transpose; //Plant data table in a transposed format

                                if (arrDatas.GetLength(0) >= j + _lstDatasetHeaders.Count)
                                {
                                    for (var k = 0; k < _lstDatasetHeaders.Count; k++)
                                    {
                                        //Search dataset headders after all tag headers
                                        if (arrDatas[i, j + k] == null ||
                                            !string.Equals(arrDatas[i, j + k].ToString(), _lstDatasetHeaders[k],
                                                StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            flag = false;
                                            break;
                                        }
                                    }

                                    if (flag)
                                    {
                                        // The first dataset row lies below the heading row, row 14
                                        // in the example, with DatasetCol on the 'Data Set' column
                                        // B.
                                        xExcelRange.DatasetRow = i + 1;
                                        xExcelRange.DatasetCol = j;

                                        if (ExcelType != HistDataExcelTypeEnum.Transpose)
                                            ExcelType = HistDataExcelTypeEnum.Wrong;

                                        strLog = GetActiveRange(arrDatas, xExcelRange);
                                        if (strLog.Length > 0)
                                        {
                                            xExcelRange = null;
                                            if (xCallBackAgent != null)
                                                xCallBackAgent.SendMessage(Resources.ExcelFileFormatCheckedFail);
                                        }
                                        else
                                        {
                                            if (xCallBackAgent != null)
                                                xCallBackAgent.SendMessage(Resources.ExcelFileFormatChecked);
                                        }

                                        // As in the normal branch, the first full match returns
                                        // immediately.
                                        return xExcelRange;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception marks the layout Wrong and returns whatever range had been built so
                // far.
                strLog = ex.Message + "\r\n" + ex.StackTrace;
                ExcelType = HistDataExcelTypeEnum.Wrong;
            }

            theOut:
            if (strLog.Length > 0)
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();
            return xExcelRange;
        }

        /// <summary>
        /// Get merged headers & dateset table range
        /// </summary>
        /// <param name="arrDatas">Range to be checked</param>
        /// <param name="excelRange">Known formant data range</param>
        /// <returns></returns>
        private string GetActiveRange(object[,] arrDatas, ExcelRange excelRange)
        {
            // Completes the range for the detected layout by finding where the tag list and the
            // dataset list end, and rejects sheets with a gap inside either list. Normal layout
            // sets Row from the tag-name column and Col from the dataset-name row; the transposed
            // layout does the reverse. Returns an error text, empty on success.
            var strLog = "";

            try
            {
                if (excelRange == null) return strLog;

                if (ExcelType == HistDataExcelTypeEnum.Normal)
                {
                    // Tag names start after the heading row, the six further dataset heading rows
                    // and the Value/Quality row, at TagRow + 7 + 1: with TagRow 5 the first tag is
                    // read at row 13. If names run to the last row the loop ends without a gap,
                    // and Row keeps the last-cell row from GetCurrentRange.
                    for (var i = excelRange.TagRow + _lstDatasetHeaders.Count + 1;
                        i < arrDatas.GetLength(0);
                        i++)
                    {
                        //Check if last tag row has been catched
                        if (arrDatas[i, excelRange.TagCol] == null)
                        {
                            // Row becomes the last tag row, the one just above the first empty
                            // tag-name cell.
                            excelRange.Row = i - 1;

                            //Is there any missing rows?
                            for (var k = arrDatas.GetLength(0);
                                k >= excelRange.TagRow + _lstDatasetHeaders.Count + 1;
                                k--)
                                if (arrDatas[k, excelRange.TagCol] != null)
                                {
                                    if (k == i - 1)
                                        break;
                                    strLog = Resources.UnexpectedFormatEncounteredPleaseCheck;
                                    goto theOut;
                                }

                            break;
                        }
                    }

                    // Each dataset takes two columns, a name over the value column and a blank
                    // over the quality column, so one empty cell is normal and only two in a row
                    // end the list. Example: names at 14 and 16 with 17 and 18 empty give Col 17,
                    // the last quality column. The bound i < width keeps i + 1 inside the array.
                    for (var i = excelRange.DatasetCol; i < arrDatas.GetLength(1); i++)
                    {
                        //Check if last dataset heading has been catched
                        if (arrDatas[excelRange.DatasetRow, i] == null &&
                            arrDatas[excelRange.DatasetRow, i + 1] == null)
                        {
                            excelRange.Col = i;

                            //Is there any missing columns?
                            for (var k = arrDatas.GetLength(1); k >= excelRange.DatasetCol; k--)
                                if (arrDatas[excelRange.DatasetRow, k] != null)
                                {
                                    if (k == i || i == k + 1)
                                        break;
                                    strLog = Resources.UnexpectedFormatEncounteredPleaseCheck;
                                    goto theOut;
                                }

                            break;
                        }
                    }
                }
                else if (ExcelType == HistDataExcelTypeEnum.Transpose)
                {
                    // In the transposed layout tag names start after the seven dataset heading
                    // columns, at TagCol + 7: with TagCol 2 the first name is in column 9.
                    for (var i = excelRange.TagCol + _lstDatasetHeaders.Count;
                        i < arrDatas.GetLength(1);
                        i++)
                    {
                        //Check if last tag col has been catched
                        if (arrDatas[excelRange.TagRow, i] == null &&
                            arrDatas[excelRange.TagRow, i + 1] == null)
                        {
                            excelRange.Col = i;

                            //Is there any missing cols?
                            for (var k = arrDatas.GetLength(1);
                                k >= excelRange.TagCol + _lstDatasetHeaders.Count;
                                k--)
                                if (arrDatas[excelRange.TagRow, k] != null)
                                {
                                    if (k == i || i == k + 1)
                                        break;
                                    strLog = Resources.UnexpectedFormatEncounteredPleaseCheck;
                                    goto theOut;
                                }

                            break;
                        }
                    }

                    // Dataset names run down DatasetCol from DatasetRow; the first empty cell ends
                    // the list and Row is set to that empty row itself.
                    for (var i = excelRange.DatasetRow; i < arrDatas.GetLength(0); i++)
                    {
                        //Check if last dataset heading has been catched
                        if (arrDatas[i, excelRange.DatasetCol] == null)
                        {
                            excelRange.Row = i;

                            //Is there any missing rows?
                            for (var k = arrDatas.GetLength(0); k >= excelRange.DatasetRow; k--)
                                if (arrDatas[k, excelRange.DatasetCol] != null)
                                {
                                    // The lowest non-empty dataset cell must be at i − 1 or i,
                                    // otherwise a blank row splits the list.
                                    if (k == i - 1 || k == i)
                                        break;
                                    strLog = Resources.UnexpectedFormatEncounteredPleaseCheck;
                                    goto theOut;
                                }

                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            theOut:
            if (strLog.Length > 0)
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();
            return strLog;
        }

        /// <summary>
        /// Fixed tag headings in sheet order. getTagsDicValue reads the fields of each tag line by
        /// this position (0 name, 3 tag type, 8 data type, 10 override string), and the count, 11,
        /// sets the width of the tag block throughout the class.
        /// </summary>
        private List<string> GetColumnHeadersForTag()
        {
            var strLog = "";
            var lstHeaders = new List<string>();
            try
            {
                // Matching against the sheet ignores case but is otherwise exact, spaces and
                // parentheses included.
                lstHeaders.Add("Tag Name");
                lstHeaders.Add("Description");
                lstHeaders.Add("Unit of Measure");
                lstHeaders.Add("Tag Type");
                lstHeaders.Add("Source Device");
                lstHeaders.Add("Lower Bound (Optional)");
                lstHeaders.Add("Upper Bound (Optional)");
                lstHeaders.Add("Override Tag");
                lstHeaders.Add("Data Type");
                lstHeaders.Add("Override Value(decimal)");
                lstHeaders.Add("Override Value(string)");
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (strLog.Length > 0)
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();
            return lstHeaders;
        }

        /// <summary>
        /// Fixed dataset headings in order; getExcelDatasetHeading reads name, start, end, average
        /// period and three notes by this position, and the count, 7, sets the dataset heading
        /// offsets used by the readers and writers.
        /// </summary>
        private List<string> GetRowHeadersForDataset()
        {
            var strLog = "";
            var lstHeaders = new List<string>();
            try
            {
                lstHeaders.Add("Data Set");
                lstHeaders.Add("Start Date & Time");
                lstHeaders.Add("End Date & Time");
                lstHeaders.Add("Average Period (hr)");
                lstHeaders.Add("Notes 1");
                lstHeaders.Add("Notes 2");
                lstHeaders.Add("Notes 3");
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (strLog.Length > 0)
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();
            return lstHeaders;
        }

        /// <summary>
        /// Get the last cell exclude blank cell
        /// </summary>
        /// <returns></returns>
        private ExcelRange GetCurrentRange()
        {
            // Finds the bottom-right used cell. SpecialCells with xlCellTypeLastCell returns it as
            // a range; the sheet and that cell are activated so the row and column can be read
            // back from the application's ActiveCell. Row and Column arrive boxed, and anything
            // but two ints leaves the result null, as does any exception.
            var strLog = "";
            object mCells = null;
            object currentCell = null;
            object[] parameters = new object[1];

            ExcelRange xExcelRange = null;
            try
            {
                mCells = m_workSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null, m_workSheet, null);

                parameters = new object[2];
                parameters[0] = XlCellType.xlCellTypeLastCell;
                // Missing.Value fills the optional second argument of SpecialCells, so no
                // value-type filter is applied.
                parameters[1] = Missing.Value;
                currentCell = mCells.GetType().InvokeMember("SpecialCells", BindingFlags.InvokeMethod, null, mCells,
                    parameters);

                // Excel activates a cell only on the active sheet, so the sheet is activated
                // first.
                m_workSheet.GetType().InvokeMember("Activate", BindingFlags.InvokeMethod, null, m_workSheet, null);
                currentCell.GetType().InvokeMember("Activate", BindingFlags.InvokeMethod, null, currentCell, null);

                // The row and column come from ActiveCell, which is why the two Activate calls
                // above must run first.
                var currCell =
                    m_app.GetType().InvokeMember("ActiveCell", BindingFlags.GetProperty, null, m_app, null);
                var nRow = currCell.GetType().InvokeMember("Row", BindingFlags.GetProperty, null, currCell, null);
                var nCol = currCell.GetType().InvokeMember("Column", BindingFlags.GetProperty, null, currCell, null);
                if (nRow != null && nCol != null)
                {
                    if (nRow is int ir && nCol is int ic)
                        xExcelRange = new ExcelRange { Row = ir, Col = ic };
                }
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (strLog.Length > 0)
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();
            return xExcelRange;
        }

        /// <summary>
        /// Turns a 1-based column number into letters using 1-based digits in base 26. Example: 28
        /// gives remainder 2 → 'B' with 1 left → 'AB'.
        /// </summary>
        private string GetColumnName(int num)
        {
            string strLog = string.Empty;
            var loop = 0;
            var temp = num;
            var chrString = "";
            string[] strArray =
            {
                "A", "B", "C", "D", "E", "F", "G", "H", "I", "J",
                "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T",
                "U", "V", "W", "X", "Y", "Z"
            };
            try
            {
                // Only numbers above 26 need the loop; 1 to 26 map straight to one letter at the
                // end.
                if (temp > 26)
                    do
                    {
                        loop = temp % 26;
                        temp /= 26;
                        // A remainder of 0 stands for Z, so one is borrowed from the higher digit:
                        // 52 gives loop 26 and temp 1, producing 'AZ'.
                        if (loop == 0) { loop = 26; temp--; }
                        chrString = strArray[loop - 1] + chrString;
                    } while (temp > 26);

                // A number of 0 or less makes this index negative; the exception is caught and an
                // empty string is returned.
                chrString = strArray[temp - 1] + chrString;
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (strLog.Length > 0)
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();

            return chrString;
        }

        /// <summary>
        /// Inverse of GetColumnName: letters are read from the right, each worth its 1-based
        /// alphabet position times a power of 26. 'AB' gives 2 + 1·26 = 28.
        /// </summary>
        private int GetColumnNum(string Name)
        {
            string strLog = string.Empty;
            var n = 0;
            string[] strArray =
            {
                "A", "B", "C", "D", "E", "F", "G", "H", "I", "J",
                "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T",
                "U", "V", "W", "X", "Y", "Z"
            };
            try
            {
                // A character outside A–Z, a lowercase letter included, has IndexOf −1 and so adds
                // 0 for its position; a null name throws and the method returns 0.
                for (var j = 1; j <= Name.Length; j++)
                    n += (strArray.ToList().IndexOf(Name.Substring(Name.Length - j, 1)) + 1) * (int) Math.Pow(26, j - 1);
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (strLog.Length > 0)
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();

            return n;
        }

        #region open this excel if is null

        /// <summary>
        /// Reads a sheet laid out by user-given cell addresses instead of the fixed headings. The
        /// four addresses are parsed, the used area from A1 is read once, and tag names, optional
        /// descriptions and units and the timestamps are sliced out as rows or columns by
        /// orientation. Each timestamp becomes a dataset heading with equal start and end, and each
        /// tag gets one value per timestamp, all with quality G.
        /// </summary>
        public string ReadExcelCustomFormat(
            ICallBackAgent xCallBackAgent,
            out bool bIsExcelInvalid,
            string sFirstTagNameLocation,
            string sFirstTagDescriptionLocation,
            string sFirstUOMLocation,
            string sFirstDatasetLocation,
            TemplateTypeEnum orientation,
            out Dictionary<int, TagForPlantDataImport> dicTagsClass,
            out ExcelDatasets xExcelDatasets)
        {
            var strLog = "";
            bIsExcelInvalid = false;
            dicTagsClass = null;
            xExcelDatasets = null;

            try
            {
                int tagNameRow;
                int tagNameColumn;
                // ParseCellIndex returns row and column 0 for an empty address; the zero tests
                // below use that to treat description and unit as absent.
                strLog = ParseCellIndex(sFirstTagNameLocation, out tagNameRow, out tagNameColumn);
                if (strLog != "")
                    goto theOut;

                int tagDescRow;
                int tagDescColumn;
                strLog = ParseCellIndex(sFirstTagDescriptionLocation, out tagDescRow, out tagDescColumn);
                if (strLog != "")
                    goto theOut;
                int uomRow;
                int uomColumn;
                strLog = ParseCellIndex(sFirstUOMLocation, out uomRow, out uomColumn);
                if (strLog != "")
                    goto theOut;
                int datasetRow;
                int datasetColumn;
                strLog = ParseCellIndex(sFirstDatasetLocation, out datasetRow, out datasetColumn);
                if (strLog != "")
                    goto theOut;
                // With TimeAsRow the tags run across one row, so description and unit must sit in
                // the tag name's column on other rows; otherwise the tags run down a column and
                // the description and unit must share its row.
                if (orientation == TemplateTypeEnum.TimeAsRow)
                {
                    if (tagDescColumn != tagNameColumn && tagDescColumn != 0)
                    {
                        strLog = "First tag description must be in the same column as the first tag name.";
                        goto theOut;
                    }

                    if (uomColumn != tagNameColumn && uomColumn != 0)
                    {
                        strLog = "First UOM must be in the same column as the first tag name.";
                        goto theOut;
                    }
                }
                else
                {
                    if (tagDescRow != tagNameRow && tagDescRow != 0)
                    {
                        strLog = "First tag description must be in the same row as the first tag name.";
                        goto theOut;
                    }

                    if (uomRow != tagNameRow && uomRow != 0)
                    {
                        strLog = "First UOM must be in the same column as the first tag name.";
                        goto theOut;
                    }
                }

                int iTagRow, iTagCol;

                // Top-left corner of the value matrix. For TimeAsRow it takes the first
                // timestamp's row and the first tag's column: names from B2 and times from A3 give
                // row 3, column 2 (B3).
                if (orientation == TemplateTypeEnum.TimeAsRow)
                {
                    iTagRow = datasetRow;
                    iTagCol = tagNameColumn;
                }
                else
                {
                    iTagRow = tagNameRow;
                    iTagCol = datasetColumn;
                }

                // The file is opened only when no Excel object exists yet; an earlier open is
                // reused as is.
                if (m_app == null)
                {
                    strLog = TryOpenExcel(xCallBackAgent, out bool bSuccess, out bool bAlreadyOpen, out bool bExcelHelperWork);

                    if (strLog != "")
                    {
                        strLog = strLog + "\r\n" + Resources.OpenFileFailed;
                        bIsExcelInvalid = true;
                        goto theOut;
                    }

                    if (!bSuccess)
                    {
                        strLog = Resources.OpenFileFailed;
                        bIsExcelInvalid = true;
                        goto theOut;
                    }
                }

                // The last used cell bounds the array read below, so lists end at the edge of the
                // used area.
                var xExcelRange = GetCurrentRange();
                if (xExcelRange == null)
                {
                    strLog = "Range is null, cannot determine what final cell is.";
                    goto theOut;
                }

                // The same A1-anchored read as GetExcelRange, so parsed addresses index the array
                // directly.
                object rangeStart = m_workSheet.GetType()
                    .InvokeMember("Cells", BindingFlags.GetProperty, null, m_workSheet, new object[] { 1, 1 });
                object rangeEnd = m_workSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null,
                    m_workSheet, new object[] { xExcelRange.Row, xExcelRange.Col });

                var arrDatas = new object[0, 0];
                strLog = GetRangeData(rangeStart, rangeEnd, out arrDatas);
                if (strLog != "") goto theOut;

                List<object> lstTags;
                List<object> lstDesc = null;
                List<object> lstUOM = null;
                // GetRow and GetColumn return the cells from the given start to the array edge, so
                // element 0 is always the addressed cell.
                if (orientation == TemplateTypeEnum.TimeAsRow)
                {
                    strLog = GetRow(arrDatas, tagNameRow, tagNameColumn, out lstTags);
                    if (strLog != "")
                        goto theOut;
                    if (tagDescColumn != 0 && tagDescRow != 0)
                    {
                        strLog = GetRow(arrDatas, tagDescRow, tagDescColumn, out lstDesc);
                        if (strLog != "") goto theOut;
                    }

                    // Without a unit address the unit list stays null and every unit becomes an
                    // empty string.
                    if (uomRow == 0 || uomColumn == 0) goto go_ahead;
                    strLog = GetRow(arrDatas, uomRow, uomColumn, out lstUOM);
                    if (strLog != "") goto theOut;
                }
                else
                {
                    strLog = GetColumn(arrDatas, tagNameColumn, tagNameRow, out lstTags);
                    if (strLog != "")
                        goto theOut;
                    if (tagDescColumn != 0 && tagDescRow != 0)
                    {
                        strLog = GetColumn(arrDatas, tagDescColumn, tagDescRow, out lstDesc);
                        if (strLog != "") goto theOut;
                    }

                    if (uomRow != 0 && uomColumn != 0)
                    {
                        strLog = GetColumn(arrDatas, uomColumn, uomRow, out lstUOM);
                        if (strLog != "") goto theOut;
                    }
                }

                go_ahead:

                var tagCount = lstTags.Count;
                dicTagsClass = new Dictionary<int, TagForPlantDataImport>();
                for (var i = 0; i < lstTags.Count; i++)
                {
                    //Tag name is blank
                    if (lstTags[i] == null)
                    {
                        tagCount = i;
                        break;
                    }

                    string sTagDescription;
                    // Description and unit are taken at the same offset i as the tag name; an
                    // empty cell gives an empty string.
                    if (lstDesc != null && lstDesc[i] != null)
                        sTagDescription = lstDesc[i].ToString();
                    else
                        sTagDescription = "";
                    string sTagUOM;
                    if (lstUOM != null && lstUOM[i] != null)
                        sTagUOM = lstUOM[i].ToString();
                    else
                        sTagUOM = "";
                    // Records are keyed by their 0-based position, with tag type DCS and the data
                    // type getTagsDicValue gives any tag not marked String.
                    var aTag = new TagForPlantDataImport();
                    aTag.TagName = lstTags[i].ToString();
                    aTag.TagType = "DCS";
                    aTag.ValueDataType = 2;
                    aTag.Description = sTagDescription;
                    aTag.DcsImsUnits = sTagUOM;
                    dicTagsClass.Add(i, aTag);
                }

                var tagIndex = 0;
                List<object> lstTime;
                if (orientation == TemplateTypeEnum.TimeAsRow)
                {
                    // Timestamps are read down the dataset column for TimeAsRow and across the
                    // dataset row otherwise, starting at the addressed cell.
                    strLog = GetColumn(arrDatas, datasetColumn, datasetRow, out lstTime);
                    if (strLog != "")
                        goto theOut;
                }
                else
                {
                    strLog = GetRow(arrDatas, datasetRow, datasetColumn, out lstTime);
                    if (strLog != "")
                        goto theOut;
                }

                // tagIndex starts as the full list length and is cut at the first empty timestamp,
                // so it ends as the number of datasets.
                tagIndex = lstTime.Count;
                var lstExcelDatasetHeading = new List<ExcelDatasetHeading>();

                for (var i = 0; i < lstTime.Count; i++)
                {
                    if (lstTime[i] == null)
                    {
                        tagIndex = i;
                        break;
                    }
                    ExcelDatasetHeading datasetHeading = new ExcelDatasetHeading();
                    // Unboxing requires each timestamp cell to hold a date as Excel returns it; a
                    // number or text makes the cast throw, and the method ends through the catch
                    // with the exception text.
                    var time = (DateTime)lstTime[i];
                    // The dataset name is the timestamp formatted with the current culture.
                    datasetHeading.DatasetName = time.ToString();
                    datasetHeading.StartDateTime = time;
                    datasetHeading.EndDateTime = time;
                    datasetHeading.AveragePeriod = 0;
                    lstExcelDatasetHeading.Add(datasetHeading);
                }

                var lstExcelDataRows = new List<ExcelDataRow>();
                // Only tags before the first blank name get data rows, so this loop uses tagCount,
                // not the list length.
                for (var i = 0; i < tagCount; i++)
                {
                    string sTagDescription;
                    if (lstDesc != null && lstDesc[i] != null)
                        sTagDescription = lstDesc[i].ToString();
                    else
                        sTagDescription = "";
                    string sTagUOM;
                    if (lstUOM != null && lstUOM[i] != null)
                        sTagUOM = lstUOM[i].ToString();
                    else
                        sTagUOM = "";

                    var e = new ExcelDataRow();
                    e.TagName = lstTags[i].ToString();
                    e.DataType = 2;
                    e.TagType = "DCS";
                    e.Description = sTagDescription;
                    e.UOM = sTagUOM;

                    List<object> lstData;
                    if (orientation == TemplateTypeEnum.TimeAsRow)
                    {
                        // Values for tag i lie i columns right of the first tag, from the first
                        // timestamp row down: in the B2/A3 example tag 2 reads column D from row
                        // 3.
                        strLog = GetColumn(arrDatas, iTagCol + i, iTagRow, out lstData);
                        if (strLog != "")
                            goto theOut;
                    }
                    else
                    {
                        strLog = GetRow(arrDatas, iTagRow + i, iTagCol, out lstData);
                        if (strLog != "")
                            goto theOut;
                    }

                    var lstTagValueQuality = new List<TagValueQuality>();
                    // Only the first tagIndex values are taken, pairing value j with timestamp j;
                    // empty cells give an empty value, still with quality G.
                    for (var j = 0; j < tagIndex; j++)
                    {
                        string value;
                        if (lstData[j] != null)
                            value = lstData[j].ToString();
                        else
                            value = "";

                        var tvq = new TagValueQuality();
                        tvq.ValueString = value;
                        tvq.Quality = "G";

                        lstTagValueQuality.Add(tvq);
                    }

                    e.m_lstTagValueQuality = lstTagValueQuality;
                    lstExcelDataRows.Add(e);
                }

                // The result has one ExcelDataRow per tag and one heading per timestamp, in sheet
                // order.
                xExcelDatasets = new ExcelDatasets();
                xExcelDatasets.m_lstExcelDataRow = lstExcelDataRows;
                xExcelDatasets.m_lstExcelDatasetHeading = lstExcelDatasetHeading;
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            theOut:
            if (strLog.Length > 0 && !bIsExcelInvalid)
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();

            return strLog;
        }

        /// <summary>
        /// Splits an A1-style address at its first digit. 'B12' gives column 2, row 12; 'AA3' gives
        /// column 26·1 + 1 = 27 and row 3. A null or empty address returns no error with row and
        /// column 0; an address with no digit leaves both parts empty and fails on the row parse.
        /// </summary>
        private string ParseCellIndex(
            string sCellIndex,
            out int iRow,
            out int iCol)
        {
            var sLog = "";
            var sCol = "";
            var sRow = "";
            iRow = 0;
            iCol = 0;

            try
            {
                if (string.IsNullOrEmpty(sCellIndex))
                    goto theOut;

                for (var i = 0; i < sCellIndex.Length; i++)
                {
                    if (char.IsDigit(sCellIndex[i]))
                    {
                        sCol = sCellIndex.Substring(0, i);
                        sRow = sCellIndex.Substring(i, sCellIndex.Length - i);
                        break;
                    }
                }

                // Everything before the first digit must be letters, so '$B$12' is rejected at the
                // '$'.
                foreach (var l in sCol)
                {
                    if (!char.IsLetter(l))
                    {
                        sLog = "Could not parse (" + sCol + ") as a column";
                        goto theOut;
                    }
                }

                // Upper-casing first lets 'b12' work with the 'A' arithmetic below.
                sCol = sCol.ToUpper();
                for (var i = sCol.Length - 1; i >= 0; i--)
                {
                    // The rightmost letter is worth 1 to 26, the next one that times 26, and so
                    // on.
                    iCol += (int)Math.Pow(26, sCol.Length - i - 1) * (sCol[i] - 'A' + 1);
                }

                if (!int.TryParse(sRow, out iRow))
                {
                    sLog = "Could not parse (" + sRow + ") as a row.";
                    goto theOut;
                }
            }
            catch (Exception ex)
            {
                sLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            theOut:
            if (sLog.Length > 0)
                sLog = sLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       MethodBase.GetCurrentMethod();

            return sLog;
        }

        /// <summary>
        /// Copies row iRowNum of the 1-based array and drops the cells left of iStartingColumn, so
        /// element 0 is the start cell. A 10-column array with start 3 gives 8 elements, columns 3
        /// to 10. A start of 0 gives RemoveRange a count of −1 and a row outside the array fails on
        /// access; both come back as error text.
        /// </summary>
        private string GetRow(
            object[,] arrDatas,
            int iRowNum,
            int iStartingColumn,
            out List<object> lstOutputRow)
        {
            string sLog = "";
            lstOutputRow = new List<object>();
            try
            {
                // Excel range arrays are indexed from 1, so the index range starts at 1 and runs
                // for the full width.
                const bool isZeroIndexed = false;
                lstOutputRow =
                    Enumerable.Range(isZeroIndexed ? 0 : 1, arrDatas.GetLength(1))
                        .Select(i => arrDatas[iRowNum, i])
                        .ToList();
                lstOutputRow.RemoveRange(0, iStartingColumn - 1);
            }
            catch (Exception ex)
            {
                sLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sLog.Length > 0)
                sLog = sLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       MethodBase.GetCurrentMethod();

            return sLog;
        }

        /// <summary>
        /// Column counterpart of GetRow: copies column iColNum from row 1 down and drops rows above
        /// iStartingRow, so element 0 is the start cell. A start row of 0 or a column outside the
        /// array comes back as error text.
        /// </summary>
        private string GetColumn(
            object[,] arrDatas,
            int iColNum,
            int iStartingRow,
            out List<object> lstOutputCol)
        {
            string sLog = "";
            lstOutputCol = new List<object>();
            try
            {
                // Indexed from 1 for the same reason as in GetRow.
                const bool isZeroIndexed = false;
                lstOutputCol =
                    Enumerable.Range(isZeroIndexed ? 0 : 1, arrDatas.GetLength(0))
                        .Select(i => arrDatas[i, iColNum]).ToList();
                lstOutputCol.RemoveRange(0, iStartingRow - 1);
            }
            catch (Exception ex)
            {
                sLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sLog.Length > 0)
                sLog = sLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       MethodBase.GetCurrentMethod();

            return sLog;
        }
        #endregion

        /// <summary>
        /// Returns tag attribute records keyed from 0 in sheet order; errors come back in sErr,
        /// with bIsExcelInvalid set when the file or its layout is rejected. The steps are: open if
        /// m_app is null, locate the headings if m_ExcelRange is null, read only the 11-wide tag
        /// block, turn it into ';'-joined lines, and parse those lines.
        /// </summary>
        public Dictionary<int, TagForPlantDataImport> ReadExcelTags(ICallBackAgent xCallBackAgent,
            out bool bIsExcelInvalid, out string sErr)
        {
            bIsExcelInvalid = false;
            sErr = "";

            bool
                bSuccess = false,
                bAlreadyOpen = false;
            var dicTagsClass = new Dictionary<int, TagForPlantDataImport>();
            try
            {
                if (m_app == null)
                {
                    sErr = TryOpenExcel(xCallBackAgent, out bSuccess, out bAlreadyOpen, out bool bExcelHelperWork);

                    if (sErr != "")
                    {
                        sErr = sErr + "\r\n" + Resources.OpenFileFailed;
                        bIsExcelInvalid = true;
                        goto theOut;
                    }

                    if (!bSuccess)
                    {
                        sErr = Resources.OpenFileFailed;
                        bIsExcelInvalid = true;
                        goto theOut;
                    }
                }

                // The located range is cached, so later calls on the same helper do not scan the
                // sheet again.
                if (m_ExcelRange == null)
                    m_ExcelRange = GetExcelRange(xCallBackAgent);
                if (m_ExcelRange == null)
                {
                    sErr = Resources.UnrecognizedHeadingPleaseCheck;
                    bIsExcelInvalid = true;
                    goto theOut;
                }

                // Row and Col both zero is treated as an empty plant-data sheet.
                if (m_ExcelRange.Row == 0 && m_ExcelRange.Col == 0)
                {
                    sErr = Resources.NoRecordForPlantDataSheet;
                    bIsExcelInvalid = true;
                    goto theOut;
                }

                // Dataset coordinates stay zero when GetExcelRange found no complete heading
                // block.
                if (m_ExcelRange.DatasetCol == 0 && m_ExcelRange.DatasetRow == 0)
                {
                    sErr = Resources.NoRecordForDatasets;
                    bIsExcelInvalid = true;
                    goto theOut;
                }

                if (xCallBackAgent != null && xCallBackAgent != null)
                    switch (ExcelType)
                    {
                        case HistDataExcelTypeEnum.Transpose:
                            xCallBackAgent.SendMessage(string.Format(Resources.ExcelFileFormat, Resources.Transpose));
                            break;
                        case HistDataExcelTypeEnum.Normal:
                            xCallBackAgent.SendMessage(string.Format(Resources.ExcelFileFormat, Resources.Normal));
                            break;
                        case HistDataExcelTypeEnum.Wrong:
                            xCallBackAgent.SendMessage(string.Format(Resources.ExcelFileFormat, Resources.Wrong));
                            break;
                        default:
                            xCallBackAgent.SendMessage(string.Format(Resources.ExcelFileFormat, ExcelType));
                            break;
                    }

                // For any other layout nothing is read and an empty dictionary comes back with no
                // error text; ReadExcelDatasetsValues reports that as no records.
                if (ExcelType == HistDataExcelTypeEnum.Normal || ExcelType == HistDataExcelTypeEnum.Transpose)
                {
                    var arrDatas = new object[0, 0];
                    object rangeStart;
                    object rangeEnd;

                    //Read Tags data
                    if (ExcelType == HistDataExcelTypeEnum.Normal)
                    {
                        if (_lstTagHeaders == null || _lstTagHeaders.Count == 0)
                        {
                            sErr = Resources.UnrecognizedHeadingPleaseCheck;
                            goto theOut;
                        }

                        // Normal block: from the 'Tag Name' cell down to the last tag row and
                        // across the 11 heading columns, e.g. TagRow 5, TagCol 2, Row 20 gives
                        // B5:L20. The heading row becomes the first line, and rows with an empty
                        // tag-name cell are dropped by arrayToString.
                        rangeStart = m_workSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null,
                            m_workSheet, new object[] { m_ExcelRange.TagRow, m_ExcelRange.TagCol });
                        rangeEnd = m_workSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null,
                            m_workSheet, new object[] { m_ExcelRange.Row, m_ExcelRange.TagCol + _lstTagHeaders.Count - 1 });
                    }
                    else
                    {
                        if (_lstTagHeaders == null || _lstTagHeaders.Count == 0)
                        {
                            sErr = Resources.UnrecognizedHeadingPleaseCheck;
                            goto theOut;
                        }

                        // Transposed block: the 11 heading rows from the 'Tag Name' cell across to
                        // the last tag column Col.
                        rangeStart = m_workSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null,
                            m_workSheet, new object[] { m_ExcelRange.TagRow, m_ExcelRange.TagCol });
                        rangeEnd = m_workSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null,
                            m_workSheet, new object[] { m_ExcelRange.TagRow + _lstTagHeaders.Count - 1, m_ExcelRange.Col });
                    }

                    sErr = GetRangeData(rangeStart, rangeEnd, out arrDatas);
                    if (sErr != "")
                        goto theOut;
                    var sb = new StringBuilder();
                    if (arrDatas != null)
                    {
                        var list = new List<string>();
                        // Produces one ';'-joined line per tag, heading line first, with fields in
                        // heading order.
                        sErr = arrayToString(arrDatas, out sb, out list);
                        if (sErr != "")
                        {
                            bIsExcelInvalid = true;
                            goto theOut;
                        }

                        // The raw text is kept for ExcelTagsData and FormatedExcelTagsData.
                        m_ExcelTagsData = sb.ToString();
                        // Parsing errors mark the file invalid; the records parsed before the
                        // error are still returned.
                        sErr = getTagsDicValue(xCallBackAgent, list, out dicTagsClass);

                        if (sErr != "")
                            bIsExcelInvalid = true;
                    }
                }
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }

            theOut:
            if (sErr.Length > 0 && !bIsExcelInvalid)
                sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       MethodBase.GetCurrentMethod();

            return dicTagsClass;
        }

        /// <summary>
        /// Format data in "List" to data in "Dictionary"
        /// </summary>
        /// <param name="xCallBackAgent"></param>
        /// <param name="m_ListTags"></param>
        /// <param name="m_dicTagsClass"></param>
        /// <returns></returns>
        private string getTagsDicValue(ICallBackAgent xCallBackAgent, List<string> m_ListTags,
            out Dictionary<int, TagForPlantDataImport> m_dicTagsClass)
        {
            var strLog = "";
            m_dicTagsClass = new Dictionary<int, TagForPlantDataImport>();

            try
            {
                if (m_ListTags == null) goto theOut;
                if (m_lstTagsFormula == null)
                {
                    // Ensures the dataset names are loaded; ReadExcelDatasetsNames throws on
                    // failure, which ends this method through its catch.
                    if (_dicDatasetsNames == null)
                        ReadExcelDatasetsNames(xCallBackAgent);

                    // Normal: the formula scan covers rows DatasetRow + 7 to the last row,
                    // starting at the value column of the first dataset, one value column per
                    // dataset.
                    if (ExcelType == HistDataExcelTypeEnum.Normal)
                        m_lstTagsFormula = GetListFormulaTag(m_ExcelRange.DatasetRow + _lstDatasetHeaders.Count,
                            m_ExcelRange.Row, m_ExcelRange.DatasetCol, _dicDatasetsNames.Count);

                    // Transposed: the scan covers columns DatasetCol + 6 to Col, over one row per
                    // dataset starting at DatasetRow.
                    if (ExcelType == HistDataExcelTypeEnum.Transpose)
                        m_lstTagsFormula = GetListFormulaTag(m_ExcelRange.DatasetCol + _lstDatasetHeaders.Count - 1,
                            m_ExcelRange.Col, m_ExcelRange.DatasetRow, _dicDatasetsNames.Count);
                }

                //Format List<string> to List<TagForPlantDataImport>
                if (xCallBackAgent != null) xCallBackAgent.SendMessage(Resources.ReadingTagAttributes);
                for (var i = 0; i < m_ListTags.Count; i++)
                {
                    if (i == 0) continue;

                    var eleArry = m_ListTags[i].Split(';');
                    if (eleArry == null) goto theOut;

                    TagForPlantDataImport aTag = null;
                    for (var j = 0; j < eleArry.Length; j++)
                        switch (j)
                        {
                            case 0:
                                if (!string.IsNullOrEmpty(eleArry[j]))
                                {
                                    strLog = CheckIllegalChar("Tag name", eleArry[j]);
                                    if (strLog.Length > 0) goto theOut;

                                    // A record is created only when the tag-name field is
                                    // non-empty; later fields are written into it.
                                    aTag = aTag ?? new TagForPlantDataImport();
                                    aTag.TagName = eleArry[j];
                                }

                                break;
                            case 1:
                                strLog = CheckIllegalChar("Description", eleArry[j]);
                                if (strLog.Length > 0) goto theOut;
                                aTag.Description = eleArry[j];
                                break;
                            case 2:
                                aTag.DcsImsUnits = eleArry[j];
                                strLog = CheckIllegalChar("Unit of Measure", eleArry[j]);
                                if (strLog.Length > 0) goto theOut;
                                break;
                            case 3:
                                // Tag type is the one mandatory field besides the name; it is
                                // stored trimmed.
                                if (string.IsNullOrEmpty(eleArry[j]))
                                {
                                    strLog = Resources.TagTypeCannotBeBlank;
                                    goto theOut;
                                }

                                strLog = CheckIllegalChar("Tag Type", eleArry[j]);
                                if (strLog.Length > 0) goto theOut;
                                aTag.TagType = eleArry[j].Trim();
                                break;
                            case 4:
                                strLog = CheckIllegalChar("Source Device", eleArry[j]);
                                if (strLog.Length > 0) goto theOut;
                                // Source device is upper-cased, and blank, NONE or (NONE) become
                                // 'None': 'dcs1' is stored as 'DCS1'.
                                aTag.DataSource = eleArry[j].ToUpper();
                                if (string.IsNullOrEmpty(aTag.DataSource) ||
                                    aTag.DataSource.Equals("NONE") ||
                                    aTag.DataSource.Equals("(NONE)"))
                                    aTag.DataSource = "None";
                                break;
                            case 5:
                                strLog = CheckIllegalChar("Lower Bound (Optional)", eleArry[j]);
                                if (strLog.Length > 0) goto theOut;
                                aTag.LowLimit = eleArry[j];
                                break;
                            case 6:
                                strLog = CheckIllegalChar("Upper Bound (Optional)", eleArry[j]);
                                if (strLog.Length > 0) goto theOut;
                                aTag.UpperLimit = eleArry[j];
                                break;
                            case 7:
                                strLog = CheckIllegalChar("Override Tag", eleArry[j]);
                                if (strLog.Length > 0) goto theOut;
                                aTag.OverrideTag = eleArry[j];
                                break;
                            case 8:
                                strLog = CheckIllegalChar("Data Type", eleArry[j]);
                                if (strLog.Length > 0) goto theOut;
                                // 'String', ignoring case, gives data type 4 and anything else 2;
                                // getExcelDataRow parses type 2 values as doubles and
                                // length-checks type 4 values.
                                if (string.Equals(eleArry[j], "String", StringComparison.InvariantCultureIgnoreCase))
                                    aTag.ValueDataType = 4;
                                else
                                    aTag.ValueDataType = 2;
                                break;
                            case 9:
                                strLog = CheckIllegalChar("Override Value(decimal)", eleArry[j]);
                                if (strLog.Length > 0) goto theOut;
                                var dValueDecimal = 0.0d;
                                // An unparsable decimal override leaves OverrideValue as the
                                // record's default.
                                if (double.TryParse(eleArry[j], out dValueDecimal))
                                    aTag.OverrideValue = dValueDecimal;

                                break;
                            case 10:
                                strLog = CheckIllegalChar("Override Value(string)", eleArry[j]);
                                if (strLog.Length > 0) goto theOut;
                                aTag.OverrideValueString = eleArry[j];

                                // With a limit of 80, CheckStringLength lets through at most 79
                                // characters.
                                strLog = CheckStringLength(eleArry[j], "Override Value(string)", 80);
                                if (strLog.Length > 0) goto theOut;
                                break;
                        }

                    // Validates the name characters and normalizes the bounds through the ref
                    // parameter before the record is stored.
                    strLog = ValidateTags(ref aTag);
                    if (strLog.Length > 0) goto theOut;

                    // The key is i − 1 because of the skipped heading line, so keys run 0, 1, 2 in
                    // sheet order, matching the row index getExcelDataRow uses.
                    m_dicTagsClass.Add(i - 1, aTag);
                }

                // Override references are checked only once every record has been parsed, so an
                // override may name a tag defined further down.
                strLog = CheckOverrideTags(m_dicTagsClass);
                if (strLog.Length > 0) goto theOut;
                if (xCallBackAgent != null) xCallBackAgent.SendMessage(Resources.TagAttributesRead);
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            theOut:
            if (strLog.Length > 0)
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();

            return strLog;
        }

        /// <summary>
        /// Each non-empty OverrideTag must name a tag in the same import, compared ignoring case;
        /// the first that does not is reported. The mapping is keyed by tag name, so two records
        /// with the same name and an override make ToDictionary throw, and that exception text is
        /// returned.
        /// </summary>
        private string CheckOverrideTags(Dictionary<int, TagForPlantDataImport> dicTagsClass)
        {
            var strLog = "";
            try
            {
                var dicOverride = dicTagsClass.Values.Where(x => !string.IsNullOrEmpty(x.OverrideTag))
                    .ToDictionary(x => x.TagName, x => x.OverrideTag);

                var lstTagNames = dicTagsClass.Values.Select(x => x.TagName.ToUpper()).ToList();
                foreach (var x in dicOverride)
                    if (!lstTagNames.Contains(x.Value.ToUpper()))
                    {
                        strLog = string.Format(Resources.OverrideTagForTagCannotBeFoundPleaseCheck, x.Value,
                            x.Key);
                        break;
                    }
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            return strLog;
        }

        /// <summary>
        /// Checks name and override-name characters, then normalizes the bounds. A blank or
        /// non-numeric bound becomes −1.0E+20 or 1.0E+20, and when the upper bound is not above the
        /// lower both are reset: lower '5', upper '3' gives '-1.0E+20' and '1.0E+20', while lower
        /// 'abc', upper '10' gives '-1.0E+20' and '10'. A null record returns no error.
        /// </summary>
        private string ValidateTags(ref TagForPlantDataImport tag)
        {
            var strLog = "";

            double LowLimit = -1e20;
            double UpLimit = 1e20;
            try
            {
                if (tag == null) return strLog;
                if (!IsValidTagname(tag.TagName, out strLog)) goto theOut;

                if (!string.IsNullOrEmpty(tag.OverrideTag) && !IsValidTagname(tag.OverrideTag, out strLog)) goto theOut;
                if (!double.TryParse(tag.UpperLimit, out UpLimit) || string.IsNullOrEmpty(tag.UpperLimit))
                    tag.UpperLimit = "1.0E+20";

                if (!double.TryParse(tag.LowLimit, out LowLimit) || string.IsNullOrEmpty(tag.LowLimit))
                    tag.LowLimit = "-1.0E+20";

                // Bounds are compared numerically after the defaults above, so an equal pair such
                // as '7' and '7' is also reset.
                if (Convert.ToDouble(tag.UpperLimit) <= Convert.ToDouble(tag.LowLimit))
                {
                    tag.UpperLimit = "1.0E+20";
                    tag.LowLimit = "-1.0E+20";
                }
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            theOut:
            if (strLog.Length > 0)
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();

            return strLog;
        }

        /// <summary>
        /// Accepts letters, digits, the characters in AOLConstants.CharArraySpecialCharacters,
        /// carriage return and the character with code 8. The first other character stops the scan,
        /// and the message names it; a null or empty name returns false with no message.
        /// </summary>
        private bool IsValidTagname(string sTagname, out string errorMessage)
        {
            bool bRet = false;
            errorMessage = string.Empty;
            if (!string.IsNullOrEmpty(sTagname))
            {
                var tagNameChars = sTagname.ToCharArray();
                for (var i = 0; i < tagNameChars.Length; i++)
                {
                    var c = tagNameChars[i];
                    if (!char.IsLetterOrDigit(c) &&
                        !AOLConstants.CharArraySpecialCharacters.ToList().Contains(c) &&
                        c != Convert.ToChar("\r") && c != Convert.ToChar(8))
                    {
                        errorMessage = string.Format(Resources.InvalidCharacterInTagName, sTagname[i]);
                        break;
                    }
                }

                if (!string.IsNullOrEmpty(errorMessage))
                    bRet = false;
                else
                    bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// Rejects double quotes and square brackets; brackets also delimit tag names inside the
        /// formulas built by AnalyzeTagFormula and parsed by WriteDataToExcel. All three tests run,
        /// so the message names the last one found in the order ", [, ]: 'a[b]' reports ']'.
        /// </summary>
        private string CheckIllegalChar(string msgName, string strTocheck)
        {
            var strLog = "";
            try
            {
                if (string.IsNullOrEmpty(strTocheck)) goto theOut;
                if (strTocheck.IndexOf("\"") > -1)
                    strLog = string.Format(Resources.HasIllegalCharacter, msgName, "\"");

                if (strTocheck.IndexOf("[") > -1)
                    strLog = string.Format(Resources.HasIllegalCharacter, msgName, "[");

                if (strTocheck.IndexOf("]") > -1)
                    strLog = string.Format(Resources.HasIllegalCharacter, msgName, "]");
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            theOut:
            if (strLog.Length > 0)
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();

            return strLog;
        }

        /// <summary>
        /// A value fails at maxLength characters or more, and the message states maxLength − 1 as
        /// the allowed size: with 80, a 79-character string passes and an 80-character one fails.
        /// Null or empty passes.
        /// </summary>
        private string CheckStringLength(string sContent, string sFiledName, int maxLength)
        {
            var strLog = "";
            try
            {
                if (!string.IsNullOrEmpty(sContent) && sContent.Length >= maxLength)
                    strLog = string.Format(Resources.StringLengthOfValueInFieldExceedsMaximumAllowableSize, sContent,
                        sFiledName, maxLength - 1);
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (strLog.Length > 0)
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();

            return strLog;
        }

        /// <summary>
        /// Return a list that represent all datasets names
        /// </summary>
        /// <param name="xCallBackAgent"></param>
        /// <returns></returns>
        public Dictionary<string, bool> ReadExcelDatasetsNames(ICallBackAgent xCallBackAgent)
        {
            // Returns the dataset names, each mapped to whether any of its quality cells holds
            // text, and caches them in _dicDatasetsNames. Unlike most methods here it throws on
            // failure, with the routine suffix in the exception message. Names come from the
            // dataset-name row (normal) or column (transposed) and must be unique ignoring case;
            // each dataset's value/quality block is then read to set its flag.
            var strLog = "";

            try
            {
                // A non-empty cache is returned at once. The cache is replaced by an empty
                // dictionary before any work, so after a failed call it is empty rather than null.
                if (_dicDatasetsNames != null && _dicDatasetsNames.Count > 0) return _dicDatasetsNames;
                _dicDatasetsNames = new Dictionary<string, bool>();
                var arrDsNames = new List<string>();
                #region Open this excel if is null
                if (m_app == null)
                {
                    strLog = TryOpenExcel(xCallBackAgent, out bool bSuccess, out bool bAlreadyOpen, out bool bExcelHelperWork);

                    if (strLog != "")
                    {
                        strLog = strLog + "\r\n" + Resources.OpenFileFailed;
                        goto theOut;
                    }

                    if (!bSuccess)
                    {
                        strLog = Resources.OpenFileFailed;
                        goto theOut;
                    }
                }
                #endregion


                if (m_ExcelRange == null)
                    m_ExcelRange = GetExcelRange(xCallBackAgent);
                if (m_ExcelRange == null)
                {
                    strLog = Resources.UnrecognizedHeadingPleaseCheck;
                    goto theOut;
                }

                if (m_ExcelRange.Row == 0 && m_ExcelRange.Col == 0)
                {
                    strLog = Resources.NoRecordForPlantDataSheet; //'Plant Data' work sheet is blank.
                    goto theOut;
                }

                if (m_ExcelRange.DatasetCol == 0 && m_ExcelRange.DatasetRow == 0)
                {
                    strLog = Resources.NoRecordForDatasets; //No record for datasets.
                    goto theOut;
                }

                object rangeStart;
                object rangeEnd;
                string sDSName;

                // Normal: names lie along DatasetRow from DatasetCol to Col; transposed: down
                // DatasetCol from DatasetRow to Row.
                if (ExcelType == HistDataExcelTypeEnum.Normal)
                {
                    rangeStart = m_workSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null,
                        m_workSheet, new object[] { m_ExcelRange.DatasetRow, m_ExcelRange.DatasetCol });
                    rangeEnd = m_workSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null,
                        m_workSheet, new object[] { m_ExcelRange.DatasetRow, m_ExcelRange.Col });
                }
                else if (ExcelType == HistDataExcelTypeEnum.Transpose)
                {
                    rangeStart = m_workSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null,
                        m_workSheet, new object[] { m_ExcelRange.DatasetRow, m_ExcelRange.DatasetCol });
                    rangeEnd = m_workSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null,
                        m_workSheet, new object[] { m_ExcelRange.Row, m_ExcelRange.DatasetCol });
                }
                else
                {
                    strLog = Resources.FailToDetectDataTableOrientationOfTheExcelFile;
                    goto theOut;
                }

                var range = m_workSheet.GetType().InvokeMember("Range", BindingFlags.GetProperty, null,
                    m_workSheet, new[] { rangeStart, rangeEnd });

                // A one-cell range returns its Value as a scalar instead of an object[,], so a
                // single dataset is read directly as a string, and a blank name there is an error.
                if (ExcelType == HistDataExcelTypeEnum.Normal && m_ExcelRange.DatasetCol == m_ExcelRange.Col ||
                    ExcelType == HistDataExcelTypeEnum.Transpose && m_ExcelRange.DatasetRow == m_ExcelRange.Row)
                {
                    sDSName = (string)range.GetType().InvokeMember("Value", BindingFlags.GetProperty,
                        null, range,
                        new object[] { XlRangeValueDataType.xlRangeValueDefault });
                    if (string.IsNullOrWhiteSpace(sDSName))
                    {
                        strLog = string.Format(Resources.EncounteredBlankDatasetName);
                        goto theOut;
                    }

                    arrDsNames.Add(sDSName);
                }
                else
                {
                    // Empty cells, including the blank quality-column cells between names in the
                    // normal layout, are skipped, so arrDsNames holds only names in sheet order.
                    var arrayData =
                        (object[,])range.GetType().InvokeMember("Value", BindingFlags.GetProperty, null, range,
                            new object[] { XlRangeValueDataType.xlRangeValueDefault });
                    for (var i = 1; i <= arrayData.GetLength(0); i++)
                        for (var j = 1; j <= arrayData.GetLength(1); j++)
                            if (arrayData[i, j] != null)
                                arrDsNames.Add(arrayData[i, j].ToString());
                }

                //Check dataset whether has redundancy names.
                strLog = CheckForRedundantDSNames(arrDsNames);
                // Duplicate names end the method with an exception listing each repeat.
                if (strLog != "")
                    goto theOut;

                var arrDatas = new object[0, 0];
                var arrExistDatas = new object[0, 0];
                var lstOutputRow = new List<TagValueQuality>();

                if (ExcelType == HistDataExcelTypeEnum.Normal)
                {
                    //Check whether there're datas corresponding to specific dataset name.
                    for (var j = 0; j < arrDsNames.Count; j++)
                    {
                        // Normal: dataset j occupies the value/quality pair DatasetCol + 2j and +
                        // 1, from the first tag row DatasetRow + 7 + 1 down to Row. With
                        // DatasetRow 5 and DatasetCol 14, dataset 1 reads P13:Q and the last row.
                        rangeStart = m_workSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null,
                            m_workSheet,
                            new object[]
                                {m_ExcelRange.DatasetRow + _lstDatasetHeaders.Count + 1, m_ExcelRange.DatasetCol + j * 2});
                        rangeEnd = m_workSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null,
                            m_workSheet,
                            new object[] { m_ExcelRange.Row, m_ExcelRange.DatasetCol + j * 2 + 1 });

                        strLog = GetRangeData(rangeStart, rangeEnd, out arrDatas);
                        if (strLog != "")
                            goto theOut;

                        lstOutputRow.Clear();
                        // getExcelDataRow adds an entry only for quality cells holding text, so
                        // the count tells whether the dataset has any data.
                        strLog = getExcelDataRow(arrDatas, out lstOutputRow);
                        if (strLog != "")
                            goto theOut;

                        //As long as a single data row of a tag has a value, the count is larger than 0
                        if (lstOutputRow.Count > 0)
                            _dicDatasetsNames[arrDsNames[j]] = true;
                        else
                            _dicDatasetsNames[arrDsNames[j]] = false;
                    }
                }
                else if (ExcelType == HistDataExcelTypeEnum.Transpose)
                {
                    for (var j = 0; j < arrDsNames.Count; j++)
                    {
                        // Transposed: dataset j is row DatasetRow + j, from the first value column
                        // DatasetCol + 7 across to Col.
                        rangeStart = m_workSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null,
                            m_workSheet,
                            new object[]
                                {m_ExcelRange.DatasetRow + j, m_ExcelRange.DatasetCol + _lstDatasetHeaders.Count});
                        rangeEnd = m_workSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null,
                            m_workSheet,
                            new object[] { m_ExcelRange.DatasetRow + j, m_ExcelRange.Col });
                        range = m_workSheet.GetType().InvokeMember("Range", BindingFlags.GetProperty, null,
                            m_workSheet, new[] { rangeStart, rangeEnd });

                        strLog = GetRangeData(rangeStart, rangeEnd, out arrDatas);
                        if (strLog != "")
                            goto theOut;

                        lstOutputRow.Clear();
                        strLog = getExcelDataRow(arrDatas, out lstOutputRow);
                        if (strLog != "")
                            goto theOut;

                        // Same rule as the normal branch: any text quality cell in the row marks
                        // the dataset as having data.
                        if (lstOutputRow.Count > 0)
                            _dicDatasetsNames[arrDsNames[j]] = true;
                        else
                            _dicDatasetsNames[arrDsNames[j]] = false;
                    }
                }
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            theOut:
            if (strLog.Length > 0)
            {
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();
                // Failures are thrown rather than returned; callers such as getTagsDicValue and
                // ReadExcelDatasetsValues catch them as ordinary exceptions.
                throw new Exception(strLog);
            }

            return _dicDatasetsNames;
        }

        /// <summary>
        /// Check whether dataset name list has redundancy name
        /// </summary>
        /// <param name="lstDSName"></param>
        /// <returns></returns>
        private string CheckForRedundantDSNames(List<string> lstDSName)
        {
            // Each name after its first occurrence, compared ignoring case, is listed once per
            // repeat under the heading message: 'A', 'a', 'B', 'A' lists 'a' and 'A'. Contains
            // with a comparer is the LINQ overload, which scans the set in sequence.
            var strLog = "";

            try
            {
                var distinctName = new HashSet<string>();
                var listRedundancyName = new List<string>();
                foreach (var name in lstDSName)
                    if (distinctName.Contains(name, StringComparer.InvariantCultureIgnoreCase))
                        listRedundancyName.Add(name);
                    else
                        distinctName.Add(name);

                if (listRedundancyName.Count > 0)
                {
                    strLog = Resources.DuplicateDataSetNameFoundPleaseClickThePlusSignForDetails;
                    foreach (var name in listRedundancyName) strLog = strLog + "\r\n" + name;
                }
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (strLog.Length > 0)
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();

            return strLog;
        }
        #region Format datasets value from excelrange list and format list data to dataset class
        /// <summary>
        /// Builds ExcelDatasets in two passes: one ExcelDatasetHeading per dataset from its heading
        /// cells, then the value/quality block of all tags, which getExcelDataRow turns into one
        /// ExcelDataRow per tag. File and layout errors go to sErr with bIsExcelInvalid; problems
        /// in dataset contents go to sErrMsg with bIsDatasetsInvalid. sErr is returned in the tuple
        /// too, beside the ExcelDatasets filled so far.
        /// </summary>
        public (string sErr, ExcelDatasets xExcelDatasets) ReadExcelDatasetsValues(
            ICallBackAgent xCallBackAgent,
            Dictionary<int, TagForPlantDataImport> m_dicTagsClass,
            out bool bIsExcelInvalid,
            out string sErr,
            out bool bIsDatasetsInvalid,
            out string sErrMsg)
        {
            object rangeStart = null;
            object rangeEnd = null;

            var bSuccess = false;
            var xExcelDatasets = new ExcelDatasets();
            bIsExcelInvalid = false;
            bIsDatasetsInvalid = false;

            sErr = "";
            sErrMsg = "";
            try
            {
                if (m_app == null)
                {
                    sErr = TryOpenExcel(xCallBackAgent, out bSuccess, out bool bStart, out bool bFinished);

                    if (sErr != "")
                    {
                        sErr = sErr + "\r\n" + Resources.OpenFileFailed;
                        goto theOut;
                    }

                    if (!bSuccess)
                    {
                        sErr = Resources.OpenFileFailed;
                        goto theOut;
                    }
                }

                // Shares the cached range with the other readers, so the heading search runs once
                // per helper.
                if (m_ExcelRange == null)
                    m_ExcelRange = GetExcelRange(xCallBackAgent);
                if (m_ExcelRange == null)
                {
                    sErr = Resources.UnrecognizedHeadingPleaseCheck;
                    bIsExcelInvalid = true;
                    goto theOut;
                }

                if (m_ExcelRange.Row == 0 && m_ExcelRange.Col == 0)
                {
                    sErr = Resources.NoRecordForPlantDataSheet;
                    bIsExcelInvalid = true;
                    goto theOut;
                }

                if (m_ExcelRange.DatasetCol == 0 && m_ExcelRange.DatasetRow == 0)
                {
                    sErr = Resources.NoRecordForDatasets;
                    bIsExcelInvalid = true;
                    goto theOut;
                }

                // Dataset names drive both loops below; if that read throws, this method ends
                // through its catch with the exception text in sErr.
                if (_dicDatasetsNames == null) ReadExcelDatasetsNames(xCallBackAgent);

                var arrDatasets = new object[0, 0];

                if (xCallBackAgent != null) xCallBackAgent.SendMessage(Resources.ReadingTagData);

                if (xCallBackAgent != null) xCallBackAgent.SendMessage(Resources.GettingDatasetHeading);

                if (ExcelType == HistDataExcelTypeEnum.Normal)
                {
                    for (var i = 0; i < _dicDatasetsNames.Count; i++)
                    {
                        if (_lstDatasetHeaders == null || _lstDatasetHeaders.Count == 0)
                        {
                            sErr = Resources.UnrecognizedHeadingPleaseCheck;
                            bIsExcelInvalid = true;
                            goto theOut;
                        }

                        // Normal: dataset i's heading block is the 8×2 area from its name cell
                        // down through the Value/Quality row: DatasetRow 5, DatasetCol 14, i = 1
                        // gives P5:Q12. getExcelDatasetHeading requires exactly those 8 rows.
                        rangeStart = m_workSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null,
                            m_workSheet, new object[] { m_ExcelRange.DatasetRow, m_ExcelRange.DatasetCol + i * 2 });
                        rangeEnd = m_workSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null,
                            m_workSheet,
                            new object[]
                            {
                                m_ExcelRange.DatasetRow + _lstDatasetHeaders.Count,
                                m_ExcelRange.DatasetCol + i * 2 + 1
                            });

                        var range = m_workSheet.GetType().InvokeMember("Range", BindingFlags.GetProperty, null,
                            m_workSheet, new[] { rangeStart, rangeEnd });

                        sErr = GetRangeData(rangeStart, rangeEnd, out arrDatasets);
                        if (sErr != "")
                        {
                            bIsExcelInvalid = true;
                            goto theOut;
                        }

                        // Missing or unparsable times come back in sErrMsg; a reversed time span
                        // or a wrong block size is thrown and caught below as an sErr.
                        var datesetheading = getExcelDatasetHeading(arrDatasets, ref xExcelDatasets, out sErrMsg,
                            xCallBackAgent);

                        if (sErrMsg.Length > 0)
                        {
                            // A content error clears every heading collected so far, so the caller
                            // gets none rather than a partial list.
                            xExcelDatasets.m_lstExcelDatasetHeading.Clear();
                            bIsDatasetsInvalid = true;
                            goto theOut;
                        }

                        // A heading is added only when one was built and has a name.
                        if (datesetheading != null && datesetheading.DatasetName != null)
                            xExcelDatasets.m_lstExcelDatasetHeading.Add(datesetheading);
                    }

                    // Then the whole data block for all datasets: from the first tag row down to
                    // Row, across two columns per dataset. With 3 datasets and DatasetCol 14 that
                    // is columns 14 to 19.
                    rangeStart = m_workSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null,
                        m_workSheet,
                        new object[]
                            {m_ExcelRange.DatasetRow + _lstDatasetHeaders.Count + 1, m_ExcelRange.DatasetCol});
                    rangeEnd = m_workSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null,
                        m_workSheet,
                        new object[] { m_ExcelRange.Row, m_ExcelRange.DatasetCol + _dicDatasetsNames.Count * 2 - 1 });
                    m_workSheet.GetType().InvokeMember("Range", BindingFlags.GetProperty, null,
                        m_workSheet, new[] { rangeStart, rangeEnd });

                    sErr = GetRangeData(rangeStart, rangeEnd, out arrDatasets);
                    if (sErr != "")
                    {
                        bIsExcelInvalid = true;
                        goto theOut;
                    }
                }
                else if (ExcelType == HistDataExcelTypeEnum.Transpose)
                {
                    for (var i = 0; i < _dicDatasetsNames.Count; i++)
                    {
                        // Transposed: dataset i's headings are the seven cells of row DatasetRow +
                        // i starting at DatasetCol.
                        rangeStart = m_workSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null,
                            m_workSheet, new object[] { m_ExcelRange.DatasetRow + i, m_ExcelRange.DatasetCol });
                        rangeEnd = m_workSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null,
                            m_workSheet,
                            new object[]
                                {m_ExcelRange.DatasetRow + i, m_ExcelRange.DatasetCol + _lstDatasetHeaders.Count - 1});
                        var range = m_workSheet.GetType().InvokeMember("Range", BindingFlags.GetProperty, null,
                            m_workSheet, new[] { rangeStart, rangeEnd });

                        sErr = GetRangeData(rangeStart, rangeEnd, out arrDatasets);
                        if (sErr != "")
                        {
                            bIsExcelInvalid = true;
                            goto theOut;
                        }

                        var dsHeading =
                            getExcelDatasetHeading(arrDatasets, ref xExcelDatasets, out sErrMsg, xCallBackAgent);

                        if (sErrMsg.Length > 0)
                        {
                            bIsDatasetsInvalid = true;
                            xExcelDatasets.m_lstExcelDatasetHeading.Clear();
                            goto theOut;
                        }

                        if (dsHeading != null && dsHeading.DatasetName != null)
                            xExcelDatasets.m_lstExcelDatasetHeading.Add(dsHeading);
                    }

                    // Data block: from the first value column DatasetCol + 7 across to Col, one
                    // row per dataset.
                    rangeStart = m_workSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null,
                        m_workSheet,
                        new object[] {m_ExcelRange.DatasetRow, m_ExcelRange.DatasetCol + _lstDatasetHeaders.Count});
                    rangeEnd = m_workSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null,
                        m_workSheet,
                        new object[]
                        {
                            m_ExcelRange.DatasetRow + _dicDatasetsNames.Count - 1,
                            m_ExcelRange.Col
                        });
                    m_workSheet.GetType().InvokeMember("Range", BindingFlags.GetProperty, null,
                        m_workSheet, new[] { rangeStart, rangeEnd });

                    sErr = GetRangeData(rangeStart, rangeEnd, out arrDatasets);
                    if (sErr != "")
                    {
                        bIsExcelInvalid = true;
                        goto theOut;
                    }
                }

                if (xCallBackAgent != null) xCallBackAgent.SendMessage(Resources.GotDatasetHeading);

                // Tags are read here only when the caller passed none; an empty result ends the
                // method as invalid.
                if (m_dicTagsClass == null || m_dicTagsClass.Count == 0)
                {
                    var blnbIsExcelInvalid = false;
                    var strErrMsg = string.Empty;
                    m_dicTagsClass = ReadExcelTags(xCallBackAgent, out blnbIsExcelInvalid, out strErrMsg);
                    if (blnbIsExcelInvalid)
                    {
                        sErr = strErrMsg;
                        bIsExcelInvalid = true;
                        goto theOut;
                    }

                    if (m_dicTagsClass.Count == 0)
                    {
                        sErr = Resources.ThereIsNoRecordInPlantData;
                        bIsExcelInvalid = true;
                        goto theOut;
                    }
                }

                if (xCallBackAgent != null) xCallBackAgent.SendMessage(Resources.TagDataRead);

                // The second getExcelDataRow overload fills excelDatasets.m_lstExcelDataRow from
                // the block read above.
                sErr = getExcelDataRow(xCallBackAgent, arrDatasets, m_dicTagsClass, ref xExcelDatasets, out sErrMsg);
                if (sErr.Length > 0)
                {
                    bIsExcelInvalid = true;
                    goto theOut;
                }
                else if (sErrMsg.Length > 0)
                {
                    // Content problems flag the datasets but keep the rows already collected.
                    bIsDatasetsInvalid = true;
                }
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }

            theOut:
            if (sErr.Length > 0 && !bIsExcelInvalid)
                sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       MethodBase.GetCurrentMethod();

            return (sErr, xExcelDatasets);
        }
        #endregion

        #region CheckTagFormula

        /// <summary>
        /// Get a list of formual tag by checking circle and range.
        /// </summary>
        /// <param name="iStartRoworCol">First row or column index of data.</param>
        /// <param name="iEndRoworCol">Last row or column index of data.</param>
        /// <param name="iColorRow">Taget color row or column.</param>
        /// <param name="num"></param>
        /// <returns></returns>
        private List<TagFormula> GetListFormulaTag(int iStartRoworCol, int iEndRoworCol, int iColorRow, int num)
        {
            // Finds tags whose value cells hold real formulas and turns each into a TagFormula.
            // For each tag (a row in normal, a column in transposed) it reads Formula and Value of
            // its value cell in every dataset; one cell whose Formula text equals its Value text
            // holds a constant, and the whole tag is dropped. Otherwise the formulas and each
            // cell's column letter or row number go to AnalyzeTagFormula, and only tags ending
            // with a non-empty Formula are returned.
            var strLog = "";
            List<TagFormula> lstOutput = new List<TagFormula>();

            string chrString;
            try
            {
                if (ExcelType == HistDataExcelTypeEnum.Normal)
                {
                    for (var i = iStartRoworCol; i <= iEndRoworCol; i++)
                    {
                        TagFormula tag = null;
                        // Value columns only: every second column from iColorRow, num of them;
                        // with iColorRow 14 and 3 datasets, columns 14, 16 and 18.
                        for (var j = iColorRow;
                            j <= iColorRow + num * 2 - 1;
                            j = j + 2)
                        {
                            // The column letters are the key later used to find references to this
                            // same column inside the formula.
                            chrString = GetColumnName(j);

                            //Get current cell's value by now
                            object moCurrentCell = m_workSheet.GetType()
                                .InvokeMember("Cells", BindingFlags.GetProperty, null, m_workSheet,
                                    new object[] { i, j });
                            object currentFormula = moCurrentCell.GetType().InvokeMember("Formula",
                                BindingFlags.GetProperty, null, moCurrentCell, null);

                            var value = moCurrentCell.GetType()
                                .InvokeMember("Value", BindingFlags.GetProperty, null, moCurrentCell, null);

                            //if formula value equals cell's value means it is non-formula tag.
                            if (Convert.ToString(currentFormula) == Convert.ToString(value))
                            {
                                // A single constant cell drops the tag: the TagFormula is
                                // discarded and the dataset loop ends.
                                tag = null;
                                break;
                            }

                            if (tag == null) tag = new TagFormula();

                            // Each entry pairs the formula text with the letters of the column it
                            // sits in.
                            tag.ListFormula.Add(
                                new KeyValuePair<string, string>(currentFormula.ToString(),
                                    chrString));
                        }

                        if (tag != null)
                        {
                            // Passes the first value column as iCol and the tag row as iRow;
                            // AnalyzeTagFormula steps 12 columns left of iCol to read names, which
                            // is the tag-name column when DatasetCol is TagCol + 12.
                            AnalyzeTagFormula(ref tag, iColorRow, i);
                            if (!string.IsNullOrEmpty(tag.Formula)) lstOutput.Add(tag);
                        }
                    }
                }
                else if (ExcelType == HistDataExcelTypeEnum.Transpose)
                {
                    for (var i = iStartRoworCol; i <= iEndRoworCol; i++)
                    {
                        TagFormula tag = null;
                        // Transposed: num consecutive rows from iColorRow in column i, with the
                        // row number as text for the key.
                        for (var j = iColorRow; j < iColorRow + num; j++)
                        {
                            object moCurrentCell = m_workSheet.GetType()
                                .InvokeMember("Cells", BindingFlags.GetProperty, null, m_workSheet, new object[] { j, i });
                            object currentFormula = moCurrentCell.GetType().InvokeMember("Formula",
                                BindingFlags.GetProperty, null, moCurrentCell, null);
                            var value = moCurrentCell.GetType()
                                .InvokeMember("Value", BindingFlags.GetProperty, null, moCurrentCell, null);
                            if (Convert.ToString(currentFormula) == Convert.ToString(value))
                            {
                                tag = null;
                                break;
                            }

                            if (tag == null) tag = new TagFormula();

                            tag.ListFormula.Add(
                                new KeyValuePair<string, string>(currentFormula.ToString(), j.ToString()));
                        }

                        if (tag != null)
                        {
                            // Passes the tag column as iCol and the first dataset row as iRow, so
                            // names are read 12 rows above iRow.
                            AnalyzeTagFormula(ref tag, i, iColorRow);
                            if (!string.IsNullOrEmpty(tag.Formula)) lstOutput.Add(tag);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (strLog.Length > 0)
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();

            return lstOutput;
        }

        /// <summary>
        /// Accepts a tag when every formula contains its own key and all formulas read alike once
        /// that key is removed. The compared text is KeyValuePair.ToString(), '[formula, key]',
        /// with every occurrence of the key removed: '=N13*2' in column N and '=P13*2' in column P
        /// both give '[=13*2, ]'. The comparison ignores case.
        /// </summary>
        private bool ValidateFormulaOld(TagFormula tagFormula)
        {
            var bReturn = false;
            var strLog = "";
            var pattern = string.Empty;

            try
            {
                foreach (var item in tagFormula.ListFormula)
                {
                    //Validate identical formulas
                    if (item.Key.IndexOf(item.Value) < 0)
                    {
                        bReturn = false;
                        goto theOut;
                    }

                    if (string.IsNullOrEmpty(pattern))
                    {
                        //first formula
                        pattern = item.ToString().Replace(item.Value, "");
                    }
                    else if (!string.Equals(pattern, item.ToString().Replace(item.Value, ""),
                        StringComparison.CurrentCultureIgnoreCase))
                    {
                        bReturn = false;
                        goto theOut;
                    }
                }

                bReturn = true;
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            theOut:
            if (strLog.Length > 0)
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();

            return bReturn;
        }

        /// <summary>
        /// Accepts a tag only when its formulas contain a range. Each formula must contain its own
        /// key; the first formula is split into segments by StringUtils.GetExcelFormulaSegment, and
        /// when any segment is flagged as a range every formula must equal, ignoring case, the text
        /// StringUtils.GetExpectedExcelFormula builds for its own key. Without a range segment, or
        /// on any error, the result is false.
        /// </summary>
        private bool ValidateFormula(TagFormula tagFormula)
        {
            var bReturn = false;
            var strLog = "";

            //KeyValuePair<Formula,SelectedRange or ACell>
            List<string> lstPattern = null;
            List<bool> lstIsRange = null;
            var bIsRange = false;
            try
            {
                foreach (var item in tagFormula.ListFormula)
                {
                    var keyString = item.Key;
                    var valueString = item.Value;

                    //Validate if this Tag contains identical formula
                    if (keyString.IndexOf(valueString) < 0)
                    {
                        bReturn = false;
                        goto theOut;
                    }

                    //Load the formula segments on the first pass.
                    if (lstPattern == null)
                    {
                        // Segments come from the first formula only; later formulas are checked
                        // against the text expected from those segments.
                        strLog = StringUtils.GetExcelFormulaSegment(ExcelType, keyString, valueString, out lstPattern,
                            out lstIsRange);
                        if (strLog != "") goto theOut;

                        //Init the first IsRange value.
                        foreach (var t in lstIsRange) //is range
                            if (t)
                            {
                                bIsRange = true;
                                break;
                            }
                    }

                    //Just check Range value, No need to check a Cell value.
                    if (bIsRange)
                    {
                        strLog = StringUtils.GetExpectedExcelFormula(ExcelType, valueString, lstPattern, lstIsRange,
                            out var excelOutString);
                        if (strLog != "") goto theOut;
                        if (!excelOutString.Equals(keyString, StringComparison.CurrentCultureIgnoreCase))
                        {
                            bReturn = false;
                            goto theOut;
                        }

                        //continue to other Tag's validation.
                        continue;
                    }

                    // Reached only when no segment is a range, so such tags are never treated as
                    // formula tags.
                    bReturn = false;
                    goto theOut;
                }

                bReturn = true;
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            theOut:
            if (strLog.Length > 0)
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();

            return bReturn;
        }

        /// <summary>
        /// Rewrites the first formula of a tag in terms of tag names. It tokenizes the formula,
        /// maps referenced rows (normal) or columns (transposed) to names read from the sheet and
        /// replaces each reference with [name]; for SUM over a range the call becomes a '+'-joined
        /// list of names. It sets TagName and Formula on the TagFormula; failures leave both
        /// unchanged.
        /// </summary>
        private void GetTagFormula(ref TagFormula tagFormula, int iCol, int iRow)
        {
            var strLog = "";
            var strTagName = string.Empty;
            var strFormulaName = string.Empty;
            var dicFormulasCells = new Dictionary<int, List<string>>();
            var dicFormulasRowCols = new Dictionary<int, List<string>>();
            var lstTempCells = new List<string>();
            try
            {
                //tagFormula is not null means only validate disconstinuos extracted data.
                if (tagFormula.ListFormula.Count == 0) goto theOut;
                if (!ValidateFormula(tagFormula)) goto theOut;

                #region Normal process generating entire formula for each Tag.

                KeyValuePair<string, string> item = tagFormula.ListFormula[0];

                // The first formula is split on ';' and ',' into argument pieces.
                string[] array = GetSemicolonArray(item.Key);

                //fill dictionary
                for (int i = 0; i < array.Length; i++)
                {
                    // Each piece is split into reference and function-name tokens; numeric tokens
                    // are removed, so a piece like 'SUM(N13:N15)' leaves 'SUM', 'N13' and 'N15'.
                    lstTempCells = GetRowColNameArray(array[i]);

                    List<int> lstNumberIndexes = new List<int>();
                    for (int j = 0; j < lstTempCells.Count; j++)
                    {
                        int iNum = 0;
                        if (Int32.TryParse(lstTempCells[j], out iNum))
                        {
                            lstNumberIndexes.Add(j);
                        }
                    }

                    foreach (int index in lstNumberIndexes)
                    {
                        lstTempCells.RemoveAt(index);
                    }

                    if (lstTempCells.Count > 0)
                        dicFormulasRowCols.Add(i, lstTempCells);
                }

                item = tagFormula.ListFormula[0];
                var count = item.Key.Count(p => p == ':');
                if (ExcelType == HistDataExcelTypeEnum.Normal)
                {
                    foreach (var kvp in dicFormulasRowCols)
                    {
                        var tempArry = kvp.Value;
                        item = tagFormula.ListFormula[0];
                        // Row numbers referenced in this tag's own column; other tokens contribute
                        // nothing.
                        var dependOnArray = GetDependonRows(tempArry, item.Value);

                        item = tagFormula.ListFormula[0];
                        // For SUM, the first two rows found are treated as the ends of a range and
                        // expanded to every row between: 'N13' and 'N15' give 13, 14 and 15.
                        if (item.Key.IndexOf("SUM") > 0)
                        {
                            var increaseList = new List<int>();
                            for (var j = Convert.ToInt16(dependOnArray[0]);
                                j <= Convert.ToInt16(dependOnArray[1]);
                                j++)
                            {
                                increaseList.Add(j);
                            }

                            dependOnArray = increaseList;
                        }

                        var lstCells = new List<string>();
                        foreach (var d in dependOnArray)
                        {
                            // Each referenced row is mapped to the name in column iCol − 12, the
                            // tag-name column of the sheet.
                            object moCell = m_workSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null,
                                m_workSheet,
                                new object[] { d, iCol - _lstTagHeaders.Count - 1 });
                            object cellValue = moCell.GetType().InvokeMember("Value", BindingFlags.GetProperty, null,
                                moCell,
                                null);
                            if (moCell != null) lstCells.Add(cellValue.ToString());
                        }

                        dicFormulasCells[kvp.Key] = lstCells;
                    }

                    {
                        //Get Tag name
                        object moCell = m_workSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null,
                            m_workSheet,
                            new object[] { iRow, iCol - _lstTagHeaders.Count - 1 });
                        {
                            // The tag's own name comes from row iRow in the tag-name column; an
                            // empty name ends the method with nothing assigned.
                            object cellValue = moCell.GetType().InvokeMember("Value", BindingFlags.GetProperty, null,
                                moCell,
                                null);
                            if (moCell != null)
                                strFormulaName = cellValue.ToString();
                            if (string.IsNullOrEmpty(strFormulaName))
                                return;
                        }
                    }
                }
                else if (ExcelType == HistDataExcelTypeEnum.Transpose)
                {
                    foreach (var kvp in dicFormulasRowCols)
                    {
                        var tempArry = kvp.Value;
                        item = tagFormula.ListFormula[0];
                        // Column numbers referenced in this tag's own row, converted from letters
                        // by GetColumnNum.
                        var dependOnArray = GetDependonCols(tempArry, item.Value);

                        item = tagFormula.ListFormula[0];
                        if (item.Key.IndexOf("SUM") > 0)
                        {
                            item = tagFormula.ListFormula[0];
                            // Only a SUM written with ':' and exactly two columns found is
                            // expanded to every column between.
                            if (item.Key.IndexOf(":") > 0 && dependOnArray.Count == 2)
                            {
                                var increaseList = new List<int>();
                                for (var j = Convert.ToInt16(dependOnArray[0]);
                                    j <= Convert.ToInt16(dependOnArray[1]);
                                    j++)
                                {
                                    increaseList.Add(j);
                                }

                                dependOnArray = increaseList;
                            }
                        }

                        var lstCells = new List<string>();
                        foreach (var d in dependOnArray)
                        {
                            // Names for referenced columns are read 12 rows above iRow, the
                            // tag-name row.
                            object moCell = m_workSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null,
                                m_workSheet,
                                new object[] { iRow - _lstTagHeaders.Count - 1, d });
                            object cellValue = moCell.GetType().InvokeMember("Value", BindingFlags.GetProperty, null,
                                moCell,
                                null);
                            if (moCell != null) lstCells.Add(cellValue.ToString());
                        }

                        dicFormulasCells[kvp.Key] = lstCells;
                    }

                    {
                        //Get Tag name
                        object moCell = m_workSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null,
                            m_workSheet,
                            new object[] { iRow - _lstTagHeaders.Count - 1, iCol });
                        {
                            object cellValue = moCell.GetType().InvokeMember("Value", BindingFlags.GetProperty, null,
                                moCell,
                                null);
                            if (moCell != null)
                                strFormulaName = cellValue.ToString();
                            if (string.IsNullOrEmpty(strFormulaName))
                                return;
                        }
                    }
                }
                else
                {
                    goto theOut;
                }

                // The TagFormula's name is the tag-name cell, not the formula text.
                tagFormula.TagName = strFormulaName;

                item = tagFormula.ListFormula[0];
                strTagName = item.Key;
                // The formula text is passed through StringUtils.RemoveSymbol with '=' before
                // references are replaced.
                strLog = StringUtils.RemoveSymbol("=", ref strTagName);
                if (strLog.Length > 0) goto theOut;

                var tmpStringProcess = string.Empty;
                var bIncludeSum = false;
                foreach (var kvp in dicFormulasRowCols)
                {
                    for (var m = 0; m < kvp.Value.Count; m++)
                    {
                        var tempCellValue = kvp.Value[m];
                        item = tagFormula.ListFormula[0];
                        // Only tokens containing this tag's own key are replaced, so references to
                        // other columns or rows stay as written.
                        if (tempCellValue.IndexOf(item.Value) >= 0) //Contain the tag formula.
                        {
                            // SUM over a range: the reference is removed here and the names are
                            // inserted as a list further down.
                            if (strTagName.IndexOf("SUM") >= 0)
                            {
                                if (strTagName.IndexOf(":") > 0 ||
                                    (strTagName.IndexOf(":") > 0 && strTagName.IndexOf(";") > 0) ||
                                    (strTagName.IndexOf(":") > 0 && strTagName.IndexOf(",") > 0))
                                {
                                    bIncludeSum = true;
                                    strTagName = strTagName.Replace(kvp.Value[m], "");
                                }
                                else if (strTagName.IndexOf(",") >= 0)
                                {
                                    strTagName = strTagName.Replace(kvp.Value[m],
                                        "[" + dicFormulasCells[kvp.Key][m] + "]");
                                    strTagName = strTagName.Replace(",", "+");
                                }
                            }
                            else if (strTagName.IndexOf("IF") >= 0)
                            {
                                // Inside IF every matching reference is replaced by the first
                                // looked-up name.
                                strTagName = strTagName.Replace(kvp.Value[m],
                                    "[" + dicFormulasCells[kvp.Key][0] + "]");
                            }
                            else
                            {
                                strTagName = strTagName.Replace(kvp.Value[m],
                                    "[" + dicFormulasCells[kvp.Key][m] + "]");
                            }
                        }
                    }
                }

                // For SUM over a range, the colon is dropped and every ';' or ',' left is replaced
                // by a '+ [name]' sequence built from all looked-up cells.
                if (bIncludeSum)
                {
                    strTagName = strTagName.Replace(":", "");
                    foreach (var kvp in dicFormulasCells)
                    {
                        foreach (var sCell in kvp.Value)
                        {
                            tmpStringProcess = tmpStringProcess + "+ [" + sCell + "]";
                        }
                    }

                    strLog = StringUtils.RemoveSymbol("+", ref tmpStringProcess);
                    if (strLog.Length > 0) goto theOut;
                    strTagName = strTagName.Replace(";", tmpStringProcess).Replace(",", tmpStringProcess);
                }


                // The SUM function name is removed last, leaving the bracketed-name expression.
                strTagName = strTagName.Replace("SUM", "");

                tagFormula.Formula = strTagName;

                #endregion
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            theOut:
            if (strLog.Length > 0)
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();

            return;
        }

        /// <summary>
        /// Rewrites the first formula of a tag in terms of tag names. The formula is split on
        /// operators and brackets but not on ':', and each piece's references in the tag's own
        /// column (normal) or row (transposed) give a first and last position; each row or column
        /// from first to last is mapped to the name there. Example: '=SUM(N13:N15)' in column N
        /// with names A, B, C in rows 13 to 15 gives '=SUM([A],[B],[C])'.
        /// </summary>
        private void AnalyzeTagFormula(ref TagFormula tagFormula, int iCol, int iRow)
        {
            var strLog = "";
            var strTagName = string.Empty;
            var strFormulaName = string.Empty;
            var lstTempCells = new List<string>();
            var dicFormulasRowCols = new Dictionary<string, string>();
            try
            {
                if (tagFormula.ListFormula.Count == 0) goto theOut;
                // Only formulas accepted by ValidateFormula, which requires a range, are
                // rewritten.
                if (!ValidateFormula(tagFormula)) goto theOut;

                var item = tagFormula.ListFormula[0];
                // Pieces keep ranges whole, e.g. 'SUM' and 'N13:N15'.
                var array = GetSeparatedArray(item.Key);
                foreach (var a in array)
                {
                    var lst = new List<string>();
                    var lstElement = GetSemiArray(a);
                    if (ExcelType == HistDataExcelTypeEnum.Normal)
                    {
                        // Rows referenced in this column; for a piece such as 'SUM' nothing
                        // parses, the list is empty and the piece is left alone.
                        var dependOnArray = GetDependonRows(lstElement, tagFormula.ListFormula[0].Value);
                        // The loop runs from the first to the last number found, so 'N13:N15' also
                        // covers row 14 and a single reference maps just its own row.
                        if (dependOnArray.Count > 0)
                            for (var i = dependOnArray[0]; i <= dependOnArray[dependOnArray.Count - 1]; i++)
                            {
                                // Names come from column iCol − 12, the tag-name column when iCol
                                // is DatasetCol.
                                object moCell = m_workSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty,
                                    null,
                                    m_workSheet,
                                    new object[] { i, iCol - _lstTagHeaders.Count - 1 });
                                object cellValue = moCell.GetType().InvokeMember("Value", BindingFlags.GetProperty, null,
                                    moCell,
                                    null);
                                if (moCell != null) lst.Add(cellValue.ToString());
                            }
                    }
                    else if (ExcelType == HistDataExcelTypeEnum.Transpose)
                    {
                        // Transposed: column numbers referenced in this tag's row, converted from
                        // letters.
                        var dependOnArray = GetDependonCols(lstElement, tagFormula.ListFormula[0].Value);
                        if (dependOnArray.Count > 0)
                            for (var i = dependOnArray[0]; i <= dependOnArray[dependOnArray.Count - 1]; i++)
                            {
                                // Names come from row iRow − 12, the tag-name row when iRow is
                                // DatasetRow.
                                object moCell = m_workSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty,
                                    null,
                                    m_workSheet,
                                    new object[] { iRow - _lstTagHeaders.Count - 1, i });
                                object cellValue = moCell.GetType().InvokeMember("Value", BindingFlags.GetProperty, null,
                                    moCell,
                                    null);
                                if (moCell != null) lst.Add(cellValue.ToString());
                            }
                    }
                    else
                    {
                        goto theOut;
                    }

                    var sb = new StringBuilder();
                    // Names are joined as '[A],[B],...' and the result is passed through
                    // StringUtils.RemoveSymbol with ','.
                    foreach (var l in lst) sb.Append("[" + l + "],");
                    if (sb.Length > 0)
                    {
                        var strSb = sb.ToString();
                        strLog = StringUtils.RemoveSymbol(",", ref strSb);
                        // Keyed by piece text, so a piece that occurs several times maps to one
                        // list.
                        dicFormulasRowCols[a] = strSb;
                    }
                }

                if (ExcelType == HistDataExcelTypeEnum.Normal)
                {
                    //Get Tag name
                    object moCell = m_workSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null,
                        m_workSheet,
                        new object[] { iRow, iCol - _lstTagHeaders.Count - 1 });
                    object cellValue = moCell.GetType().InvokeMember("Value", BindingFlags.GetProperty, null, moCell,
                        null);
                    if (moCell != null) strFormulaName = cellValue.ToString();
                }
                else if (ExcelType == HistDataExcelTypeEnum.Transpose)
                {
                    //Get Tag name
                    object moCell = m_workSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null,
                        m_workSheet,
                        new object[] { iRow - _lstTagHeaders.Count - 1, iCol });
                    object cellValue = moCell.GetType().InvokeMember("Value", BindingFlags.GetProperty, null, moCell,
                        null);
                    if (moCell != null) strFormulaName = cellValue.ToString();
                }

                // Without a name, TagName and Formula stay empty and GetListFormulaTag drops the
                // tag.
                if (string.IsNullOrEmpty(strFormulaName))
                    return;

                tagFormula.TagName = strFormulaName;
                item = tagFormula.ListFormula[0];
                var strLast = item.Key;
                // Each piece is replaced by its name list throughout the formula text.
                foreach (var kvp in dicFormulasRowCols) strLast = strLast.Replace(kvp.Key, kvp.Value);
                tagFormula.Formula = strLast;
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            theOut:
            if (strLog.Length > 0)
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();

            return;
        }

        /// <summary>
        /// Extracts row numbers of references in the given column. '$' signs are stripped, also in
        /// the caller's list, and an element containing the column letters whose remainder parses
        /// as an integer adds that number: ['N13', '$N$15', 'P2'] with 'N' gives [13, 15].
        /// </summary>
        private List<int> GetDependonRows(List<string> arrColname, string correctColName)
        {
            var strLog = "";
            var intreArry = new List<int>();
            int ccol = 0;
            try
            {
                for (var i = 0; i < arrColname.Count; i++)
                {
                    if (arrColname[i].IndexOf("$") >= 0)
                        arrColname[i] = arrColname[i].Replace("$", "");
                    if (arrColname[i].IndexOf(correctColName) >= 0 &&
                        int.TryParse(arrColname[i].ToString().Replace(correctColName, ""), out ccol))
                        intreArry.Add(ccol);
                }
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (strLog.Length > 0)
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();

            return intreArry;
        }

        /// <summary>
        /// Transposed counterpart: elements containing the row number have it removed and the
        /// remaining letters converted by GetColumnNum. ['J20', 'L20'] with '20' gives [10, 12]; an
        /// element that is only the number gives 0.
        /// </summary>
        private List<int> GetDependonCols(List<string> arrRowName, string correctRowName)
        {
            var strLog = "";
            var intreArry = new List<int>();
            try
            {
                for (var i = 0; i < arrRowName.Count; i++)
                {
                    if (arrRowName[i].IndexOf("$") >= 0)
                        arrRowName[i] = arrRowName[i].Replace("$", "");
                    if (arrRowName[i].IndexOf(correctRowName) >= 0)
                        intreArry.Add(GetColumnNum(arrRowName[i].ToString().Replace(correctRowName, "")));
                }
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (strLog.Length > 0)
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();

            return intreArry;
        }

        /// <summary>
        /// Turn formula into Array by defined sepatator.
        /// </summary>
        /// <param name="formula">Tag formula.</param>
        /// <returns></returns>
        private string[] GetSemicolonArray(string formula)
        {
            // Splits on ';' and ',' and drops empty entries; a null formula throws inside the try,
            // and null is returned.
            var strLog = string.Empty;
            string[] array = null;
            try
            {
                string[] charSeparators = {";", ","};
                array = formula.Split(charSeparators, StringSplitOptions.RemoveEmptyEntries);
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (strLog.Length > 0)
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();

            return array;
        }

        /// <summary>
        /// Turn formula into a list of cell and function names.
        /// </summary>
        /// <param name="formula">Tag formula.</param>
        /// <returns>F(Bx:By) or F(Bx) list.</returns>
        private List<string> GetRowColNameArray(string formula)
        {
            // Splits on operators, brackets, ':' and spaces, so '=SUM(N13:N15)' gives 'SUM', 'N13'
            // and 'N15'.
            var strLog = string.Empty;
            List<string> lstReturn = new List<string>();
            try
            {
                string[] charSeparators =
                {
                    "=", "+", "-", "*", "/", "%", "^", ">", "<", ",", "<>", ">=", "=<", ":", "(", ")",
                    "[", "]", "&", "|", " ", "''"
                };
                lstReturn = formula.Split(charSeparators, StringSplitOptions.RemoveEmptyEntries).ToList();
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (strLog.Length > 0)
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();

            return lstReturn;
        }

        /// <summary>
        /// Turn formula into array by formula character return list.
        /// </summary>
        /// <param name="formula">Formula string.</param>
        /// <returns>Formula list.</returns>
        private List<string> GetSeparatedArray(string formula)
        {
            // Like GetRowColNameArray but keeps ':' and splits on ';', braces and spaces are not
            // separators: '=SUM(N13:N15)+P2' gives 'SUM', 'N13:N15' and 'P2'.
            var strLog = string.Empty;
            List<string> lstReturn = new List<string>();
            try
            {
                string[] charSeparators =
                {
                    "=", "+", "-", "*", "/", "%", "^", ">", "<", ",", "<>", ">=", "=<", "(", ")",
                    "[", "]", "&", "|", "{", "}", ";"
                };
                lstReturn = formula.Split(charSeparators, StringSplitOptions.RemoveEmptyEntries).ToList();
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (strLog.Length > 0)
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();

            return lstReturn;
        }

        /// <summary>
        /// Turn formula into array by defined sepatator.
        /// </summary>
        /// <param name="formula">Tag formula.</param>
        /// <returns></returns>
        private List<string> GetSemiArray(string formula)
        {
            // Splits a range piece at ':', so 'N13:N15' gives 'N13' and 'N15' and a piece without
            // ':' comes back alone.
            var strLog = string.Empty;
            List<string> lstReturn = new List<string>();
            try
            {
                var charSeparators = new[] {":"};
                lstReturn = formula.Split(charSeparators, StringSplitOptions.RemoveEmptyEntries).ToList();
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (strLog.Length > 0)
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();

            return lstReturn;
        }
        #endregion

        private ExcelDatasetHeading getExcelDatasetHeading(object[,] arrDatas,
            ref ExcelDatasets excelDatasets,
            out string sErrMsg,
            ICallBackAgent xCallBackAgent)
        {
            // Turns one dataset's heading cells into an ExcelDatasetHeading. Normal passes an
            // 8-row, two-column block (seven headings plus the Value/Quality row) and reads down
            // the column where the name was found; transposed passes one row of seven cells.
            // Missing or unparsable times, and in the normal layout an over-long average period,
            // return null with sErrMsg set; a wrong block size, start after end or any exception
            // is thrown with the routine suffix.
            var strLog = "";

            sErrMsg = "";

            var sDSName = "";
            // Times default to now and are overwritten by the Start and End cells.
            var timeStart = DateTime.Now;
            var timeEnd = DateTime.Now;
            var dAvgPeriod = 0.0d;
            var sNote1 = "";
            var sNote2 = "";
            var sNote3 = "";

            ExcelDatasetHeading datesetheading = null;
            try
            {
                if (arrDatas == null) goto theOut;
                if (ExcelType == HistDataExcelTypeEnum.Normal)
                {
                    // Eight rows: the seven dataset headings plus the Value/Quality row.
                    if (arrDatas.GetLength(0) != 8)
                    {
                        strLog = Resources.ErrorRowCountOfDatasets;
                        goto theOut;
                    }

                    //Array has blank cells, so we can't use GetLongLength(0) to return how many rows needed to read.
                    var iCol = 0;
                    for (var i = 1; i <= arrDatas.GetLength(0); i++)
                    for (var j = 1; j <= arrDatas.GetLength(1); j++)
                    {
                        // The switch is on the row number, so each row is interpreted by its
                        // heading position.
                        switch (i)
                        {
                            //dataset name
                            case 1:
                                if (arrDatas[i, j] == null || string.IsNullOrEmpty(arrDatas[i, j].ToString()))
                                    continue;
                                sDSName = arrDatas[i, j].ToString();
                                // iCol remembers the name column and rows 2 to 7 are read there.
                                // With no name in row 1, iCol stays 0, the next read falls outside
                                // the 1-based array and the exception is rethrown from the end of
                                // the method.
                                iCol = j;
                                continue;
                            //Timestart
                            case 2:
                                if (arrDatas[i, iCol] == null || string.IsNullOrEmpty(arrDatas[i, iCol].ToString()))
                                {
                                    if (xCallBackAgent != null)
                                        xCallBackAgent.SendMessage(string.Format(
                                            Resources.StartDateTimeIsEmptyDatasetName, sDSName));
                                    sErrMsg = string.Format(Resources.StartDateTimeIsEmptyDatasetName, sDSName);
                                    goto theOut;
                                }

                                try
                                {
                                    // Convert.ToDateTime takes DateTime values as Excel returns
                                    // them, and parses text with the current culture.
                                    timeStart = Convert.ToDateTime(arrDatas[i, iCol]);
                                }
                                catch (Exception)
                                {
                                    sErrMsg = string.Format(Resources.StringIsNotAValidDateTimeOf,
                                        arrDatas[i, iCol], sDSName);
                                    goto theOut;
                                }

                                continue;
                            //Timeend.
                            case 3:
                                if (arrDatas[i, iCol] == null || string.IsNullOrEmpty(arrDatas[i, iCol].ToString()))
                                {
                                    if (xCallBackAgent != null)
                                        xCallBackAgent.SendMessage(string.Format(
                                            Resources.EndDateTimeIsEmptyDatasetName, sDSName));
                                    sErrMsg = string.Format(Resources.EndDateTimeIsEmptyDatasetName, sDSName);
                                    goto theOut;
                                }

                                try
                                {
                                    timeEnd = Convert.ToDateTime(arrDatas[i, iCol]);
                                }
                                catch (Exception)
                                {
                                    sErrMsg = string.Format(Resources.StringIsNotAValidDateTimeOf,
                                        arrDatas[i, iCol], sDSName);
                                    goto theOut;
                                }

                                // A start after the end is thrown as an exception rather than
                                // returned in sErrMsg.
                                if (timeStart.CompareTo(timeEnd) > 0)
                                {
                                    strLog = string.Format(Resources.TheStartTimeIsLaterThanTheEndTimeOf, sDSName);
                                    goto theOut;
                                }

                                continue;

                            //AvgPeriod
                            case 4:
                                // h is the span in hours from OADate day fractions: 08:00 to 14:00
                                // on one day is 0.25 × 24 = 6. A cell value differing from h by
                                // more than 1e-8 is replaced by h, so a typed 5 becomes 6 and an
                                // empty cell gives 6.
                                var h = (timeEnd.ToOADate() - timeStart.ToOADate()) * 24;
                                if (arrDatas[i, iCol] == null || string.IsNullOrEmpty(arrDatas[i, iCol].ToString()))
                                {
                                    dAvgPeriod = h;
                                }
                                else
                                {
                                    dAvgPeriod = Convert.ToDouble(arrDatas[i, iCol]);
                                    if (Math.Abs(h - dAvgPeriod) > 0.00000001) dAvgPeriod = h;
                                }

                                // Spans above AOLConstants.MaxDatasetIntervalHourFromExcel are
                                // rejected through sErrMsg.
                                if (dAvgPeriod > AOLConstants.MaxDatasetIntervalHourFromExcel)
                                {
                                    sErrMsg = string.Format(Resources.TheAveragePeriodOfDatasetHoursExceedsMaximumValueHours, sDSName, dAvgPeriod.ToString(), AOLConstants.MaxDatasetIntervalHourFromExcel.ToString());
                                    goto theOut;
                                }

                                continue;

                            //Note1
                            case 5:
                                if (arrDatas[i, iCol] == null || string.IsNullOrEmpty(arrDatas[i, iCol].ToString()))
                                {
                                    sNote1 = "";
                                    continue;
                                }

                                sNote1 = arrDatas[i, iCol].ToString();
                                continue;
                            //Note2
                            case 6:
                                if (arrDatas[i, iCol] == null || string.IsNullOrEmpty(arrDatas[i, iCol].ToString()))
                                {
                                    sNote2 = "";
                                    continue;
                                }

                                sNote2 = arrDatas[i, iCol].ToString();
                                continue;
                            //Note3
                            case 7:
                                if (arrDatas[i, iCol] == null || string.IsNullOrEmpty(arrDatas[i, iCol].ToString()))
                                    sNote3 = "";
                                else
                                    sNote3 = arrDatas[i, iCol].ToString();
                                break;
                        }
                    }
                }
                else if (ExcelType == HistDataExcelTypeEnum.Transpose)
                {
                    // Transposed: exactly the seven heading columns of one dataset row.
                    if (arrDatas.GetLength(1) != 7)
                    {
                        strLog = Resources.ExperiencingIncorrectColumnCountOfDatasets;
                        goto theOut;
                    }

                    for (var i = 1; i <= arrDatas.GetLength(0); i++)
                    for (var j = 1; j <= arrDatas.GetLength(1); j++)
                    {
                        // Switch on the column number; if several rows are passed, later rows
                        // overwrite earlier values.
                        switch (j)
                        {
                            //dataset name
                            case 1:
                                if (arrDatas[i, j] == null || string.IsNullOrEmpty(arrDatas[i, j].ToString()))
                                    continue;
                                sDSName = arrDatas[i, j].ToString();
                                continue;
                            //Timestart
                            case 2:
                                if (arrDatas[i, j] == null || string.IsNullOrEmpty(arrDatas[i, j].ToString()))
                                {
                                    if (xCallBackAgent != null)
                                        xCallBackAgent.SendMessage(string.Format(
                                            Resources.StartDateTimeIsEmptyDatasetName, sDSName));
                                    sErrMsg = string.Format(Resources.StartDateTimeIsEmptyDatasetName, sDSName);
                                    goto theOut;
                                }

                                try
                                {
                                    timeStart = Convert.ToDateTime(arrDatas[i, j]);
                                }
                                catch (Exception)
                                {
                                    sErrMsg = string.Format(Resources.StringIsNotAValidDateTimeOf,
                                        arrDatas[i, j], sDSName);
                                    goto theOut;
                                }

                                continue;
                            //Timeend.
                            case 3:
                                if (arrDatas[i, j] == null || string.IsNullOrEmpty(arrDatas[i, j].ToString()))
                                {
                                    if (xCallBackAgent != null)
                                        xCallBackAgent.SendMessage(string.Format(
                                            Resources.EndDateTimeIsEmptyDatasetName, sDSName));
                                    sErrMsg = string.Format(Resources.EndDateTimeIsEmptyDatasetName, sDSName);
                                    goto theOut;
                                }

                                try
                                {
                                    timeEnd = Convert.ToDateTime(arrDatas[i, j]);
                                }
                                catch (Exception)
                                {
                                    sErrMsg = string.Format(Resources.StringIsNotAValidDateTimeOf,
                                        arrDatas[i, j], sDSName);
                                    goto theOut;
                                }

                                if (timeStart.CompareTo(timeEnd) > 0)
                                {
                                    strLog = string.Format(Resources.TheStartTimeIsLaterThanTheEndTimeOf, sDSName);
                                    goto theOut;
                                }

                                continue;

                            //AvgPeriod
                            case 4:
                                // Same span rule as the normal branch, without the maximum-period
                                // check.
                                var h = (timeEnd.ToOADate() - timeStart.ToOADate()) * 24;
                                if (arrDatas[i, j] == null || string.IsNullOrEmpty(arrDatas[i, j].ToString()))
                                {
                                    dAvgPeriod = h;
                                    continue;
                                }

                                dAvgPeriod = Convert.ToDouble(arrDatas[i, j]);
                                if (Math.Abs(h - dAvgPeriod) > 0.00000001) dAvgPeriod = h;
                                continue;

                            //Note1
                            case 5:
                                if (arrDatas[i, j] == null || string.IsNullOrEmpty(arrDatas[i, j].ToString()))
                                {
                                    sNote1 = "";
                                    continue;
                                }

                                sNote1 = arrDatas[i, j].ToString();
                                continue;
                            //Note2
                            case 6:
                                if (arrDatas[i, j] == null || string.IsNullOrEmpty(arrDatas[i, j].ToString()))
                                {
                                    sNote2 = "";
                                    continue;
                                }

                                sNote2 = arrDatas[i, j].ToString();
                                continue;
                            //Note3
                            case 7:
                                if (arrDatas[i, j] == null || string.IsNullOrEmpty(arrDatas[i, j].ToString()))
                                    sNote3 = "";
                                else
                                    sNote3 = arrDatas[i, j].ToString();
                                break;
                        }
                    }
                }

                // Always null at this point, so a heading is built from the collected fields
                // whenever no earlier exit was taken.
                if (datesetheading == null)
                {
                    datesetheading = new ExcelDatasetHeading();
                    datesetheading.DatasetName = sDSName;
                    datesetheading.StartDateTime = timeStart;
                    datesetheading.EndDateTime = timeEnd;
                    datesetheading.AveragePeriod = dAvgPeriod;
                    datesetheading.Note1 = sNote1;
                    datesetheading.Note2 = sNote2;
                    datesetheading.Note3 = sNote3;
                }
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            theOut:
            if (strLog.Length > 0)
            {
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();
                throw new Exception(strLog);
            }

            return datesetheading;
        }

        /// <summary>
        /// Collects one TagValueQuality per quality cell that holds text, converted to G or B;
        /// ReadExcelDatasetsNames only uses the count to mark whether a dataset has data. Normal
        /// treats odd columns as values and even columns as quality, and its added entries carry
        /// only the quality. Transposed walks value/quality pairs 2j − 1 and 2j down every row and
        /// also fills the value string of numeric cells.
        /// </summary>
        private string getExcelDataRow(object[,] arrDatasets, out List<TagValueQuality> listTimestamp)
        {
            var strLog = "";

            var timeStart = DateTime.Now;
            var timeEnd = DateTime.Now;
            listTimestamp = new List<TagValueQuality>();

            try
            {
                if (arrDatasets == null) goto theOut;

                if (ExcelType == HistDataExcelTypeEnum.Normal)
                {
                    var tagValueInfo = new TagValueQuality();
                    for (var i = 1; i <= arrDatasets.GetLength(0); i++)
                    for (var j = 1; j <= arrDatasets.GetLength(1); j++)
                    {
                        double dvalue = 0;
                        var svalue = "";
                        tagValueInfo = new TagValueQuality();
                        //Quality
                        if (j % 2 == 0)
                        {
                            //Just return values.
                            if (arrDatasets[i, j] != null && arrDatasets[i, j].GetType().Name == @"String")
                            {
                                //string to string,strValue and quality.
                                svalue = arrDatasets[i, j].ToString();
                                ConvertQuality(svalue, out svalue);
                                tagValueInfo.Quality = svalue;
                                listTimestamp.Add(tagValueInfo);
                            }
                        }
                        //Datavalue
                        else if (j % 2 == 1)
                        {
                            //Just return values.
                            if (arrDatasets[i, j] == null)
                            {
                                tagValueInfo.ValueString = "";
                            }
                            else if (arrDatasets[i, j].GetType().Name == @"Double")
                            {
                                double.TryParse(arrDatasets[i, j].ToString(), out dvalue);
                                tagValueInfo.ValueString = dvalue.ToString(AOLConstants.Culture_enUS);
                            }
                        }
                    }
                }
                else if (ExcelType == HistDataExcelTypeEnum.Transpose)
                {
                    var tagValueInfo = new TagValueQuality();
                    for (var j = 1; j <= arrDatasets.GetLength(1) / 2; j++)
                    {
                        double dvalue = 0;
                        var svalue = "";
                        tagValueInfo = new TagValueQuality();
                        for (var i = 1; i <= arrDatasets.GetLength(0); i++)
                        {
                            tagValueInfo = new TagValueQuality();
                            if (arrDatasets[i, 2 * j - 1] == null)
                            {
                                tagValueInfo.ValueString = "";
                            }
                            else if (arrDatasets[i, 2 * j - 1].GetType().Name == @"Double" ||
                                     double.TryParse(arrDatasets[i, 2 * j - 1].ToString(), out dvalue))
                            {
                                double.TryParse(arrDatasets[i, 2 * j - 1].ToString(), out dvalue);
                                tagValueInfo.ValueString = dvalue.ToString(AOLConstants.Culture_enUS);
                            }

                            //Just return values.
                            if (arrDatasets[i, 2 * j] != null && arrDatasets[i, 2 * j].GetType().Name == @"String")
                            {
                                //string to string,strValue and quality.
                                svalue = arrDatasets[i, 2 * j].ToString();
                                ConvertQuality(svalue, out svalue);
                                tagValueInfo.Quality = svalue;
                                listTimestamp.Add(tagValueInfo);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            theOut:
            if (strLog.Length > 0)
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();

            return strLog;
        }

        //Get the values and qualities of every tag and fill the data rows
        private string getExcelDataRow(ICallBackAgent xCallBackAgent, object[,] arrDatasets,
            Dictionary<int, TagForPlantDataImport> m_dicTagsClass, ref ExcelDatasets excelDatasets, out string sErrMsg)
        {
            // Fills excelDatasets.m_lstExcelDataRow with one row per tag, pairing the tag at key m
            // − 1 with row m (normal) or column pair m (transposed) of the data block. For each
            // dataset it stores the value and a G/B quality, sending warnings through the
            // callback. Manual tags and Formula tags without a parsed formula must hold one value
            // in every dataset, which becomes the row's Formula. Structural problems are returned;
            // a bad cell goes to sErrMsg and stops processing.
            var strLog = "";

            var timeStart = DateTime.Now;
            var timeEnd = DateTime.Now;

            var sTagsName = "";
            var sTagDescription = "";
            var sTagUOM = "";
            var sTagType = "";
            var datatype = 2;

            sErrMsg = "";
            var strFormulaName = string.Empty;
            var isConstFormula = false;

            try
            {
                if (arrDatasets == null || m_dicTagsClass == null || excelDatasets == null) goto theOut;
                if (xCallBackAgent != null) xCallBackAgent.SendMessage(Resources.GettingDataRows);
                TagFormula tagFormula;
                if (ExcelType == HistDataExcelTypeEnum.Normal)
                {
                    // Normal: at least one data row per tag; surplus rows are ignored.
                    if (arrDatasets.GetLength(0) < m_dicTagsClass.Count)
                    {
                        strLog = Resources.ExperiencingIncorrectCountsOfTagsAndDatasets;
                        goto theOut;
                    }

                    // Builds the formula list if neither getTagsDicValue nor the caller has.
                    if (m_lstTagsFormula == null)
                    {
                        if (_dicDatasetsNames == null)
                            ReadExcelDatasetsNames(xCallBackAgent);
                        m_lstTagsFormula = GetListFormulaTag(m_ExcelRange.DatasetRow, m_ExcelRange.Row,
                            m_ExcelRange.DatasetCol, _dicDatasetsNames.Count);
                    }

                    // Dataset names in dictionary order; index picks the name for messages as the
                    // columns advance.
                    var lstDataNames = new List<string>();
                    foreach (var item in _dicDatasetsNames) lstDataNames.Add(item.Key);
                    var tagValueInfo = new TagValueQuality();
                    for (var m = 1; m <= m_dicTagsClass.Count; m++) //i :Tags Index
                    {
                        ExcelDataRow branchExcelData = null;
                        //Get Tag attribute
                        if (m_dicTagsClass[m - 1] != null)
                        {
                            isConstFormula = false;
                            datatype = 2;
                            sTagsName = m_dicTagsClass[m - 1].TagName;
                            sTagDescription = m_dicTagsClass[m - 1].Description;
                            sTagUOM = m_dicTagsClass[m - 1].DcsImsUnits;
                            sTagType = m_dicTagsClass[m - 1].TagType;
                            // In the normal layout SSD, Average and Local GUI tags are skipped
                            // entirely: no data row is added for them.
                            if (sTagType.Equals("SSD", StringComparison.InvariantCultureIgnoreCase) ||
                                sTagType.Equals("Average", StringComparison.InvariantCultureIgnoreCase) ||
                                sTagType.Equals("Local GUI", StringComparison.InvariantCultureIgnoreCase))
                                continue;
                            datatype = m_dicTagsClass[m - 1].ValueDataType;

                            // Manual tags, and Formula tags with no parsed formula, are checked
                            // later for one value across datasets.
                            if (sTagType.Equals("Formula", StringComparison.InvariantCultureIgnoreCase) &&
                                !m_lstTagsFormula.Exists(p => p.TagName == sTagsName) ||
                                sTagType.Equals("Manual", StringComparison.InvariantCultureIgnoreCase))
                                isConstFormula = true;
                        }

                        if (branchExcelData == null)
                        {
                            branchExcelData = new ExcelDataRow
                            {
                                TagName = sTagsName,
                                Description = sTagDescription,
                                UOM = sTagUOM,
                                TagType = sTagType,
                                DataType = datatype
                            };
                        }

                        //Get Tag Data
                        var index = 0;
                        var bForceBadQuality = false;
                        // Columns alternate value (odd) and quality (even); index counts pairs and
                        // selects the dataset name for messages.
                        for (var j = 1; j <= arrDatasets.GetLength(1); j++)
                        {
                            double dvalue = 0;
                            var svalue = "";
                            //Data datavalue
                            if (j % 2 == 1)
                            {
                                bForceBadQuality = false;
                                tagValueInfo = new TagValueQuality();
                                // Null cells are written back into the array as empty strings
                                // before ToString is used.
                                if (arrDatasets[m, j] == null) arrDatasets[m, j] = "";

                                if (branchExcelData.DataType == 2)
                                {
                                    if (double.TryParse(arrDatasets[m, j].ToString(), out dvalue))
                                        tagValueInfo.ValueString = dvalue.ToString(AOLConstants.Culture_enUS);
                                    else
                                    {
                                        // An unparsable numeric cell, including an empty one, is
                                        // stored as 1e35 formatted in the current culture. When a
                                        // callback agent is given, a warning is sent (not for
                                        // Local GUI tags) and the quality is forced to B.
                                        tagValueInfo.ValueString = 1e35.ToString();
                                        if (xCallBackAgent != null)
                                        {
                                            if (string.Compare(sTagType, "Local GUI", true) != 0)
                                            {
                                                xCallBackAgent.SendMessage(Resources.Warning);
                                                var sMesg = string.Format(
                                                    Resources.ValueOfTagDatasetCannotBeParsedAsADoubleItIsTreatedAsDataMissingWithBadQuality,
                                                    arrDatasets[m, j].ToString(), branchExcelData.TagName,
                                                    lstDataNames[index]);
                                                xCallBackAgent.SendMessage(sMesg);
                                            }

                                            bForceBadQuality = true;
                                        }
                                    }
                                }
                                else if (branchExcelData.DataType == 4)
                                {
                                    // String values are limited to 79 characters by
                                    // CheckStringLength.
                                    var str = CheckStringLength(arrDatasets[m, j].ToString(), "Value", 80);
                                    if (str != null && str.Length > 0)
                                    {
                                        sErrMsg = string.Format(
                                            Resources.PleaseFixThisErrorFirstThenTryToImport, str);
                                        goto theOut;
                                    }

                                    tagValueInfo.ValueString = arrDatasets[m, j].ToString();
                                }
                            }
                            //Data Quality
                            else if (j % 2 == 0)
                            {
                                string s;
                                if (bForceBadQuality)
                                {
                                    s = "B";
                                }
                                else
                                {
                                    if (arrDatasets[m, j] == null) arrDatasets[m, j] = "";
                                    s = arrDatasets[m, j].ToString();
                                    // ConvertQuality returns a warning for anything but exactly
                                    // 'Good' or 'Bad', and the quality becomes B.
                                    var t = ConvertQuality(s, out s);
                                    if (t.Length > 0 && xCallBackAgent != null)
                                    {
                                        xCallBackAgent.SendMessage(Resources.Warning);
                                        t = string.Format(Resources.QualityOfTagDatasetIsBad, s,
                                            branchExcelData.TagName, lstDataNames[index]);
                                        xCallBackAgent.SendMessage(t);
                                    }
                                }

                                // A Manual tag with bad quality keeps the entry but loses its
                                // value.
                                if (sTagType.Equals("Manual", StringComparison.InvariantCultureIgnoreCase) &&
                                    s == "B")
                                {
                                    if (xCallBackAgent != null)
                                    {
                                        xCallBackAgent.SendMessage(Resources.Warning);
                                        xCallBackAgent.SendMessage(
                                            string.Format(
                                                Resources
                                                    .QualityOfManualTagDatasetHasToBeGoodItsValueWillNotBeImported,
                                                branchExcelData.TagName, lstDataNames[index]));
                                    }

                                    tagValueInfo.ValueString = string.Empty;
                                }

                                // A value with an empty quality stops processing through sErrMsg.
                                if (!string.IsNullOrEmpty(tagValueInfo.ValueString) && string.IsNullOrEmpty(s))
                                {
                                    sErrMsg = string.Format(Resources.QualityStringCannotBeBlankTagNameDatasetName,
                                        sTagsName, lstDataNames[index]);
                                    goto theOut;
                                }

                                tagValueInfo.Quality = s;
                                branchExcelData.m_lstTagValueQuality.Add(tagValueInfo);
                                // index advances once per value/quality pair, so it tracks the
                                // dataset.
                                index++;
                            }
                        } //get tag data by row.

                        if (branchExcelData != null)
                        {
                            if (isConstFormula)
                            {
                                //Get const value or manual tag's value
                                var formula = string.Empty;
                                // Inconsistent values across datasets are returned as an error,
                                // ending the whole import.
                                if (!CheckConstantFormula(branchExcelData.m_lstTagValueQuality, out formula))
                                {
                                    if (sTagType.Equals("Formula", StringComparison.InvariantCultureIgnoreCase))
                                        strLog = string.Format(Resources.TheFormulaOfFormulaTagIsInconsistent,
                                            sTagsName);
                                    else
                                        strLog = string.Format(Resources.TheValueOfManualTagIsInconsistent,
                                            sTagsName);
                                    goto theOut;
                                }

                                branchExcelData.Formula = formula;
                            }

                            // Formula tags with a parsed formula get the bracketed-name formula
                            // from the list.
                            if (sTagType.Equals("Formula", StringComparison.InvariantCultureIgnoreCase) &&
                                !isConstFormula)
                            {
                                if (m_lstTagsFormula.Exists(p => p.TagName == sTagsName))
                                {
                                    tagFormula = m_lstTagsFormula.Find(p => p.TagName == sTagsName);
                                    branchExcelData.Formula = tagFormula.Formula;
                                }
                            }

                            excelDatasets.m_lstExcelDataRow.Add(branchExcelData);
                        }
                    }
                }
                else if (ExcelType == HistDataExcelTypeEnum.Transpose)
                {
                    // Transposed: exactly two columns per tag.
                    if (arrDatasets.GetLength(1) != m_dicTagsClass.Count * 2)
                    {
                        strLog = Resources.ExperiencingIncorrectCountsOfTagsAndDatasets;
                        goto theOut;
                    }

                    if (m_lstTagsFormula == null)
                    {
                        if (_dicDatasetsNames == null)
                            ReadExcelDatasetsNames(xCallBackAgent);
                        // DatasetCol + 7 is the first value column, past the seven dataset heading
                        // columns.
                        m_lstTagsFormula = GetListFormulaTag(m_ExcelRange.DatasetCol + 7, m_ExcelRange.Col,
                            m_ExcelRange.DatasetRow, _dicDatasetsNames.Count);
                    }

                    var lstDataNames = new List<string>();
                    foreach (var item in _dicDatasetsNames) lstDataNames.Add(item.Key);

                    var tagValueInfo = new TagValueQuality();
                    // Column pair m belongs to the tag at key m − 1, and each row of the block is
                    // one dataset. No tag types are skipped in this branch.
                    for (var m = 1; m <= arrDatasets.GetLength(1) / 2; m++)
                    {
                        ExcelDataRow branchExcelData = null;
                        //Get Tag attribute
                        if (m_dicTagsClass[m - 1] != null)
                        {
                            isConstFormula = false;
                            datatype = 2;
                            sTagsName = m_dicTagsClass[m - 1].TagName;
                            sTagDescription = m_dicTagsClass[m - 1].Description;
                            sTagUOM = m_dicTagsClass[m - 1].DcsImsUnits;
                            sTagType = m_dicTagsClass[m - 1].TagType;
                            datatype = m_dicTagsClass[m - 1].ValueDataType;

                            if (sTagType.Equals("Formula", StringComparison.InvariantCultureIgnoreCase) &&
                                !m_lstTagsFormula.Exists(p => p.TagName == sTagsName) ||
                                sTagType.Equals("Manual", StringComparison.InvariantCultureIgnoreCase))
                                isConstFormula = true;
                        }

                        if (branchExcelData == null)
                        {
                            branchExcelData = new ExcelDataRow
                            {
                                TagName = sTagsName,
                                Description = sTagDescription,
                                UOM = sTagUOM,
                                TagType = sTagType,
                                DataType = datatype
                            };
                        }

                        //Get Data
                        var bForceBadQuality = false;
                        var index = 0;
                        for (var i = 1; i <= arrDatasets.GetLength(0); i++)
                        {
                            double dvalue = 0;
                            var svalue = "";
                            //Data datavalue
                            bForceBadQuality = false;
                            tagValueInfo = new TagValueQuality();
                            // Same null replacement and parsing rules as the normal branch,
                            // applied to column 2m − 1.
                            if (arrDatasets[i, 2 * m - 1] == null) arrDatasets[i, 2 * m - 1] = "";

                            if (branchExcelData.DataType == 2)
                            {
                                if (double.TryParse(arrDatasets[i, 2 * m - 1].ToString(), out dvalue))
                                    tagValueInfo.ValueString = dvalue.ToString(AOLConstants.Culture_enUS);
                                else
                                {
                                    tagValueInfo.ValueString = 1e35.ToString();
                                    if (xCallBackAgent != null)
                                    {
                                        if (string.Compare(sTagType, "Local GUI", true) != 0)
                                        {
                                            xCallBackAgent.SendMessage(Resources.Warning);
                                            var sMesg = string.Format(
                                                Resources.ValueOfTagDatasetCannotBeParsedAsADoubleItIsTreatedAsDataMissingWithBadQuality,
                                                arrDatasets[i, 2 * m - 1].ToString(), branchExcelData.TagName,
                                                lstDataNames[index]);
                                            xCallBackAgent.SendMessage(sMesg);
                                        }

                                        bForceBadQuality = true;
                                    }
                                }
                            }
                            else if (branchExcelData.DataType == 4)
                            {
                                var str = CheckStringLength(arrDatasets[i, 2 * m - 1].ToString(), "Value", 80);
                                if (str != null && str.Length > 0)
                                {
                                    sErrMsg = string.Format(Resources.PleaseFixThisErrorFirstThenTryToImport,
                                        str);
                                    goto theOut;
                                }

                                tagValueInfo.ValueString = arrDatasets[i, 2 * m - 1].ToString();
                            }

                            //Data Quality
                            string s;
                            if (bForceBadQuality)
                            {
                                s = "B";
                            }
                            else
                            {
                                if (arrDatasets[i, 2 * m] == null) arrDatasets[i, 2 * m] = "";
                                s = arrDatasets[i, 2 * m].ToString();
                                var t = ConvertQuality(s, out s);
                                if (t.Length > 0 && xCallBackAgent != null)
                                {
                                    xCallBackAgent.SendMessage(Resources.Warning);
                                    t = string.Format(Resources.QualityOfTagDatasetIsBad, s, branchExcelData.TagName,
                                        lstDataNames[index]);
                                    xCallBackAgent.SendMessage(t);
                                }
                            }

                            // A Manual tag with bad quality keeps the entry but loses its value,
                            // as in the normal branch.
                            if (sTagType.Equals("Manual", StringComparison.InvariantCultureIgnoreCase) && s == "B")
                            {
                                if (xCallBackAgent != null)
                                {
                                    xCallBackAgent.SendMessage(Resources.Warning);
                                    xCallBackAgent.SendMessage(string.Format(
                                        Resources.QualityOfManualTagDatasetHasToBeGoodItsValueWillNotBeImported,
                                        branchExcelData.TagName, lstDataNames[index]));
                                }

                                tagValueInfo.ValueString = string.Empty;
                            }

                            if (!string.IsNullOrEmpty(tagValueInfo.ValueString) && string.IsNullOrEmpty(s))
                            {
                                sErrMsg = string.Format(Resources.QualityStringCannotBeBlankTagNameDatasetName,
                                    sTagsName, lstDataNames[index]);
                                goto theOut;
                            }

                            tagValueInfo.Quality = s;
                            branchExcelData.m_lstTagValueQuality.Add(tagValueInfo);
                            index++;
                        } //transpose by row

                        if (branchExcelData != null)
                        {
                            if (isConstFormula)
                            {
                                //Get const value or manual tag's value
                                var formula = string.Empty;
                                if (!CheckConstantFormula(branchExcelData.m_lstTagValueQuality, out formula))
                                {
                                    if (sTagType.Equals("Formula", StringComparison.InvariantCultureIgnoreCase))
                                        strLog = string.Format(Resources.TheFormulaOfFormulaTagIsInconsistent,
                                            sTagsName);
                                    else
                                        strLog = string.Format(Resources.TheValueOfManualTagIsInconsistent,
                                            sTagsName);
                                    goto theOut;
                                }

                                branchExcelData.Formula = formula;
                            }

                            if (sTagType.Equals("Formula", StringComparison.InvariantCultureIgnoreCase) &&
                                !isConstFormula)
                            {
                                if (m_lstTagsFormula.Exists(p => p.TagName == sTagsName))
                                {
                                    tagFormula = m_lstTagsFormula.Find(p => p.TagName == sTagsName);
                                    branchExcelData.Formula = tagFormula.Formula;
                                }
                            }

                            excelDatasets.m_lstExcelDataRow.Add(branchExcelData);
                        }
                    }
                }

                if (xCallBackAgent != null) xCallBackAgent.SendMessage(Resources.GotDataRows);
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            theOut:
            if (strLog.Length > 0)
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();

            return strLog;
        }

        /// <summary>
        /// Returns true when every value after the first non-empty one matches it ignoring case,
        /// and hands back that first non-empty value. Leading empty values are skipped, but later
        /// ones count as a mismatch: ['', '5', '5'] gives true with '5', while ['5', '', '5'] gives
        /// false. An empty list gives true with ''.
        /// </summary>
        private bool CheckConstantFormula(List<TagValueQuality> lstTagsRawData, out string formula)
        {
            var bReturn = true;
            formula = string.Empty;
            try
            {
                foreach (var item in lstTagsRawData)
                {
                    if (string.IsNullOrEmpty(formula))
                    {
                        formula = item.ValueString;
                    }
                    else
                    {
                        if (!formula.Equals(item.ValueString, StringComparison.InvariantCultureIgnoreCase))
                        {
                            bReturn = false;
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return bReturn;
        }

        /// <summary>
        /// Turn string quality to char type quality.
        /// </summary>
        /// <param name="strSource"></param>
        /// <param name="strOutput"></param>
        /// <returns></returns>
        private string ConvertQuality(string strSource, out string strOutput)
        {
            // Maps exactly 'Good' to G and 'Bad' to B; anything else, including 'good', an empty
            // cell or null, becomes B and returns a warning text that callers turn into a callback
            // message.
            var strLog = "";
            strOutput = "B";
            try
            {
                switch (strSource)
                {
                    case "Good":
                        strOutput = "G";
                        break;
                    case "Bad":
                        strOutput = "B";
                        break;
                    default:
                        strOutput = "B";
                        strLog = Resources.BadValue;
                        break;
                }
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (strLog.Length > 0)
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();

            return strLog;
        }

        /// <summary>
        /// Write OPCi tags to Excel file.
        /// </summary>
        /// <param name="sFileContent"></param>
        public string WriteTagsToExcel(string sFileContent)
        {
            var strLog = "";
            try
            {
                #region Open this excel if is null

                if (m_app == null)
                {
                    strLog = TryOpenExcel(null, out bool bSuccess, out bool bStart, out bool bFinished);

                    if (strLog != "")
                    {
                        strLog = strLog + "\r\n" + Resources.OpenFileFailed;
                        goto theOut;
                    }

                    if (!bSuccess)
                    {
                        strLog = Resources.OpenFileFailed;
                        goto theOut;
                    }
                }

                #endregion

                // The range lookup serves only as a format check here; the write positions are
                // fixed.
                if (m_ExcelRange == null)
                    m_ExcelRange = GetExcelRange(null);
                if (m_ExcelRange == null)
                {
                    strLog = Resources.UnrecognizedHeadingPleaseCheck;
                    goto theOut;
                }

                if (m_ExcelRange.Row == 0 && m_ExcelRange.Col == 0)
                {
                    strLog = Resources.UnrecognizedFormatPleaseCheck;
                    goto theOut;
                }

                object cell = null;
                // Empty lines are removed before counting, so blank lines do not count toward the
                // three skipped lines.
                var lines = sFileContent.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                for (var i = 3; i < lines.Length; i++)
                {
                    var elementArray = lines[i].Split(';');
                    for (var j = 0; j < elementArray.Length; j++)
                    {
                        cell = m_workSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null, m_workSheet,
                            new object[] { i + 8, j + 3 });
                        object borders;
                        if (j == 3)
                        {
                            var strArray = new string[50];
                            strLog = AOLLists.GetArray(AOLConstListEnum.TAGTYPE, out strArray);
                            // A non-numeric field or an index outside the array throws and ends
                            // the method with the exception text.
                            elementArray[j] = strArray[Convert.ToInt32(elementArray[j])];
                        }

                        cell.GetType().InvokeMember("Value", BindingFlags.SetProperty, null, cell,
                            new object[] { elementArray[j].Replace("\"\"", "") });
                        borders = cell.GetType().InvokeMember("Borders", BindingFlags.GetProperty, null, cell, null);
                        borders.GetType().InvokeMember("LineStyle", BindingFlags.SetProperty, null, borders,
                            new object[] { 1 });

                        if (j == 0 || j == 4)
                        {
                            var interior = cell.GetType()
                                .InvokeMember("Interior", BindingFlags.GetProperty, null, cell, null);
                            interior.GetType().InvokeMember("Color", BindingFlags.SetProperty, null, interior,
                                new object[] { 14540253 });
                        }
                    }
                }

                // Saves the workbook opened by TryOpenExcel under its own name.
                m_workbook.GetType().InvokeMember("Save", BindingFlags.InvokeMethod, null, m_workbook, null);
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            theOut:
            if (strLog.Length > 0)
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();

            return strLog;
        }

        /// <summary>
        /// Write OPC tags to excel file.
        /// </summary>
        /// <param name="xCallBackAgent"></param>
        /// <param name="sFileContent"></param>
        public string WriteDataToExcel(ICallBackAgent xCallBackAgent,
            string sExportPathTxt,
            string sExportPathXlsm,
            Dictionary<int, TagForPlantDataImport> m_dicTagsClass,
            ExcelDatasets m_ExcelDatasets,
            out string sFileContent,
            bool Transpose)
        {
            // The export layout is the opposite of the read layout when Transpose is true and the
            // same when false: a sheet read as Normal with Transpose true is written transposed.
            // Any other read layout leaves Wrong, and nothing is written.
            var exceltype = HistDataExcelTypeEnum.Wrong;
            if ((ExcelType == HistDataExcelTypeEnum.Normal && Transpose) ||
                (ExcelType == HistDataExcelTypeEnum.Transpose && !Transpose))
                exceltype = HistDataExcelTypeEnum.Transpose;
            else if ((ExcelType == HistDataExcelTypeEnum.Normal && !Transpose) ||
                     (ExcelType == HistDataExcelTypeEnum.Transpose && Transpose))
                exceltype = HistDataExcelTypeEnum.Normal;


            var StrLog = "";
            sFileContent = "";
            var strTmp = "";
            var str_first = "";
            var str_Second = "";
            var str_formula = "";
            var str_tagName = "";
            var fin_str1 = 0;
            var fin_str3 = 0;
            var fin_str5 = 0;

            var strXlsTypeName = "Excel.Application";

            try
            {
                // Builds the whole sheet as tab-separated text, writes it to sExportPathTxt, then
                // opens that text in a new Excel instance and saves it as a macro-enabled
                // workbook. Formula tags are written as Excel formulas whose [tag] references
                // become the address of that tag's value cell in the exported layout.
                var t = Type.GetTypeFromProgID(strXlsTypeName);
                // Fixed positions of the exported layout. Normal: tag k is on row 9 + k (heading
                // line, six heading lines, Value/Quality line) and dataset d's value column is 13
                // + 2d (11 attributes, an empty column, then pairs). Transposed: dataset d is on
                // row 13 + d and tag k's value column is 8 + 2k.
                var col_Count = 9;
                var inital_Row_from = 13;
                var Data_Row_from = 13;
                var Data_Col_from = 8;

                if (exceltype == HistDataExcelTypeEnum.Wrong)
                {
                    StrLog = StrLog + Resources.ExcelDataInWrongFormatError;
                    goto theOut;
                }

                if (_lstTagHeaders == null) _lstTagHeaders = GetColumnHeadersForTag();
                if (_lstDatasetHeaders == null) _lstDatasetHeaders = GetRowHeadersForDataset();

                // Tag attributes are matched to data rows by name, so tags without a data row
                // do not shift the pairing.
                var dicAllTags = m_dicTagsClass;
                // Re-keyed 0 to n − 1 in data-row order; a row whose name matches no tag falls
                // back to the tag at the same index, and a missing index throws.
                m_dicTagsClass = m_ExcelDatasets.m_lstExcelDataRow
                    .Select((r, k) => new { k, tag = dicAllTags.Values.FirstOrDefault(x => x.TagName == r.TagName) ?? dicAllTags[k] })
                    .ToDictionary(p => p.k, p => p.tag);

                // Seven dataset headings; in the normal layout they form the first seven lines, in
                // the transposed one the first seven columns.
                var dataset_Count = _lstDatasetHeaders.Count; //Dataset row count.
                if (exceltype == HistDataExcelTypeEnum.Normal)
                {
                    #region normalformat

                    strTmp = "";
                    for (var strH = 0; strH < _lstTagHeaders.Count; strH++)
                    {
                        strTmp = strTmp + _lstTagHeaders.ElementAt(strH);
                        strTmp = strTmp + "\t";
                    }

                    // 'Data Set' lands in column 12, and each name is followed by two tabs so
                    // names sit over value columns 13, 15 and so on.
                    strTmp = strTmp + _lstDatasetHeaders[0] + "\t";
                    for (var strH = 0; strH < m_ExcelDatasets.m_lstExcelDatasetHeading.Count; strH++)
                        strTmp = strTmp + m_ExcelDatasets.m_lstExcelDatasetHeading[strH].DatasetName + "\t" + "\t";
                    sFileContent = sFileContent + strTmp;
                    sFileContent = sFileContent + Environment.NewLine;

                    // Eleven tabs keep columns 1 to 11 empty on the other heading lines, so each
                    // heading lands in column 12 under 'Data Set'.
                    str_Second = new string('\t', _lstTagHeaders.Count);
                    for (var strH = 1; strH < dataset_Count; strH++)
                    {
                        strTmp = "";
                        strTmp = strTmp + str_Second;
                        strTmp = strTmp + _lstDatasetHeaders[strH] + "\t";

                        //Start time
                        if (strH == 1)
                            for (var strH1 = 0;
                                strH1 < m_ExcelDatasets.m_lstExcelDatasetHeading.Count;
                                strH1++)
                                strTmp = strTmp + m_ExcelDatasets.m_lstExcelDatasetHeading[strH1].StartDateTime +
                                         "\t" +
                                         "\t";
                        //End time
                        if (strH == 2)
                            for (var strH1 = 0; strH1 < m_ExcelDatasets.m_lstExcelDatasetHeading.Count; strH1++)
                                strTmp = strTmp + m_ExcelDatasets.m_lstExcelDatasetHeading[strH1].EndDateTime + "\t" +
                                         "\t";
                        //Average period
                        if (strH == 3)
                            for (var strH1 = 0; strH1 < m_ExcelDatasets.m_lstExcelDatasetHeading.Count; strH1++)
                                strTmp = strTmp + m_ExcelDatasets.m_lstExcelDatasetHeading[strH1].AveragePeriod + "\t" +
                                         "\t";
                        //Note 1
                        if (strH == 4)
                            for (var strH1 = 0; strH1 < m_ExcelDatasets.m_lstExcelDatasetHeading.Count; strH1++)
                                strTmp = strTmp + m_ExcelDatasets.m_lstExcelDatasetHeading[strH1].Note1 + "\t" + "\t";
                        //Note 2
                        if (strH == 5)
                            for (var strH1 = 0; strH1 < m_ExcelDatasets.m_lstExcelDatasetHeading.Count; strH1++)
                                strTmp = strTmp + m_ExcelDatasets.m_lstExcelDatasetHeading[strH1].Note2 + "\t" + "\t";
                        //Note 3
                        if (strH == 6)
                            for (var strH1 = 0; strH1 < m_ExcelDatasets.m_lstExcelDatasetHeading.Count; strH1++)
                                strTmp = strTmp + m_ExcelDatasets.m_lstExcelDatasetHeading[strH1].Note3 + "\t" + "\t";

                        sFileContent = sFileContent + strTmp;
                        sFileContent = sFileContent + Environment.NewLine;
                    }

                    strTmp = "";
                    // Twelve tabs, then the Value/Quality pairs starting in column 13.
                    strTmp = strTmp + str_Second + "\t";
                    for (var strH = 0; strH < m_ExcelDatasets.m_lstExcelDatasetHeading.Count; strH++)
                        strTmp = strTmp + "Value" + "\t" + "Quality" + "\t";
                    sFileContent = sFileContent + strTmp;
                    sFileContent = sFileContent + Environment.NewLine;

                    for (var strH = 0; strH < m_ExcelDatasets.m_lstExcelDataRow.Count; strH++) //each row
                    {
                        strTmp = "";
                        // Attributes in heading order; the data type is written as its number.
                        strTmp = strTmp + m_dicTagsClass[strH].TagName + "\t";
                        strTmp = strTmp + m_dicTagsClass[strH].Description + "\t";
                        strTmp = strTmp + m_dicTagsClass[strH].DcsImsUnits + "\t";
                        strTmp = strTmp + m_dicTagsClass[strH].TagType + "\t";
                        strTmp = strTmp + m_dicTagsClass[strH].DataSource + "\t";
                        strTmp = strTmp + m_dicTagsClass[strH].LowLimit + "\t";
                        strTmp = strTmp + m_dicTagsClass[strH].UpperLimit + "\t";
                        strTmp = strTmp + m_dicTagsClass[strH].OverrideTag + "\t";
                        strTmp = strTmp + m_dicTagsClass[strH].ValueDataType + "\t";
                        strTmp = strTmp + m_dicTagsClass[strH].OverrideValue + "\t";
                        // The extra tab leaves column 12 empty, so values start in column 13 as in
                        // the heading lines.
                        strTmp = strTmp + m_dicTagsClass[strH].OverrideValueString + "\t" + "\t";

                        for (var strH1 = 0; strH1 < m_ExcelDatasets.m_lstExcelDatasetHeading.Count; strH1++) //each col
                        {
                            var s = "";
                            var temp = "";
                            // A non-formula tag writes its stored value for this dataset.
                            if (!m_ExcelDatasets.m_lstExcelDataRow[strH].TagType
                                .Equals("Formula", StringComparison.InvariantCultureIgnoreCase))
                                s = m_ExcelDatasets.m_lstExcelDataRow[strH].m_lstTagValueQuality[strH1].ValueString;
                            else
                            {
                                //Formula
                                fin_str1 = -1;
                                fin_str3 = -1;
                                var handledStr1 = m_ExcelDatasets.m_lstExcelDataRow[strH].Formula;
                                str_formula = "";
                                str_first = "";
                                while (handledStr1.Length > 0)
                                {
                                    // Walks the formula from one '[...]' to the next: text before
                                    // '[' is copied and the bracketed name is looked up among the
                                    // exported tags ignoring case, becoming that tag's cell in the
                                    // same dataset. An unknown name is copied without brackets.
                                    // '=[A]+[B]' with A and B as tags 0 and 1, dataset 0, gives
                                    // '=M9+M10'.
                                    fin_str1 = handledStr1.IndexOf('[');
                                    fin_str3 = handledStr1.IndexOf(']');
                                    if (fin_str1 < 0 || fin_str3 < 0) break;
                                    str_formula = str_formula + handledStr1.Substring(0, fin_str1);

                                    str_tagName = handledStr1.Substring(fin_str1 + 1, fin_str3 - fin_str1 - 1);
                                    fin_str5 = -1;
                                    for (var j = 0; j < m_ExcelDatasets.m_lstExcelDataRow.Count; j++)
                                    {
                                        if (m_dicTagsClass[j].TagName
                                            .Equals(str_tagName, StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            fin_str5 = j;
                                            break;
                                        }
                                    }

                                    // GetExcelCellStringfromCoordinates takes the row first: 9 +
                                    // tag index for the digits and 13 + 2 × dataset for the
                                    // letters.
                                    if (fin_str5 == -1)
                                        str_first = str_tagName;
                                    else
                                        str_first = GetExcelCellStringfromCoordinates(
                                            col_Count + fin_str5,
                                            inital_Row_from + strH1 * 2);

                                    str_formula = str_formula + str_first;
                                    if (fin_str3 >= handledStr1.Length) break;
                                    handledStr1 = handledStr1.Substring(fin_str3 + 1);
                                }

                                s = str_formula;
                            }

                            // Quality G or B is written as Good or Bad; anything else leaves the
                            // quality column empty.
                            if (string.Compare(m_ExcelDatasets.m_lstExcelDataRow[strH].m_lstTagValueQuality[strH1].Quality,
                                    "G") == 0)
                                temp = "Good";
                            else if (string.Compare(
                                         m_ExcelDatasets.m_lstExcelDataRow[strH].m_lstTagValueQuality[strH1].Quality,
                                         "B") == 0)
                                temp = "Bad";

                            strTmp = strTmp + s + "\t" + temp + "\t";
                        } //each col

                        sFileContent = sFileContent + strTmp;
                        sFileContent = sFileContent + Environment.NewLine;
                    } //each row

                    #endregion
                }
                else if (exceltype == HistDataExcelTypeEnum.Transpose)
                {
                    #region transeformat

                    // Transposed attribute lines: the heading in column 1, seven tabs, then each
                    // tag's value in its value column 8 + 2k, two tabs apart.
                    for (var strH = 0; strH < _lstTagHeaders.Count; strH++)
                    {
                        strTmp = "";
                        strTmp = strTmp + _lstTagHeaders.ElementAt(strH);
                        str_Second = new string('\t', dataset_Count);
                        strTmp = strTmp + str_Second;
                        if (strH == 0)
                            for (var strH1 = 0; strH1 < m_dicTagsClass.Count; strH1++)
                                strTmp = strTmp + m_dicTagsClass[strH1].TagName + "\t" + "\t";
                        else if (strH == 1)
                            for (var strH1 = 0; strH1 < m_dicTagsClass.Count; strH1++)
                                strTmp = strTmp + m_dicTagsClass[strH1].Description + "\t" + "\t";
                        else if (strH == 2)
                            for (var strH1 = 0; strH1 < m_dicTagsClass.Count; strH1++)
                                strTmp = strTmp + m_dicTagsClass[strH1].DcsImsUnits + "\t" + "\t";
                        else if (strH == 3)
                            for (var strH1 = 0; strH1 < m_dicTagsClass.Count; strH1++)
                                strTmp = strTmp + m_dicTagsClass[strH1].TagType + "\t" + "\t";
                        else if (strH == 4)
                            for (var strH1 = 0; strH1 < m_dicTagsClass.Count; strH1++)
                                strTmp = strTmp + m_dicTagsClass[strH1].DataSource + "\t" + "\t";
                        else if (strH == 5)
                            for (var strH1 = 0; strH1 < m_dicTagsClass.Count; strH1++)
                                strTmp = strTmp + m_dicTagsClass[strH1].LowLimit + "\t" + "\t";
                        else if (strH == 6)
                            for (var strH1 = 0; strH1 < m_dicTagsClass.Count; strH1++)
                                strTmp = strTmp + m_dicTagsClass[strH1].UpperLimit + "\t" + "\t";
                        else if (strH == 7)
                            for (var strH1 = 0; strH1 < m_dicTagsClass.Count; strH1++)
                                strTmp = strTmp + m_dicTagsClass[strH1].OverrideTag + "\t" + "\t";
                        else if (strH == 8)
                            for (var strH1 = 0; strH1 < m_dicTagsClass.Count; strH1++)
                                strTmp = strTmp + m_dicTagsClass[strH1].ValueDataType + "\t" + "\t";
                        else if (strH == 9)
                            for (var strH1 = 0; strH1 < m_dicTagsClass.Count; strH1++)
                                strTmp = strTmp + m_dicTagsClass[strH1].OverrideValue + "\t" + "\t";
                        else if (strH == 10)
                            for (var strH1 = 0; strH1 < m_dicTagsClass.Count; strH1++)
                                strTmp = strTmp + m_dicTagsClass[strH1].OverrideValueString + "\t" + "\t";
                        sFileContent = sFileContent + strTmp;
                        sFileContent = sFileContent + Environment.NewLine;
                    }

                    strTmp = "";
                    // Dataset heading row: the seven headings, then Value/Quality pairs from
                    // column 8.
                    for (var strH = 0; strH < _lstDatasetHeaders.Count; strH++)
                    {
                        strTmp = strTmp + _lstDatasetHeaders[strH];
                        strTmp = strTmp + "\t";
                    }

                    for (var strH = 0; strH < m_dicTagsClass.Count; strH++)
                        strTmp = strTmp + "Value" + "\t" + "Quality" + "\t";
                    sFileContent = sFileContent + strTmp;
                    sFileContent = sFileContent + Environment.NewLine;

                    for (var strH = 0; strH < m_ExcelDatasets.m_lstExcelDatasetHeading.Count; strH++)
                    {
                        //row
                        strTmp = "";
                        // One row per dataset, headings first, then each tag's value and quality.
                        strTmp = strTmp + m_ExcelDatasets.m_lstExcelDatasetHeading[strH].DatasetName + "\t";
                        strTmp = strTmp + m_ExcelDatasets.m_lstExcelDatasetHeading[strH].StartDateTime + "\t";
                        strTmp = strTmp + m_ExcelDatasets.m_lstExcelDatasetHeading[strH].EndDateTime + "\t";
                        strTmp = strTmp + m_ExcelDatasets.m_lstExcelDatasetHeading[strH].AveragePeriod + "\t";
                        strTmp = strTmp + m_ExcelDatasets.m_lstExcelDatasetHeading[strH].Note1 + "\t";
                        strTmp = strTmp + m_ExcelDatasets.m_lstExcelDatasetHeading[strH].Note2 + "\t";
                        strTmp = strTmp + m_ExcelDatasets.m_lstExcelDatasetHeading[strH].Note3 + "\t";
                        for (var strH1 = 0; strH1 < m_dicTagsClass.Count; strH1++) //array
                        {
                            var str_result = "";
                            var temp = "";

                            // Data rows are indexed by tag position, matching the re-keyed tag
                            // dictionary.
                            if (!m_ExcelDatasets.m_lstExcelDataRow[strH1].TagType
                                .Equals("Formula", StringComparison.InvariantCultureIgnoreCase))
                                str_result = m_ExcelDatasets.m_lstExcelDataRow[strH1].m_lstTagValueQuality[strH]
                                    .ValueString;
                            else
                            {
                                //Formula
                                fin_str1 = -1;
                                fin_str3 = -1;
                                var handledStr1 = m_ExcelDatasets.m_lstExcelDataRow[strH1].Formula;
                                str_formula = "";
                                str_first = "";
                                while (handledStr1.Length > 0)
                                {
                                    fin_str1 = handledStr1.IndexOf('[');
                                    fin_str3 = handledStr1.IndexOf(']');
                                    if (fin_str1 < 0 || fin_str3 < 0) break;
                                    str_formula = str_formula + handledStr1.Substring(0, fin_str1);

                                    str_tagName = handledStr1.Substring(fin_str1 + 1, fin_str3 - fin_str1 - 1);
                                    fin_str5 = -1;
                                    for (var j = 0; j < m_ExcelDatasets.m_lstExcelDataRow.Count; j++)
                                    {
                                        if (m_dicTagsClass[j].TagName
                                            .Equals(str_tagName, StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            fin_str5 = j;
                                            break;
                                        }
                                    }

                                    // Here the row is 13 + dataset and the column 8 + 2 × tag:
                                    // '=[A]+[B]' with A and B as tags 0 and 1 in dataset 0 gives
                                    // '=H13+J13'.
                                    if (fin_str5 == -1)
                                        str_first = str_tagName;
                                    else
                                        str_first = GetExcelCellStringfromCoordinates(
                                            Data_Row_from + strH,
                                            Data_Col_from + fin_str5 * 2);

                                    str_formula = str_formula + str_first;
                                    if (fin_str3 >= handledStr1.Length) break;
                                    handledStr1 = handledStr1.Substring(fin_str3 + 1);
                                }

                                str_result = str_formula;
                            }

                            if (string.Compare(m_ExcelDatasets.m_lstExcelDataRow[strH1].m_lstTagValueQuality[strH].Quality,
                                    "G") == 0)
                                temp = "Good";
                            else if (string.Compare(
                                         m_ExcelDatasets.m_lstExcelDataRow[strH1].m_lstTagValueQuality[strH].Quality,
                                         "B") == 0)
                                temp = "Bad";

                            strTmp = strTmp + str_result + "\t" + temp + "\t";
                        }

                        sFileContent = sFileContent + strTmp;
                        sFileContent = sFileContent + Environment.NewLine;
                    }

                    #endregion
                }

                // The text is written first; the workbook is produced by reopening it in Excel.
                File.WriteAllText(sExportPathTxt, sFileContent);

                // A separate Excel instance builds the export. The one opened for reading stays
                // referenced by this helper.
                var xlsApp = Activator.CreateInstance(t);
                var xlsBooks = xlsApp.GetType().InvokeMember("Workbooks", BindingFlags.GetProperty, null, xlsApp, null);
                // OpenText arguments: the file, Windows origin, start at row 1, delimited, no text
                // qualifier and consecutive delimiters kept separate; the remaining options are
                // passed as missing.
                var strParameterList = new List<object>
                {
                    sExportPathTxt, XlPlatform.xlWindows, 1, XlTextParsingType.xlDelimited,
                    XlTextQualifier.xlTextQualifierNone, false, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing
                };
                xlsBooks.GetType()
                    .InvokeMember("OpenText", BindingFlags.InvokeMethod, null, xlsBooks, strParameterList.ToArray());

                var xlsWorkbook = xlsApp.GetType()
                    .InvokeMember("ActiveWorkbook", BindingFlags.GetProperty, null, xlsApp, null);

                // The name is passed without its extension together with the macro-enabled
                // workbook format.
                var strFileName = sExportPathXlsm.Substring(0, sExportPathXlsm.LastIndexOf(@"."));
                strParameterList = new List<object>
                {
                    strFileName, XlFileFormat.xlOpenXMLWorkbookMacroEnabled,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing
                };
                xlsWorkbook.GetType().InvokeMember("SaveAs", BindingFlags.InvokeMethod, null, xlsWorkbook,
                    strParameterList.ToArray());

                // Close with SaveChanges false, since SaveAs has already written the workbook.
                strParameterList = new List<object> { false, Type.Missing, Type.Missing };

                xlsWorkbook.GetType()
                    .InvokeMember("Close", BindingFlags.InvokeMethod, null, xlsWorkbook, strParameterList.ToArray());
                xlsApp.GetType().InvokeMember("Quit", BindingFlags.InvokeMethod, null, xlsApp, null);
                // The export instance is quit and its objects released here; the instance used for
                // reading stays with this helper.
                Marshal.ReleaseComObject(xlsWorkbook);
                Marshal.ReleaseComObject(xlsBooks);
                Marshal.ReleaseComObject(xlsApp);
            }
            catch (Exception ex)
            {
                StrLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            theOut:
            if (StrLog.Length > 0)
                StrLog = StrLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();

            return StrLog;
        }

        /// <summary>
        /// Builds an A1 address: digits from row, letters from Column by repeated base-26 steps
        /// with 1-based letters. Column 28: (27 % 26) = 1 gives 'B', (28 − 1) / 26 = 1 gives 'A',
        /// so 'AB'. WriteDataToExcel passes (10, 13) for 'M10'. A column of 0 or less gives just
        /// the digits.
        /// </summary>
        private string GetExcelCellStringfromCoordinates(int row, int Column)
        {
            var strLog = string.Empty;
            var return_value = string.Empty;
            var temp_column = string.Empty;
            var temp_row = string.Empty;
            var temp_char = string.Empty;

            try
            {
                temp_row = row.ToString();
                var iCol = Column;
                while (iCol > 0)
                {
                    var iAlpha = (iCol - 1) % 26;
                    temp_char = Convert.ToChar(65 + iAlpha) + temp_char;
                    iCol = (iCol - iAlpha) / 26;
                }

                return_value = temp_char + temp_row;
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (strLog.Length > 0)
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();
            return return_value;
        }

        /// <summary>
        /// Looks in E1:I2 for the text 'Plant Data from Real Time Data Historian', ignoring case;
        /// when it is absent the unexpected-format message is returned. An empty cell in the area
        /// makes ToString throw before the search ends, and the exception text is returned.
        /// </summary>
        private string checkExcelTemplateFormat()
        {
            var strLog = "";
            try
            {
                //To make sure it is a plant data excel.
                object moCell = m_workSheet.GetType()
                    .InvokeMember("Cells", BindingFlags.GetProperty, null, m_workSheet, new object[] { 1, 5 });
                object moCell1 = m_workSheet.GetType()
                    .InvokeMember("Cells", BindingFlags.GetProperty, null, m_workSheet, new object[] { 2, 9 });
                object oTagString = m_workSheet.GetType().InvokeMember("Range", BindingFlags.GetProperty, null,
                    m_workSheet, new[] { moCell, moCell1 });

                var M_Cell_Info =
                    (object[,])oTagString.GetType().InvokeMember("Value", BindingFlags.GetProperty, null,
                        oTagString,
                        new object[] { XlRangeValueDataType.xlRangeValueDefault });

                var isPlantDataExcel = false;
                for (var i = 1; i <= M_Cell_Info.GetLength(0); i++)
                {
                    for (var j = 1; j <= M_Cell_Info.GetLength(1); j++)
                        if (M_Cell_Info[i, j].ToString().ToUpper()
                            .IndexOf("Plant Data from Real Time Data Historian".ToUpper()) > -1)
                        {
                            isPlantDataExcel = true;
                            break;
                        }

                    if (isPlantDataExcel) break;
                }

                if (!isPlantDataExcel) strLog = Resources.UnexpectedFormatEncounteredPleaseCheck;
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (strLog.Length > 0)
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();

            return strLog;
        }

        /// <summary>
        /// Compares one cell's value text with sValue ignoring case; an empty cell or other text
        /// returns the unexpected-format message naming sValue.
        /// </summary>
        private string checkCellValue(int iRow, int iCol, string sValue)
        {
            var strLog = "";
            try
            {
                object moCell = m_workSheet.GetType()
                    .InvokeMember("Cells", BindingFlags.GetProperty, null, m_workSheet, new object[] { iRow, iCol });
                var o_value = moCell.GetType().InvokeMember("Value", BindingFlags.GetProperty, null, moCell,
                    new object[] { XlRangeValueDataType.xlRangeValueDefault });
                if (o_value == null ||
                    !o_value.ToString().Equals(sValue, StringComparison.CurrentCultureIgnoreCase))
                    strLog = string.Format(Resources.UnexpectedFormatEncounteredFor, sValue);
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (strLog.Length > 0)
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();

            return strLog;
        }

        /// <summary>
        /// Reads the rectangle between two cell objects as the object[,] Excel returns, indexed
        /// from 1 in both dimensions, with empty cells as null and dates as DateTime. Null
        /// arguments or no sheet give no error and a 0×0 array. A one-cell rectangle comes back as
        /// a scalar, so the cast throws and the exception text is returned.
        /// </summary>
        private string GetRangeData(object rangeStart, object rangeEnd, out object[,] arrDatas)
        {
            var strLog = "";
            var stringBuilder = new StringBuilder();
            arrDatas = new object[0, 0];
            try
            {
                if (rangeStart == null || rangeEnd == null || m_workSheet == null) goto theOut;
                object range = m_workSheet.GetType()
                    .InvokeMember("Range", BindingFlags.GetProperty, null, m_workSheet,
                        new[] { rangeStart, rangeEnd });

                arrDatas =
                    (object[,])range.GetType().InvokeMember("Value", BindingFlags.GetProperty, null, range,
                        new object[] { XlRangeValueDataType.xlRangeValueDefault });
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            theOut:
            if (strLog.Length > 0)
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();

            return strLog;
        }

        /// <summary>
        /// Turns each tag line of the block (rows in normal, columns in transposed) into one
        /// ';'-joined string, added both to outString with CRLF and to list. A line whose first
        /// cell, the tag name, is empty is skipped; other empty cells give empty fields: ['T1',
        /// null, 'm3'] gives 'T1;;m3'. The first invalid name stops the scan with its message, and
        /// null cells are replaced by "" in tagData itself.
        /// </summary>
        private string arrayToString(object[,] tagData, out StringBuilder outString, out List<string> list)
        {
            var strLog = "";
            outString = new StringBuilder();
            list = new List<string>();
            var strName = "";
            try
            {
                if (tagData == null) goto theOut;
                if (ExcelType == HistDataExcelTypeEnum.Normal)
                {
                    for (var i = 1; i <= tagData.GetLength(0); i++)
                    {
                        strName = "";
                        var strArry = new string[tagData.GetLength(1)];
                        var blnExit = false;
                        for (var j = 1; j <= tagData.GetLength(1); j++)
                            if (tagData[i, j] == null || tagData[i, j].ToString() == "")
                            {
                                if (j == 1)
                                {
                                    blnExit = true;
                                    break;
                                }

                                tagData[i, j] = "";
                            }
                            else
                            {
                                if (j == 1)
                                {
                                    // Only the first cell of each line is checked as a tag name;
                                    // the other fields are checked later in getTagsDicValue.
                                    strName = tagData[i, j].ToString();
                                    if (!IsValidTagname(strName, out strLog)) goto theOut;
                                    if (!string.IsNullOrEmpty(strLog)) goto theOut;
                                }

                                strArry[j - 1] = tagData[i, j].ToString();
                            }

                        if (!blnExit)
                        {
                            var result = string.Join(";", strArry);
                            outString.Append(result);
                            list.Add(result);
                            outString.Append("\r\n");
                        }
                    }
                }
                else if (ExcelType == HistDataExcelTypeEnum.Transpose)
                {
                    for (var i = 1; i <= tagData.GetLength(1); i++)
                    {
                        strName = "";
                        var strArry = new string[tagData.GetLength(0)];
                        var blnExit = false;
                        for (var j = 1; j <= tagData.GetLength(0); j++)
                            if (tagData[j, i] == null || tagData[j, i].ToString() == "")
                            {
                                if (j == 1)
                                {
                                    blnExit = true;
                                    break;
                                }

                                tagData[j, i] = "";
                            }
                            else
                            {
                                if (j == 1)
                                {
                                    strName = tagData[j, i].ToString();
                                    if (!IsValidTagname(strName, out strLog)) goto theOut;
                                    if (!string.IsNullOrEmpty(strLog)) goto theOut;
                                }

                                strArry[j - 1] = tagData[j, i].ToString();
                            }

                        if (!blnExit)
                        {
                            var result = string.Join(";", strArry);
                            outString.Append(result);
                            list.Add(result);
                            outString.Append("\r\n");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            theOut:
            if (strLog.Length > 0)
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();

            return strLog;
        }
        #region For IDisposable

        /// <summary>
        /// Close the workbook, quit Excel and release the COM objects.
        /// </summary>
        public void Dispose()
        {
            // Closes the workbook without saving, then closes the Workbooks collection and quits
            // Excel. It releases the application until its COM reference count reaches zero;
            // errors are caught and not reported.
            var sLog = string.Empty;
            try
            {
                // We need to close the workbook, then quit.
                if (m_workbook != null)
                {
                    // The first argument false closes without saving, so reading never writes back
                    // to the source file.
                    m_workbook.GetType().InvokeMember("Close", BindingFlags.InvokeMethod, null,
                        m_workbook, new object[] { false, Missing.Value, Missing.Value });
                    Marshal.ReleaseComObject(m_workbook);
                    m_workbook = null;
                }

                // Must be done after the workbook is closed.
                if (m_app != null)
                {
                    if (books != null)
                        books.GetType().InvokeMember("Close", BindingFlags.InvokeMethod, null, books,
                            null);
                    m_sheets = null;
                    m_app.GetType().InvokeMember("Quit", BindingFlags.InvokeMethod, null, m_app, null);
                    while (Marshal.ReleaseComObject(m_app) != 0) ;
                    m_app = null;
                }
            }
            catch (Exception ex)
            {
                sLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sLog.Length > 0)
                sLog = sLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       MethodBase.GetCurrentMethod();
        }
        #endregion

        /// <summary>
        /// Unload Excel.
        /// </summary>
        public string UnloadExcel()
        {
            // Shuts down like Dispose, but each step is guarded: a failing Close does not stop
            // Quit, and each COM field is released until its count reaches zero, with failures
            // ignored. Release runs from the sheet up to the application, children before their
            // parents.
            var strLog = "";
            try
            {
                // We need to close the workbook, then quit.
                try
                {
                    if (m_app != null)
                    {
                        try
                        {
                            // Closes without saving, as in Dispose.
                            if (m_workbook != null)
                                m_workbook.GetType().InvokeMember("Close", BindingFlags.InvokeMethod, null,
                                    m_workbook, new object[] { false });
                        }
                        catch
                        {
                        }

                        // Must be done after the workbook is closed.
                        m_app.GetType().InvokeMember("Quit", BindingFlags.InvokeMethod, null, m_app, null);

                        //Release the COM objects one by one.
                        if (m_workSheet != null)
                            try
                            {
                                while (Marshal.ReleaseComObject(m_workSheet) != 0) ;
                            }
                            catch
                            {
                            }


                        if (m_sheets != null)
                            try
                            {
                                while (Marshal.ReleaseComObject(m_sheets) != 0) ;
                            }
                            catch
                            {
                            }


                        if (m_workbook != null)
                            try
                            {
                                while (Marshal.ReleaseComObject(m_workbook) != 0) ;
                            }
                            catch
                            {
                            }


                        if (books != null)
                            try
                            {
                                while (Marshal.ReleaseComObject(books) != 0) ;
                            }
                            catch
                            {
                            }


                        if (m_app != null)
                            try
                            {
                                while (Marshal.ReleaseComObject(m_app) != 0) ;
                            }
                            catch
                            {
                            }
                    }
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                strLog = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (strLog.Length > 0)
                strLog = strLog + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();

            return strLog;
        }
        #endregion
    }
}
