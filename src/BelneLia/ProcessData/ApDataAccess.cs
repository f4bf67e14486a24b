using System.Runtime.InteropServices;

namespace BelneLia.ProcessData
{
    /// <summary>
    /// Specifies where in the specified time period the hist record time stamp should be returned
    /// </summary>
    public enum apdHistoryAnchorEnum
    {
        /// <summary>
        /// Start of time period
        /// </summary>
        apdAnchorBegin = 0,
        /// <summary>
        /// Middle of time period
        /// </summary>
        apdAnchorMiddle = 1,
        /// <summary>
        /// End of time period
        /// </summary>
        apdAnchorEnd = 2,
    }

    /// <summary>
    /// Calculation and retrieval method used for acquiring historical data
    /// </summary>
    public enum apdHistoryMethodEnum
    {
        /// <summary>
        ///Computes an integral of the data in units of input value
        ///Hours (based on the apdHistoryUnits value)
        /// </summary>
        apdIntegral = 0,
        /// <summary>
        /// Computes an integral of the data in input value units (0 to 100) of elapsed
        /// percent of time
        /// </summary>
        apdTime = 1,
        /// <summary>
        /// Retrieves values from the area in percent (0.0 to 100.0) of elapsed percent
        /// of time
        /// </summary>
        apdValue = 2,
        /// <summary>
        /// Computes the integral of the data in units of input value for Keep
        /// Incomplete mode
        /// </summary>
        apdIntegralIncomplete = 3,
        /// <summary>
        /// Retrieves values from the area in percent (0.0 to 100.0) of elapsed percent
        /// of time for Keep Incomplete mode
        /// </summary>
        apdValueIncomplete = 4,
    }

    /// <summary>
    /// Specifies whether the time or value determines espapsed time for calculating
    /// period averages
    /// </summary>
    public enum apdHistoryStartEnum
    {
        /// <summary>
        /// Selects whether period boundaries are counted from the start of the day or from the
        /// query start time.
        /// </summary>
        apdStartDay = 0,
        apdStartTime = 1,
    }

    /// <summary>
    /// Specifies type of data to be returned in the apdHistData object.
    /// </summary>
    public enum apdHistoryTypeEnum
    {
        /// <summary>
        /// Retrieves data from archiver regardless of status of the data.
        /// </summary>
        apdActual = 0,
        /// <summary>
        /// Calculate historical interpolated data at fixed time interval.
        /// </summary>
        apdInterpolated = 1,
        /// <summary>
        /// Reserved for future release.
        /// </summary>
        apdBestFit = 2,
        /// <summary>
        /// Status filters rather than aggregates; they sit at 10 and 11, apart from the retrieval
        /// kinds at 0 to 2.
        /// </summary>
        apdNotGood = 10,
        /// <summary>
        /// Values from 12 upward are aggregate kinds; the gap from 3 to 9 is unused, so casting an
        /// int in that range gives an undefined member.
        /// </summary>
        apdGood = 11,
        /// <summary>
        /// Value is Average
        /// </summary>
        apdAverage = 12,
        /// <summary>
        /// Value is Maximum
        /// </summary>
        apdMaximum = 13,
        /// <summary>
        /// Value is Minimum
        /// </summary>
        apdMinimum = 14,
        /// <summary>
        /// Value is Minimum and Maximum
        /// </summary>
        apdRange = 15,
        /// <summary>
        /// Value is Sum
        /// </summary>
        apdSum = 16,
        /// <summary>
        /// Value is Standard Deviation
        /// </summary>
        apdStdDev = 17,
        /// <summary>
        /// Value is Variance
        /// </summary>
        apdVariance = 18,
        /// <summary>
        /// Value includes only Good values
        /// </summary>
        apdGoodOnly = 19,
        /// <summary>
        /// Value includes only Suspect values
        /// </summary>
        apdSuspectOnly = 20,
        /// <summary>
        /// Value is the First one for time window with specific status
        /// </summary>
        apdFirst = 21,
        /// <summary>
        /// Value is the Last one for time window with specific status
        /// </summary>
        apdLast = 22,
    }

    /// <summary>
    /// Specifies the unit of measurement to use for interpreting the interval,
    /// startup, and time properties.
    /// </summary>
    public enum apdHistoryUnitsEnum
    {
        /// <summary>
        /// number of 24 hour periods since midnight
        /// </summary>
        apdDay = 0,
        /// <summary>
        /// hours since midnight
        /// </summary>
        apdHour = 1,
        /// <summary>
        /// minutes since midnight
        /// </summary>
        apdMinute = 2,
        /// <summary>
        /// seconds since midnight
        /// </summary>
        apdSecond = 3,
    }

