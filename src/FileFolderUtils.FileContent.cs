/*
 * Static helpers that read, filter, rewrite, copy and delete files and folders, and build derived
 * names from paths. Most methods report failure through their string return value: an empty string
 * means success, and anything else holds a localized message or an exception's message and stack
 * trace, followed by a "Routine=" line naming the class and method. A smaller group, including the
 * bool readers, GetFileContentEx, GetNameFromPathName and GetFileExtension, throws an Exception
 * carrying that same text instead. String-returning callers such as GetSystemFileContent,
 * GetFileContent(out, path) and ClearAFile call these throwing helpers inside their own try
 * blocks, so a thrown exception becomes a returned message again. The line filters read the whole
 * file into memory before reopening the same path for writing, and the copy methods recurse
 * through CopyFolder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Collections;

namespace WelraRel
{
    public partial class FileFolderUtils
    {
        /// <summary>
        /// Resolves the path for iFlag through GetSystemFilePathName and reads the whole file as
        /// text. A non-empty result from the path lookup becomes the error, and the Routine suffix
        /// is added here as well. The bool GetFileContent overload throws when the read fails, so
        /// that error reaches the catch below as the exception's message and stack trace, and
        /// sFilecontent stays empty.
        /// </summary>
        public static string GetSystemFileContent(SystemFileNameEnum iFlag, out string sFilecontent)
        {
            string sReturn = "";
            sFilecontent = "";

            try
            {
                string sFilePathName;

                sReturn = FileFolderUtils.GetSystemFilePathName(iFlag, out sFilePathName);
                // The label sits at the end of the try block, so this jump skips the read but
                // still reaches the suffix step below.
                if (sReturn.Length>0) goto Handler;

                if (!FileFolderUtils.GetFileContent(sFilePathName, out sFilecontent))
                {
                    sReturn = string.Format(AOLLocalization.Properties.Resources.ErrorEncounteredWhileTryingToRetrieveFileContent, sFilePathName);
                }
                

Handler:;
            }
            catch (System.Exception ex)
            {
                sReturn = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sReturn.Length > 0)
            {
                // GetCurrentMethod().ToString() gives the method's signature, such as
                // "System.String DeleteAFile(System.String)", so overloads with the same name can
                // be told apart in the message.
                sReturn += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                             System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sReturn;
        }

        /// <summary>
        /// String-returning overload of GetFileContent. The out parameter comes first so its
        /// signature differs from the bool overload below. It returns a message when the file is
        /// missing, when the read fails, or when the text is empty or whitespace only. In that last
        /// case sFileContent still holds the whitespace that was read.
        /// </summary>
        public static string GetFileContent(out string sFileContent, string sFilePathName)
        {
            String sReturn = "";

            sFileContent = "";

            try
            {
                if (!File.Exists(sFilePathName))
                {
                    sReturn = string.Format(AOLLocalization.Properties.Resources.FileDoesNotExist, sFilePathName);
                    goto Handler;
                }

                // The bool overload throws on a read error instead of returning false, so such
                // failures land in the catch below.
                if (!FileFolderUtils.GetFileContent(sFilePathName, out sFileContent))
                {
                    sReturn = string.Format(AOLLocalization.Properties.Resources.FailedToGetContentFromFile, sFilePathName);
                    goto Handler;
                }

                if (string.IsNullOrWhiteSpace(sFileContent))
                {
                    sReturn = string.Format(AOLLocalization.Properties.Resources.TheContentOfFileIsBlank, sFilePathName);
                    goto Handler;
                }

            Handler:;
            }
            catch (System.Exception ex)
            {
                sReturn = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sReturn.Length > 0)
            {
                sReturn += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                             System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sReturn;
        }

        /// <summary>
        /// Reads the whole file with File.ReadAllText, which detects the encoding from a byte order
        /// mark and otherwise uses UTF-8. It either returns true or throws an Exception whose
        /// message carries the original error text and the Routine suffix. It does not check that
        /// the file exists first, so a missing file also surfaces as an exception.
        /// </summary>
        public static bool GetFileContent(string sPathName, out string sFileContent)
        {
            string sReturn = "";
            bool bIsGood = false;

            sFileContent = "";

            try
            {
                sFileContent = File.ReadAllText(sPathName);
                bIsGood = true;
            }
            catch (System.Exception ex)
            {
                sReturn = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sReturn.Length > 0)
            {
                sReturn += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                             System.Reflection.MethodBase.GetCurrentMethod().ToString();

                throw new Exception(sReturn);
            }

            return bIsGood;
        }

        /// <summary>
        /// Removes every line containing SectionFileContent, using deleteFileContent. An empty
        /// SectionFileContent matches every line, because any string contains the empty string, so
        /// the file is left with no lines. deleteFileContent reports failure by throwing, and the
        /// catch here turns that into a message with a stack trace.
        /// </summary>
        public static string DeleteFileContent(string SectionFileContent, string sFilePathName)
        {
            string sReturn = "";

            try
            {
                if (!File.Exists(sFilePathName))
                {
                    sReturn = string.Format(AOLLocalization.Properties.Resources.FileDoesNotExist, sFilePathName);
                    goto Handler;
                }

                if (!deleteFileContent(sFilePathName, SectionFileContent))
                {
                    sReturn = string.Format(AOLLocalization.Properties.Resources.FailedToGetContentFromFile, sFilePathName);
                }

            Handler:;
            }
            catch (System.Exception ex)
            {
                sReturn = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sReturn.Length > 0)
            {
                sReturn += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                             System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sReturn;
        }

        /// <summary>
        /// Lists the immediate subfolders of AppContentBase.ProjectTopDir whose names match the
        /// wildcard pattern sFilter, and returns only their last path segment: a match at
        /// ProjectTopDir\Alpha gives "Alpha". When nothing matches, arrFolderNames stays null and
        /// the result is still an empty string, so callers must test for null rather than for a
        /// zero-length array.
        /// </summary>
        public static string GetFolderNamesForFilter(string sFilter, out string[] arrFolderNames)
        {
            string sReturn = "";

            arrFolderNames = null;

            string[] arrFolders = null;

            try
            {
                arrFolders = Directory.GetDirectories(AppContentBase.ProjectTopDir, sFilter);

                // This jump leaves the try block for the label after the catch, so arrFolderNames
                // keeps the null assigned above.
                if (arrFolders.Length == 0) goto Handler;

                arrFolderNames = new string[arrFolders.Length];

                for (int i = 0; i < arrFolders.Length; i++)
                {
                    arrFolderNames[i] = Path.GetFileName(arrFolders[i]);
                }
            }
            catch (System.Exception ex)
            {
                sReturn = ex.Message + "\r\n" + ex.StackTrace;
            }

        Handler:;
            if (sReturn.Length > 0)
            {
                sReturn += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                             System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sReturn;

        }

        /// <summary>
        /// Rewrites the file without any line that contains at least one of the SectionFileContent
        /// strings. With patterns "A" and "B", the line "xAy" is dropped and "xyz" is kept. With no
        /// patterns, every line is kept, but the file is still rewritten through StreamWriter.
        /// </summary>
        public static string DeleteMultiContent(string sFilePathName, params string[] SectionFileContent)
        {
            string sReturn = "";

            bool bKeepIt = false;

            try
            {
                if (!File.Exists(sFilePathName))
                {
                    sReturn = string.Format(AOLLocalization.Properties.Resources.FileDoesNotExist, sFilePathName);
                    goto Handler;
                }

                ArrayList SaveRecords = new ArrayList();

                // The whole file is read and the reader closed before the writer below opens the
                // same path, because StreamWriter truncates the file when it opens.
                using (StreamReader str = new StreamReader(sFilePathName))
                {
                    string scurLine = str.ReadLine();
                    while (scurLine != null)
                    {
                        // Here bKeepIt is true when a pattern matched, which means the line is
                        // dropped. It is reset for each line.
                        bKeepIt = false;
                        for (int i = 0; i < SectionFileContent.Count(); i++)
                        {
                            if (scurLine.Contains(SectionFileContent[i]))
                            {
                                bKeepIt = true;
                                break;
                            }
                        }

                        if (!bKeepIt)
                        {
                            SaveRecords.Add(scurLine);
                        }

                        scurLine = str.ReadLine();
                    }

                }

                // StreamWriter(path) writes UTF-8 without a byte order mark and ends each line
                // with Environment.NewLine, the last line included. The rewritten file can
                // therefore differ from the original in encoding and line endings.
                using (StreamWriter str = new StreamWriter(sFilePathName))
                {
                    foreach (string s in SaveRecords)
                    {
                        str.WriteLine(s);
                    }
                }
            }
            catch (System.Exception ex)
            {
                sReturn = ex.Message + "\r\n" + ex.StackTrace;
            }

        Handler:;
            if (sReturn.Length > 0)
            {
                sReturn += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                             System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sReturn;
        }

        /// <summary>
        /// Keeps the first startLine lines unconditionally and, after them, only lines that contain
        /// at least one SectionFileContent string. Because the patterns are a params array that
        /// follows two optional parameters, a call that passes patterns positionally must also pass
        /// startLine and deleteIfDataEmpty.
        /// </summary>
        public static string KeepMultiContentAndDeleteTheRest(string sFilePathName, int startLine = 0, bool deleteIfDataEmpty = true, params string[] SectionFileContent)
        {
            string sReturn = "";

            bool bKeepIt = false;

            try
            {
                if (!File.Exists(sFilePathName))
                {
                    sReturn = string.Format(AOLLocalization.Properties.Resources.FileDoesNotExist, sFilePathName);
                    goto Handler;
                }

                ArrayList SaveRecords = new ArrayList();

                using (StreamReader str = new StreamReader(sFilePathName))
                {
                    string scurLine = str.ReadLine();
                    while (scurLine != null)
                    {
                        // SaveRecords.Count grows by one for each header line kept, so this test
                        // keeps exactly the first startLine lines read. With startLine 1 and
                        // pattern "X", the lines "H", "aX" and "b" keep "H" and "aX" and drop "b".
                        if(SaveRecords.Count < startLine)
                        {
                            bKeepIt = true;
                        } else
                        {
                            bKeepIt = false;
                            for (int i = 0; i < SectionFileContent.Count(); i++)
                            {
                                if (scurLine.Contains(SectionFileContent[i]))
                                {
                                    bKeepIt = true;
                                    break;
                                }
                            }
                        }

                        if (bKeepIt)
                        {
                            SaveRecords.Add(scurLine);
                        }

                        scurLine = str.ReadLine();
                    }

                }

                // A count equal to startLine means no data line matched. With startLine 1 and only
                // "H" kept, the file is deleted. A file shorter than startLine leaves the count
                // below startLine and is rewritten instead, while an empty file with startLine 0
                // is deleted.
                if (deleteIfDataEmpty && SaveRecords.Count == startLine)
                {
                    DeleteAFile(sFilePathName);
                }
                else
                {
                    using (StreamWriter str = new StreamWriter(sFilePathName))
                    {
                        foreach (string s in SaveRecords)
                        {
                            str.WriteLine(s);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                sReturn = ex.Message + "\r\n" + ex.StackTrace;
            }

        Handler:;
            if (sReturn.Length > 0)
            {
                sReturn += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                             System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sReturn;
        }

        /// <summary>
        /// Line filter used by DeleteFileContent. It loads the lines that do not contain
        /// SectionFileContent, closes the reader, then truncates the file and writes those lines
        /// back. It returns true on success. Any failure, including a missing file or a null
        /// SectionFileContent, is rethrown as an Exception whose message holds the original text
        /// and the Routine suffix.
        /// </summary>
        public static bool deleteFileContent(string sPathName, string SectionFileContent)
        {
            String sReturn = "";
            bool bIsGood = false;

            try
            {
                ArrayList SaveRecords = new ArrayList();

                using (StreamReader str = new StreamReader(sPathName))
                {
                    String scurLine = str.ReadLine();
                    while (scurLine != null)
                    {
                        if (!scurLine.Contains(SectionFileContent))
                        {
                            SaveRecords.Add(scurLine);
                        }

                        scurLine = str.ReadLine();
                    }

                }

                using (StreamWriter str = new StreamWriter(sPathName))
                {
                    foreach (String s in SaveRecords)
                    {
                        str.WriteLine(s);
                    }
                }

                bIsGood = true;
             }
            catch (System.Exception ex)
            {
                sReturn = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sReturn.Length > 0)
            {
                sReturn += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                             System.Reflection.MethodBase.GetCurrentMethod().ToString();

                throw new Exception(sReturn);
            }

            return bIsGood;
        }

        /// <summary>
        /// Bool overload that reads with the given encoding. A missing file is not an error here:
        /// the method returns false with empty content and throws nothing. Read errors are rethrown
        /// as an Exception carrying the message and the Routine suffix; otherwise the method
        /// returns true.
        /// </summary>
        public static bool GetFileContentWithEncoding(string sPathName, Encoding xEncoding, out string sFileContent)
        {
            string sReturn = "";
            bool bIsGood = false;

            sFileContent = "";

            try
            {
                if (!File.Exists(sPathName)) goto Handler;

                sFileContent = File.ReadAllText(sPathName, xEncoding);
                bIsGood = true;
            }
            catch (System.Exception ex)
            {
                sReturn = ex.Message + "\r\n" + ex.StackTrace;
            }

        Handler:;
            if (sReturn.Length > 0)
            {
                sReturn += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                             System.Reflection.MethodBase.GetCurrentMethod().ToString();

                throw new Exception(sReturn);
            }

            return bIsGood;
        }

        /// <summary>
        /// String-returning overload with the encoding first. Unlike the bool overload, it treats a
        /// missing file as an error and returns the FileDoesNotExistOnServerMachine message.
        /// </summary>
        public static string GetFileContentWithEncoding(Encoding xEncoding, string sPathName, out string sFileContent)
        {
            string sReturn = "";

            sFileContent = "";

            try
            {
                if (!File.Exists(sPathName))
                {
                    sReturn = string.Format(AOLLocalization.Properties.Resources.FileDoesNotExistOnServerMachine, sPathName);
                    goto Handler;
                }

                sFileContent = File.ReadAllText(sPathName, xEncoding);
             }
            catch (System.Exception ex)
            {
                sReturn = ex.Message + "\r\n" + ex.StackTrace;
            }

        Handler:;
            if (sReturn.Length > 0)
            {
                sReturn += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                             System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sReturn;
        }

        /// <summary>
        /// Gets the file's text by running ReadTextFile.bat from the executable's directory with
        /// the path as its argument, rather than opening the file in this process. The quotes keep
        /// a path containing spaces as one argument. RemoveLeadingRN then trims the captured output
        /// and Remove1stLine drops its first line, and the result is returned in sFileContent.
        /// </summary>
        public static string GetFileContentWOLocking(string sPathName, out string sFileContent)
        {
            string sReturn = "";
            string sExecPath;

            sFileContent = "";

            try
            {
                if (!File.Exists(sPathName))
                {
                    sReturn = string.Format(AOLLocalization.Properties.Resources.FileDoesNotExistOnServerMachine, sPathName);
                    goto Handler;
                }

                // Each helper returns an empty string on success; any other value is taken as the
                // error and ends the sequence.
                sReturn = AppUtils.GetExecutablePath(out sExecPath);
                if (sReturn != "") goto Handler;

                sReturn = AppUtils.ExecuteFile(Path.Combine(sExecPath, "ReadTextFile.bat"), "\"" + sPathName + "\"", out sFileContent);
                if (sReturn != "") goto Handler;

                sReturn = StringUtils.RemoveLeadingRN(ref sFileContent);
                if (sReturn != "") goto Handler;

                StringUtils.Remove1stLine(ref sFileContent);
            }
            catch (System.Exception ex)
            {
                sReturn = ex.Message + "\r\n" + ex.StackTrace;
            }

        Handler:;
            if (sReturn.Length > 0)
            {
                sReturn += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                             System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sReturn;
        }

        /// <summary>
        /// Reads the file first with Encoding.Default, whose meaning depends on the platform, and
        /// keeps that text if it contains either AOLConstants marker string. Otherwise the file is
        /// read again through GetFileContent(out, path), which lets File.ReadAllText detect the
        /// encoding. Unlike most string-returning methods here, this one throws on every failure,
        /// so a normal return always yields an empty string.
        /// </summary>
        public static string GetFileContentEx(string sFilePathName, out string sFileContent)
        {
            string sReturn = "";

            sFileContent = "";

            try
            {
                //use default encode: usually works
                if (!FileFolderUtils.GetFileContentWithEncoding(sFilePathName, System.Text.Encoding.Default, out sFileContent))
                {
                    // The bool overload returns false only when the file does not exist, since it
                    // throws on read errors, so this branch means a missing file.
                    sReturn = string.Format(AOLLocalization.Properties.Resources.FailedToGetContentFromFile, sFilePathName);
                    goto Handler;
                }

                // Empty or whitespace-only text is rejected before the marker check.
                if (string.IsNullOrWhiteSpace(sFileContent))
                {
                    sReturn = string.Format(AOLLocalization.Properties.Resources.TheContentOfFileIsBlank, sFilePathName);
                    goto Handler;
                }

                // LastIndexOf(...) >= 0 is a plain containment test. When either marker is found,
                // the text read with the default encoding is accepted and the second read is
                // skipped.
                if (sFileContent.LastIndexOf(AOLConstants.IncorrectFEDEncodedStr) >= 0 ||
                    sFileContent.LastIndexOf(AOLConstants.CorrectFEDEncodedStr) >= 0)
                    goto Handler;


                //For worst come, use an encoding scheme that always works
                sFileContent = "";
                //slower but more robust
                sReturn = FileFolderUtils.GetFileContent(out sFileContent, sFilePathName);
                // The string overload also rejects blank text, so a blank second read becomes an
                // error here and is thrown below.
                if (sReturn != "") goto Handler;
            }
            catch (System.Exception ex)
            {
                sReturn = ex.Message + "\r\n" + ex.StackTrace;
            }

        Handler:;
            if (sReturn.Length > 0)
            {
                sReturn += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                             System.Reflection.MethodBase.GetCurrentMethod().ToString();

                throw new Exception(sReturn);
            }

            return sReturn;
        }

        /// <summary>
        /// Writes sFileContent as UTF-16 little-endian (Encoding.Unicode). The existing file is
        /// deleted first, so if the delete succeeds and the write then fails, the old file is gone
        /// and only the message is returned.
        /// </summary>
        public static string PutFileContent(string sPathName, string sFileContent)
        {
            string sReturn = "";

            try
            {
                if (File.Exists(sPathName))
                {
                    File.Delete(sPathName);
                }

                File.WriteAllText(sPathName, sFileContent, Encoding.Unicode);
            }
            catch (System.Exception ex)
            {
                sReturn = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sReturn.Length > 0)
            {
                sReturn += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                             System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sReturn;
        }
 
        /// <summary>
        /// Same delete-then-write sequence as PutFileContent, using the caller's encoding.
        /// </summary>
        public static string PutFileContentWithEncoding(string sPathName, Encoding xEncoding, string sFileContent)
        {
            string sReturn = "";

             try
            {
                if (File.Exists(sPathName))
                {
                    File.Delete(sPathName);
                }

                File.WriteAllText(sPathName, sFileContent, xEncoding);
            }
            catch (System.Exception ex)
            {
                sReturn = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sReturn.Length > 0)
            {
                sReturn += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                             System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sReturn;
        }

        /// <summary>
        /// Builds text from two parallel arrays. Each line joins arrS0[i] and arrS1[i] with
        /// sFieldDelimiter, and the lines are joined with sLineDelimiter, with none after the last
        /// line. With ";" and "\r\n", the arrays {"a","b"} and {"1","2"} and widths 0 give
        /// "a;1\r\nb;2". A length mismatch returns a message and leaves sFileContent empty.
        /// </summary>
        public static string TwoArrays2File(string sFieldDelimiter, string sLineDelimiter, string[] arrS0, string[] arrS1, short iWidth0, short iWidth1, out string sFileContent)
        {
            string sReturn = "";
            string sData;
            string[] Fields = new string[2];
            string[] AllLines = null;

            sFileContent = "";


            try
            {
                if (arrS0.Length != arrS1.Length)
                {
                    sReturn = AOLLocalization.Properties.Resources.TwoArraysHaveDifferentSizes;
                    goto Handler;
                }

                AllLines = new string[arrS0.Length];

                for (int i = 0; i < arrS0.Length; i++)
                {
                    // A negative width copies the value, a positive width passes it to
                    // StringUtils.AOLFormatStr with that width, and zero copies the element as it
                    // is. Only width zero accepts a null element, which String.Join then writes as
                    // an empty field. The other two branches call ToString on a null element, and
                    // the resulting exception is returned as a message.
                    if (iWidth0 < 0)
                    {
                        Fields[0] = arrS0[i].ToString();
                    }
                    else if (iWidth0 > 0)
                    {
                        sData = arrS0[i].ToString();
                        Fields[0] = StringUtils.AOLFormatStr(sData, iWidth0, true);
                    }
                    else
                    {
                        Fields[0] = arrS0[i];
                    }

                    if (iWidth1 < 0)
                    {
                        Fields[1] = arrS1[i].ToString();
                    }
                    else if (iWidth1 > 0)
                    {
                        sData = arrS1[i].ToString();
                        Fields[1] = StringUtils.AOLFormatStr(sData, iWidth1, true);
                    }
                    else
                    {
                        Fields[1] = arrS1[i];
                    }

                    // Fields is reused for every line, but String.Join builds a new string each
                    // time, so earlier lines are unaffected.
                    AllLines[i] = String.Join(sFieldDelimiter, Fields);
                }

                sFileContent = String.Join(sLineDelimiter, AllLines);
            }
            catch (System.Exception ex)
            {
                sReturn = ex.Message + "\r\n" + ex.StackTrace;
            }

        Handler:;
            if (sReturn.Length > 0)
            {
                sReturn += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                             System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sReturn;

        }
 
        /// <summary>
        /// Parses text into two parallel arrays. The whole text is trimmed and split on
        /// AOLConstants.CharArrayNewLine with empty entries removed. Each line is trimmed and split
        /// on AOLConstants.CharArraySemicolon, and must give exactly two fields. Blank input
        /// succeeds with nLines 0 and both arrays null.
        /// </summary>
        public static string FileTo2Arrays(string sFileContent, bool bTrim, out int nLines, out string[] arrS0, out string[] arrS1)
        {
            string sReturn = "";

            string sData;
            string[] Fields = new string[2];
            string[] AllLines = null;

            List<string> NewNames0 = null;
            List<string> NewNames1 = null;

            nLines = 0;
            arrS0 = null;
            arrS1 = null;

            try
            {
                sData = sFileContent.Trim();
                if (sData.Length == 0) goto Handler;

                // RemoveEmptyEntries drops empty lines, so the index i reported in an error counts
                // only the lines that remain, starting at zero.
                AllLines = sData.Split(AOLConstants.CharArrayNewLine, StringSplitOptions.RemoveEmptyEntries);

                NewNames0 = new List<string>();
                NewNames1 = new List<string>();

                for (int i = 0; i < AllLines.Length; i++)
                {
                    sData = AllLines[i].Trim(); ;
                    // A line of only whitespace survives the split but is empty after trimming, so
                    // it is skipped.
                    if (sData.Length == 0) continue;

                    Fields = sData.Split(AOLConstants.CharArraySemicolon);

                    // A bad line stops the parse: both arrays stay null and nLines stays 0, even
                    // if earlier lines were valid.
                    if (Fields.Length != 2)
                    {
                        sReturn = string.Format(AOLLocalization.Properties.Resources.TheNumberOfFieldsForLineDoesNotEqualTo2, i.ToString()); 
                        goto Handler;
                    }

                    // The line itself is already trimmed, so bTrim only affects whitespace on
                    // either side of the separator.
                    if (bTrim)
                    {
                        NewNames0.Add(Fields[0].Trim());
                        NewNames1.Add(Fields[1].Trim());
                    }
                    else
                    {
                        NewNames0.Add(Fields[0]);
                        NewNames1.Add(Fields[1]);
                    }
                    
                }

                if (NewNames0.Count > 0)
                {
                    arrS0 = NewNames0.ToArray();
                    arrS1 = NewNames1.ToArray();
                    nLines = NewNames0.Count;
                }
            }
            catch (System.Exception ex)
            {
                sReturn = ex.Message + "\r\n" + ex.StackTrace;
            }

        Handler:;
            // The temporary lists are passed to ArrayUtils.NullAStringList on every exit path,
            // after ToArray has already copied their contents into the output arrays.
            ArrayUtils.NullAStringList(ref NewNames0);
            ArrayUtils.NullAStringList(ref NewNames1);

            if (sReturn.Length > 0)
            {
                sReturn += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                             System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sReturn;

        }

        /// <summary>
        /// Returns true as soon as one of the first nCharToCheck characters falls outside 0 to 127.
        /// A count of zero or less, or one at least as long as the text, checks the whole text.
        /// Null or empty text does not give false: it throws an Exception with the blank-input
        /// message.
        /// </summary>
        public static bool IsBinaryText(string sText, int nCharToCheck)
        {
            string sReturn = "";

            int i, j;
            short sAsc;

            char[] chFieldArray;

            bool bIsBinary = false;

            try
            {
                if (string.IsNullOrEmpty(sText))
                {
                    sReturn = AOLLocalization.Properties.Resources.TheInputTextIsBlank;
                    goto Handler;
                }

                chFieldArray = sText.ToCharArray();

                j = chFieldArray.Length;

                if (nCharToCheck <= 0 || nCharToCheck >= j) i = j;
                else i = nCharToCheck;

                for (int n = 0; n < i; n++)
                {
                    sAsc = (short)chFieldArray[n];
                    if (sAsc < 0 || sAsc > 127)
                    {
                        bIsBinary = true;
                        goto Handler;
                    }
                }
            }
            catch (System.Exception ex)
            {
                sReturn = ex.Message + "\r\n" + ex.StackTrace;
            }

        Handler:;

            if (sReturn.Length > 0)
            {
                sReturn += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                             System.Reflection.MethodBase.GetCurrentMethod().ToString();

                throw new Exception(sReturn);
            }

            return bIsBinary;
        }

        /// <summary>
        /// Empties a text file by rewriting it through PutFileContent with an empty string. It
        /// refuses a missing file, a file with empty content, and a file whose first 200 characters
        /// fail IsBinaryText. Whitespace-only content is not empty by IsNullOrEmpty, so such a file
        /// is cleared.
        /// </summary>
        public static string ClearAFile(string sFilePathName)
        {
            string sReturn = "";

            try
            {
                if (!File.Exists(sFilePathName))
                {
                    sReturn = string.Format(AOLLocalization.Properties.Resources.FileDoesNotExist, sFilePathName);
                    goto Handler;
                }

                String sFileContent;
                if (!FileFolderUtils.GetFileContent(sFilePathName, out sFileContent))
                {
                    sReturn = string.Format(AOLLocalization.Properties.Resources.FailedToGetContentFromFile, sFilePathName);
                    goto Handler;
                }

                if (string.IsNullOrEmpty(sFileContent))
                {
                    sReturn = string.Format(AOLLocalization.Properties.Resources.TheContentOfFileIsBlank, sFilePathName);
                    goto Handler;
                }

                // The empty-content check above is needed here, because IsBinaryText throws on
                // empty text rather than returning false.
                if (IsBinaryText(sFileContent, 200))
                {
                    sReturn = string.Format(AOLLocalization.Properties.Resources.IsABinaryFileUseDeleteInstead, sFilePathName);
                    goto Handler;
                }

                sReturn = PutFileContent(sFilePathName, "");

            }
            catch (System.Exception ex)
            {
                sReturn = ex.Message + "\r\n" + ex.StackTrace;
            }

        Handler:;
            if (sReturn.Length > 0)
            {
                sReturn += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                             System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sReturn;
        }

        /// <summary>
        /// Deletes an existing file, then checks whether the path still exists and returns the
        /// possibly-in-use message if it does. A missing file is an error here, unlike in
        /// DeleteFileIfExists.
        /// </summary>
        public static string DeleteAFile(string sFPathName)
        {
            string sReturn = "";

            try
            {
                if (!File.Exists(sFPathName))
                {
                    sReturn = string.Format(AOLLocalization.Properties.Resources.FileDoesNotExist, sFPathName);
                    goto Handler;
                }

                File.Delete(sFPathName);

                if (File.Exists(sFPathName))
                {
                    sReturn = string.Format(AOLLocalization.Properties.Resources.FailedToDeleteFileItIsPossiblyInUse, sFPathName);
                    goto Handler;
                }
            }
            catch (System.Exception ex)
            {
                sReturn = ex.Message + "\r\n" + ex.StackTrace;
            }

        Handler:;
            if (sReturn.Length > 0)
            {
                sReturn += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                             System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sReturn;
        }

        /// <summary>
        /// A missing file counts as success; only an exception from File.Delete produces a message.
        /// </summary>
        public static string DeleteFileIfExists(string sFilePathName)
        {
            string sReturn = "";

            try
            {
                if (!File.Exists(sFilePathName)) goto Handler;

                File.Delete(sFilePathName);
            }
            catch (System.Exception ex)
            {
                sReturn = ex.Message + "\r\n" + ex.StackTrace;
            }

        Handler:;
            if (sReturn.Length > 0)
            {
                sReturn += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                             System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sReturn;
        }


        /// <summary>
        /// Returns the file's last write time as local time, formatted by DateTime.ToString in the
        /// current culture, and its length in bytes as a decimal string. Both outputs stay empty
        /// when the file is missing.
        /// </summary>
        public static string GetFileDataSize(string sFPathName, out string sDate, out string sSize)
        {
            string sReturn = "";

            sDate = "";
            sSize = "";

            try
            {
                if (!File.Exists(sFPathName))
                {
                    sReturn = string.Format(AOLLocalization.Properties.Resources.FileDoesNotExist, sFPathName);
                    goto Handler;
                }

                FileInfo fi1 = new FileInfo(sFPathName);

                sDate = fi1.LastWriteTime.ToString();
                sSize = fi1.Length.ToString();
               
            }
            catch (System.Exception ex)
            {
                sReturn = ex.Message + "\r\n" + ex.StackTrace;
            }

        Handler:;
            if (sReturn.Length > 0)
            {
                sReturn += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                             System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sReturn;
        }

        /// <summary>
        /// Gives the last write time as a local DateTime. When the file is missing or the lookup
        /// throws, dt keeps the fixed default assigned below and a message is returned, so callers
        /// must check the result before using dt.
        /// </summary>
        public static string GetFileDateTime(string sFilePathName, out DateTime dt)
        {
            string sReturn = "";

            dt = new DateTime(2000, 1, 1);

            try
            {
                if (!File.Exists(sFilePathName))
                {
                    sReturn = string.Format(AOLLocalization.Properties.Resources.FileDoesNotExist, sFilePathName);
                    goto Handler;
                }

                FileInfo fi1 = new FileInfo(sFilePathName);

                dt = fi1.LastWriteTime;
            }
            catch (System.Exception ex)
            {
                sReturn = ex.Message + "\r\n" + ex.StackTrace;
            }

        Handler:;
            if (sReturn.Length > 0)
            {
                sReturn += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                             System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sReturn;
        }


        /// <summary>
        /// Returns the last segment of the path through Path.GetFileName: "C:\dir\a.txt" gives
        /// "a.txt", and a path ending in a separator gives an empty string. Errors are thrown
        /// rather than returned, because the return value carries the name.
        /// </summary>
        public static string GetNameFromPathName(string sFilePathName)
        {
            string sReturn = "";

            string sName = "";

            try
            {
                sName = Path.GetFileName(sFilePathName);
            }
            catch (System.Exception ex)
            {
                sReturn = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sReturn.Length > 0)
            {
                sReturn += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                             System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sReturn);
            }

            return sName;
        }


        /// <summary>
        /// Builds a variable-list database name from the model name, minus its extension, plus a
        /// suffix chosen by iModelType, and derives data and log file names from it. Model types 1,
        /// 2 and 9 take _SM_Vars when iSolType is 1 and _EO_Vars otherwise. For "Plant.xyz" with
        /// type 3, the outputs are "Plant_ACMF_Vars", "Plant_ACMF_VarsData.mdf" and
        /// "Plant_ACMF_VarsData_log.ldf".
        /// </summary>
        public static string GetVarListDBName(Int16 iModelType, Int16 iSolType, String sModelName,
                                            out String sVarDBName, out String sVarDBDataFileName, out String sVarDBLogFileName)
        {
            string sReturn = "";

            sVarDBDataFileName = "";

            string tmp, vSuffix = "";

            sVarDBName = "";
            sVarDBDataFileName = "";
            sVarDBLogFileName = "";

            switch (iModelType)
            {
                case 1:
                case 2:
                case 9:
                    if (iSolType == 1)
                    {
                        vSuffix = "_SM_Vars";
                    }
                    else
                    {
                        vSuffix = "_EO_Vars";
                    }
                    break;
                case 3:
                    vSuffix = "_ACMF_Vars";
                    break;
                case 4:
                    vSuffix = "_Vars";
                    break;
                case 5:
                case 10:
                    vSuffix = "_HSC_Vars";
                    break;
                case 6:
                    vSuffix = "_AMRF_Vars";
                    break;
                case 7:
                    vSuffix = "_EDR_Vars";
                    break;
                case 8:
                    vSuffix = "_DYNF_Vars";
                    break;
                // An unknown model type sets an error but does not stop the method. The names
                // below are still built with an empty suffix, so the out values are filled even
                // when the result is non-empty.
                default:
                    sReturn = string.Format(AOLLocalization.Properties.Resources.UnexpectedModelTypeEncountered,iModelType.ToString());
                    break;
            }

            try
            {
                // Path.ChangeExtension with null removes the extension but keeps any directory
                // part, so a full path gives names that include that directory.
                tmp = Path.ChangeExtension(sModelName, null);
                sVarDBName = tmp + vSuffix;
                sVarDBDataFileName = sVarDBName + "Data.mdf";
                sVarDBLogFileName = sVarDBName + "Data_log.ldf";
            }
            catch (System.Exception ex)
            {
                // An exception here replaces any unknown-type message set above.
                sReturn = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sReturn.Length > 0)
            {
                sReturn += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                             System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sReturn;
        }

        /// <summary>
        /// Returns the extension without its dot, so "a.txt" gives "txt". A name with no extension,
        /// or one ending in a dot, returns sDefExtesion. Errors are thrown because the return value
        /// carries the extension.
        /// </summary>
        public static string GetFileExtension(string sFileName, string sDefExtesion)
        {
            string sReturn = "";

            string sExtension;
            string sExt = sDefExtesion;

            try
            {
                sExtension = Path.GetExtension(sFileName);
                if (!string.IsNullOrEmpty(sExtension))
                {
                    sExt = sExtension.Substring(1);
                }
            }
            catch (System.Exception ex)
            {
                sReturn = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sReturn.Length > 0)
            {
                sReturn += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                             System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sReturn);
            }

            return sExt;
        }

        /// <summary>
        /// Recursively copies the files and subfolders of sSourceDir into sDestinationDir, creating
        /// destination folders as needed and overwriting existing files. At each level, files are
        /// copied before the method descends into subfolders. The first failing subfolder stops the
        /// copy, and whatever was already copied stays in place.
        /// </summary>
        public static string CopyFolder(string sSourceDir, string sDestinationDir)
        {
            string sReturn = "";

            try
            {
                if (!Directory.Exists(sSourceDir))
                {
                    sReturn = string.Format(AOLLocalization.Properties.Resources.SourceDirectoryDoesNotExist, sSourceDir);
                    goto Handler;
                }

                DirectoryInfo dir_info = new DirectoryInfo(sSourceDir);

                if (!Directory.Exists(sDestinationDir))
                {
                    Directory.CreateDirectory(sDestinationDir);
                }

                string sSubDestinationFiles;
                string sSubDestinationDirs;

                foreach (FileInfo file in dir_info.GetFiles())
                {
                    sSubDestinationFiles = Path.Combine(sDestinationDir, file.Name);
                    File.Copy(file.FullName, sSubDestinationFiles, true);
                }
                foreach (DirectoryInfo subFolder in dir_info.GetDirectories())
                {
                    sSubDestinationDirs = Path.Combine(sDestinationDir, subFolder.Name);
                    sReturn = CopyFolder(subFolder.FullName, sSubDestinationDirs);
                    // Each level appends its own Routine line to a failure from below, so an error
                    // two folders deep comes back with three Routine lines, one per level.
                    if (sReturn.Length > 0) goto Handler;
                }
            }
            catch (System.Exception ex)
            {
                sReturn = ex.Message + "\r\n" + ex.StackTrace;
            }

        Handler:;
            if (sReturn.Length > 0)
            {
                sReturn += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                             System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sReturn;
        }
 
        /// <summary>
        /// Copies the items named in sNames from sTopDir to sDesDir. sNames and sTypes are parallel
        /// lists separated by '|'. Type "1" copies a folder through CopyFolder, and any other value
        /// copies a single file with overwrite. For "Data|a.txt" and "1|0", it copies folder Data
        /// and file a.txt. Each item's failure is appended to the result on its own line, and the
        /// loop moves on to the next item.
        /// </summary>
        public static string CopyFolderContent(string sTopDir, string sDesDir, string sNames, string sTypes)
        {
            string sReturn = "";
            string sReturn1 = "";
            string[] Names, Types;
            char[] arr = { '|' };

            try
            {
                // An empty name list counts as success, with nothing copied.
                if (sNames.Length == 0) goto Handler;

                Names = sNames.Split(arr);
                Types = sTypes.Split(arr);

                for (int i = 0; i < Names.Length; i++)
                {
                    // Types must have at least as many entries as Names. An index beyond Types
                    // throws, and the outer catch then makes that exception the only message,
                    // replacing any gathered so far.
                    if (Types[i].Equals("1", StringComparison.InvariantCulture))
                    {
                        try
                        {
                            sReturn1 = FileFolderUtils.CopyFolder(Path.Combine(sTopDir, Names[i]), Path.Combine(sDesDir, Names[i]));
                            if (sReturn1.Length > 0)
                            {
                                if (sReturn.Length > 0) sReturn += "\r\n";
                                sReturn = sReturn + sReturn1;
                            }
                        }
                        catch (System.Exception ex)
                        {
                            if (sReturn.Length > 0) sReturn += "\r\n";
                            sReturn = sReturn + ex.Message + "\r\n" + ex.StackTrace;
                        }
                    }
                    else
                    {
                        try
                        {
                            // File copies require sDesDir to exist; otherwise File.Copy throws and
                            // the exception is recorded for that item.
                            File.Copy(Path.Combine(sTopDir, Names[i]), Path.Combine(sDesDir, Names[i]), true);
                        }
                        catch (System.Exception ex)
                        {
                            if (sReturn.Length > 0) sReturn += "\r\n";
                            sReturn = sReturn + ex.Message + "\r\n" + ex.StackTrace;
                        }
                    }

                }
            }
            catch (System.Exception ex)
            {
                sReturn = ex.Message + "\r\n" + ex.StackTrace;
            }

        Handler:;
            if (sReturn.Length > 0)
            {
                sReturn += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                             System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sReturn;
        }

        /// <summary>
        /// Applies an icon to an existing folder through FolderSetting.changeIcon. The icon file is
        /// AOLProjectFolder.ico for Create or AOLExportFolder.ico for Export, taken from the
        /// directory returned by AppUtils.GetAOLXeqDir. The result of changeIcon becomes this
        /// method's result.
        /// </summary>
        public static string CreateFolderIcon(string sFolderPath, FolderCategory sCategory)
        {
            string sReturn = "";
            string sIconPathName = "";

            try
            {
                if (!Directory.Exists(sFolderPath))
                {
                    sReturn = string.Format(AOLLocalization.Properties.Resources.PathDoesNotExist, sFolderPath);
                    goto Handler;
                }

                string sAOLXeqDir;
                sReturn = AppUtils.GetAOLXeqDir(out sAOLXeqDir);
                if (sReturn != "") goto Handler;

                // A category other than Create or Export leaves sIconPathName empty, so the
                // existence check below fails and reports the PathDoesNotExist message with an
                // empty path.
                switch (sCategory)
                {
                    case FolderCategory.Create:
                        sIconPathName = Path.Combine(sAOLXeqDir, "AOLProjectFolder.ico");
                        break;
                    case FolderCategory.Export:
                        sIconPathName = Path.Combine(sAOLXeqDir, "AOLExportFolder.ico");
                        break;
                }

                // The icon file must exist before changeIcon is called.
                if (!File.Exists(sIconPathName))
                {
                    sReturn = string.Format(AOLLocalization.Properties.Resources.PathDoesNotExist, sIconPathName);
                    goto Handler;
                }

                sReturn = FolderSetting.changeIcon(sFolderPath, sIconPathName);
            }
            catch (System.Exception ex)
            {
                sReturn = ex.Message + "\r\n" + ex.StackTrace;
            }

        Handler:;

            if (sReturn.Length > 0)
            {
                sReturn += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                             System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sReturn;
        }
    }
}
