/*
 * Declares the contract for a helper that moves plant tag data between the program and an Excel
 * workbook: opening and unloading it, reading tags, dataset names and dataset values, reading a
 * custom-layout sheet, and writing tags and data back. Tags travel as a dictionary keyed by int,
 * the same type that ReadExcelTags returns and that ReadExcelDatasetsValues and WriteDataToExcel
 * take.
 */
using System.Collections.Generic;

namespace WelraRel.BaseClasses
{
    public interface IAOLExcelHelper
    {
        HistDataExcelTypeEnum ExcelType { get; set; }
        Dictionary<int, TagForPlantDataImport> ReadExcelTags(ICallBackAgent xCallBackAgent, out bool bIsExcelInvalid, out string sErr);
        List<TagFormula> LstTagsFormula { get; set; }
        Dictionary<string, bool> ReadExcelDatasetsNames(ICallBackAgent xCallBackAgent);
        (string sErr, ExcelDatasets xExcelDatasets) ReadExcelDatasetsValues(ICallBackAgent xCallBackAgent, Dictionary<int, TagForPlantDataImport> m_dicTagsClass, out bool bIsExcelInvalid, out string sErr, out bool bIsDatasetsInvalid, out string sErrMsg); string UnloadExcel();

        /// <summary>
        /// The four location strings give where the first tag name, description, unit and dataset
        /// sit, and orientation picks TagAsRow or TimeAsRow; tags and datasets both come back
        /// through out parameters.
        /// </summary>
        string ReadExcelCustomFormat(ICallBackAgent xCallBackAgent, out bool bIsExcelInvalid,
                                     string sFirstTagNameLocation, string sFirstTagDescriptionLocation, string sFirstUOMLocation, string sFirstDatasetLocation,
                                     TemplateTypeEnum orientation
                                    , out Dictionary<int, TagForPlantDataImport> dicTagsClass,
                                     out ExcelDatasets xExcelDatasets);
        
        string WriteTagsToExcel(string sFileContent);
        string WriteDataToExcel(ICallBackAgent xCallBackAgent ,string sExportPathTxt, string sExportPathXlsm, Dictionary<int, TagForPlantDataImport> m_dicTagsClass, ExcelDatasets m_ExcelDatasets, out string sFileContent, bool Transpose);
        string TryOpenExcel(ICallBackAgent xCallBackAgent, out bool bSuccessful, out bool bAlreadyOpen, out bool bExcelHelperWork);
    }
}
