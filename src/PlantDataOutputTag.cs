/*
 * Holds one plant data output tag (upper-cased name, a numeric or character value and a quality
 * symbol) and parses text of "name;value;quality" lines into a dictionary keyed by tag name. The
 * parser resolves each name to an ID through the current run's m_dicTagNameUTID, then reads that
 * ID's ValueDataType from m_dicTIDTagInSsd to decide whether the value stays text or is parsed as
 * a float. It stops at the first bad line and returns a message; an empty string means every line
 * was accepted.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.SqlServer.Management.Smo;
using System.Globalization;
using Microsoft.VisualBasic;

namespace WelraRel
{
    public class PlantDataOutputTag
    {
        private string m_NameU;

        private float m_Value;

        private string m_CharVal;

        private string m_Quality;
        public PlantDataOutputTag()
        {
            Initialize();
        }
        /// <summary>
        /// Creates a tag holding a numeric value.
        /// </summary>
        /// <param name="sTagNameU"></param>
        /// <param name="fValue"></param>
        /// <param name="sQuality"></param>
        /// <remarks></remarks>
        public PlantDataOutputTag(string sTagNameU,float fValue,string sQuality)
        {
            Initialize();
            m_NameU  = sTagNameU;
            m_Value = fValue;
            m_Quality = sQuality;
        }
        public PlantDataOutputTag(string sTagNameU, string sCharVal, string sQuality)
        {
            Initialize();
            m_NameU = sTagNameU;
            m_CharVal = sCharVal;
            m_Quality = sQuality;
        }
        /// <summary>
        /// Every constructor calls this first, so any field the chosen constructor doesn't set
        /// keeps its default: a character tag keeps Value -9999 and a numeric tag keeps CharVal
        /// empty.
        /// </summary>
        private void Initialize()
        {
            m_NameU = "";
            m_Quality = "B";
            m_Value = -9999;
            m_CharVal = "";
        }
        public string NameU
        {
            get { return m_NameU; }
            set { m_NameU = value; }
        }
        public float Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }
        public string CharVal
        {
            get { return m_CharVal; }
            set { m_CharVal = value; }
        }
        public string Quality
        {
            get { return m_Quality; }
            set { m_Quality = value; }
        }
        public string QualityDescription
        {
            // Two lookups: the Quality symbol is turned into an integer through the QUALITYSYMBOL
            // list, and that integer into text through the QUALITY list.
            get{ return AOLLists.I2S(AOLConstListEnum.QUALITY, AOLLists.S2I(AOLConstListEnum.QUALITYSYMBOL, Quality)); }
        }
        /// <summary>
        /// This routine parses the plant data tag values into dictionary object.
        /// </summary>
        /// <param name="sFileContent"></param>
        /// <param name="dicTagNameUPDOutputTag"></param>
        /// <returns></returns>
        public static string PlantDataOutputTagsFromFileContent(string sFileContent, ref Dictionary<string, PlantDataOutputTag> dicTagNameUPDOutputTag)
        {
            string retVal = "";
            try
            {
                // Cleared up front so entries from an earlier call never mix in; after an error
                // the dictionary still holds the lines parsed before the failing one.
                dicTagNameUPDOutputTag.Clear();
                // Watch for empty file.  Just return if this is the case.
                if (!string.IsNullOrWhiteSpace(sFileContent))
                {
                    // RemoveEmptyEntries drops truly empty lines, but a line of only spaces
                    // survives, trims to "" and then fails the three-field check.
                    var arrLines = sFileContent.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                    var dataTags = AppContentBase.m_CurrentDCRunInputs.m_dicTagNameUTID;
                    var dicTIDTagInSsd = AppContentBase.m_CurrentDCRunInputs.m_dicTIDTagInSsd;
                    foreach (string sLine in arrLines)
                    {
                        var sLine2 = sLine.Trim();
                        // "TAG1;12.5;G" gives three fields; a value containing a semicolon gives
                        // four and stops the parse.
                        var arrFields = sLine2.Split(AOLConstants.CharArraySemicolon);
                        if (arrFields.Length != 3)
                        {
                            retVal = string.Format(AOLLocalization.Properties.Resources.IncorrectFormatEncounteredForLineThreeFieldsDelimiteredBySemicolonAreExpected, sLine2);
                            break;
                        }
                        // Upper-casing makes the lookup and the duplicate check ignore case, so
                        // "tag1" and "TAG1" count as the same tag; a key in m_dicTagNameUTID with
                        // lower-case letters can never match.
                        var sTagNameU = arrFields[0].Trim().ToUpper();
                        if (!dataTags.ContainsKey(sTagNameU))
                        {
                            retVal = string.Format(AOLLocalization.Properties.Resources.TagNameNotRecognized,sTagNameU);
                            break;
                        }
                        var TID = dataTags[sTagNameU];

                        var sTagVal = arrFields[1].Trim();
                        var sQuality = arrFields[2].Trim();
                        PlantDataOutputTag PDTag = null;
                        // If the ID has no entry here, the indexer throws and the catch below
                        // turns that into the returned message.
                        switch (dicTIDTagInSsd[TID].ValueDataType)
                        {
                            case (int)TagDataType.DataType_Char:
                                PDTag = new PlantDataOutputTag(sTagNameU, sTagVal, sQuality);
                                break;
                            default:
                                float fTagVal;
                                // With NumberStyles.Any, thousands separators and parentheses are
                                // accepted, so "1,234.5" gives 1234.5 and "(5)" gives -5.
                                if (!float.TryParse(sTagVal, NumberStyles.Any, AOLConstants.Culture_enUS, out fTagVal))
                                {
                                    retVal = string.Format(AOLLocalization.Properties.Resources.FailedToParseValueIntoAFloat, sTagVal);
                                }
                                else
                                {
                                    PDTag = new PlantDataOutputTag(sTagNameU, fTagVal, sQuality);
                                }
                                break;
                        }
                        // Only the float branch sets retVal inside the switch, so this leaves the
                        // loop after a parse failure.
                        if (retVal != "")
                            break;

                        // Checked after parsing, so a repeated name whose value also fails to
                        // parse reports the parse error instead.
                        if (dicTagNameUPDOutputTag.ContainsKey(sTagNameU))
                        {
                            retVal = string.Format(AOLLocalization.Properties.Resources.TagNameAppearsMoreThanOnce, sTagNameU);
                            break;
                        }
                        dicTagNameUPDOutputTag.Add(sTagNameU, PDTag);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a missing key above, becomes the message plus its stack
                // trace.
                retVal = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (retVal != "")
            {
                // Added only on failure so that success still returns exactly "".
                retVal += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return retVal;
        }
 
    }
}