    /// <summary>
    /// Status of all queries defined under a query manager after starting a query
    /// retrieval.
    /// </summary>
    public enum apdQueryStatusEnum
    {
        /// <summary>
        /// Processing not started
        /// </summary>
        apdUninitializedQuery = 0,
        /// <summary>
        /// Query not started
        /// </summary>
        apdQueryNotStarted = 1,
        /// <summary>
        /// Query is still being processed
        /// </summary>
        apdProcessingQuery = 2,
        /// <summary>
        /// Query failed
        /// </summary>
        apdQueryEndError = 3,
        /// <summary>
        /// Query did not complete fully, retry
        /// </summary>
        apdQueryEndIncomplete = 4,
        /// <summary>
        /// Query finished successfully(access OutData for results)
        /// </summary>
        apdQueryEndComplete = 5,
        /// <summary>
        /// Query was cancelled
        /// </summary>
        apdQueryEndCancelled = 6,
        /// <summary>
        /// All queries have ended, but there are more results in one or more queries.
        /// This status allows one to process query results while queries are still being processed.
        /// </summary>
        apdQueryEndMoreData = 7,
    }

    /// <summary>
    /// Status of the connection to the PROCESS Data server
    /// </summary>
    public enum apdDataSourceStatusEnum
    {
        /// <summary>
        /// Connection has not been made
        /// </summary>
        apdNotConnected = 0,
        /// <summary>
        /// The specified PROCESS Data Mediation Server is not registered
        /// </summary>
        apdClassNotRegistered = 1,
        /// <summary>
        /// The connection has been made; data can be retrieved
        /// </summary>
        apdConnected = 2,
        /// <summary>
        /// Connection had been successfully made but communication with the target server has been lost
        /// </summary>
        apdNotResponding = 3,
        /// <summary>
        /// Connect property is set to an invalid value. You may want to call Error Property
        /// </summary>
        apdInvalidProperties = 4,
    }
}

namespace Microsoft.Office.Interop.Excel
{
    //
    // Summary:
    //     Specifies how worksheet data is parsed into columns when the xlDelimited option
    //     is chosen.
    public enum XlTextParsingType
    {
        //
        // Summary:
        //     The text is delimited by a value - for example, tabs, commas, colons, semicolons,
        //     or spaces.
        xlDelimited = 1,
        //
        // Summary:
        //     The text is aligned in columns with space characters between each field.
        xlFixedWidth = 2,
    }

    //
    // Summary:
    //     Specifies the operating system that wrote the delimited text file.
    public enum XlPlatform
    {
        //
        // Summary:
        //     Macintosh platform.
        xlMacintosh = 1,
        //
        // Summary:
        //     DOS platform.
        xlMSDOS = 3,
        //
        // Summary:
        //     Windows platform.
        xlWindows = 2,
    }

    //
    // Summary:
    //     Specifies how to save and restore cell formulas.
    public enum XlRangeValueDataType
    {
        //
        // Summary:
        //     Saves and restores cell formulas for a specified range (clipboard format: CF_TEXT).
        xlRangeValueDefault = 10,
        //
        // Summary:
        //     Saves and restores cell formatting using XMLSpreadsheet schema info (clipboard
        //     format: CF_TEXT).
        xlRangeValueXMLSpreadsheet = 11,
        //
        // Summary:
        //     Saves and restores cell formatting (clipboard format: CF_TEXT) in MS Persist
        //     XML format.
        xlRangeValueMSPersistXML = 12,
    }

    //
    // Summary:
    //     Specifies the character used to signify the beginning and end of a text value.
    //
    public enum XlTextQualifier
    {
        //
        // Summary:
        //     A double quote character.
        xlTextQualifierDoubleQuote = 1,
        //
        // Summary:
        //     No text qualifier.
        xlTextQualifierNone = -4142,
        //
        // Summary:
        //     A single quote character.
        xlTextQualifierSingleQuote = 2,
    }

    //
    // Summary:
    //     Specifies the type of cells (Range.SpecialCells).
    public enum XlCellType
    {
        //
        // Summary:
        //     The last cell in the used range.
        xlCellTypeLastCell = 11,
    }

    //
    // Summary:
    //     Specifies the file format when saving the worksheet.
    public enum XlFileFormat
    {
        //
        // Summary:
        //     Open XML Workbook Macro Enabled (*.xlsm).
        xlOpenXMLWorkbookMacroEnabled = 52,
    }

    //
    // Summary:
    //     Specifies the access mode for the Save As function.
    public enum XlSaveAsAccessMode
    {
        //
        // Summary:
        //     Default (does not change the access mode).
        xlNoChange = 1,
    }
}
