using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;

using AOLLocalization.Properties;
using BelneLia.AspenCxs;


namespace WelraRel
{
	/// <summary>
	/// This is the NameUtils class
	/// </summary>
	public class NameUtils
	{
		/// <summary Maximum Key Length for a resource>
		/// Maximum allowable key length for a resource. It is arbitrary, but it should be >= 10.
		/// If too small, it becomes tedious to generate the key, and if too big, the name becomes too long.
		/// </summary>
		private const int m_MaximumKeyLength = 92;

		public static string AOLServiceName = "AOLSvc"+ VersionHelper.ExecutableNameSuffix;

		/// <summary Dictionary of Aspen Plus EO Variable Paths and CxS Variable Paths>
		/// Key:	Aspen Plus EO Variable Path, e.g. "NM363.QL."
		/// Value:	CxS Variable Path, e.g. "Streams.NM363.Variables.QL."
		/// </summary>
		public static Dictionary<string, string> m_dicAPEOVarNamePathCxsNamePath = new Dictionary<string, string>();

		#region Utils to process default naming

		/// <summary>
		/// This routine returns a default name that does not exist in the given list. It always appends a suffix to the prefix and returns the default name.
		/// </summary>
		/// <param name="lstExistingName">This is the list of the existing names.</param>
		/// <param name="sNamePrefix">This is the default name prefix.</param>
		/// <param name="sDefaultName">This is the output containing the default name.</param>
		/// <returns>This returns a string. If the string is not empty it is an error message
		/// and encapsulates an exception that occurred in the routine.</returns>
		public static string GetDefaultName(
			List<string> lstExistingName,
			string sNamePrefix,
			out string sDefaultName)
		{
			return GetDefaultName(lstExistingName, sNamePrefix, true, out sDefaultName);
		}

		/// <summary>
		/// This routine returns a default name that does not exist in the given list. It appends a suffix to the prefix
		/// unless no suffix is required and the prefix alone is not in the list.
		/// </summary>
		/// <param name="lstExistingName">This is the list of the existing names.</param>
		/// <param name="sNamePrefix">This is the default name prefix.</param>
		/// <param name="bAlwaysAddSuffix">True for the default name to always contain a suffix, false otherwise.</param>
		/// <param name="sDefaultName">This is the output containing the default name.</param>
		/// <returns>This returns a string. If the string is not empty it is an error message
		/// and encapsulates an exception that occurred in the routine.</returns>
		public static string GetDefaultName(
			List<string> lstExistingName,
			string sNamePrefix,
			bool bAlwaysAddSuffix,
			out string sDefaultName)
		{
			string sReturn = "";
			Dictionary<string, string> dicNameUName = null;
			sDefaultName = "";
			try
			{
				dicNameUName = new Dictionary<string, string>();
				foreach (var sName in lstExistingName)
				{
					// Names are compared without regard to case. Two existing names that differ
					// only in case make Add throw, and that comes back as an error message with
					// sDefaultName left empty.
					dicNameUName.Add(sName.ToUpper(), sName);
				}

				string sTestName, sTestNameU, sSuffix;
				string sNamePrefixU = sNamePrefix.ToUpper();
				// Without a forced suffix, the bare prefix is returned as is when no existing name
				// matches it, ignoring case.
				if (!bAlwaysAddSuffix && !dicNameUName.ContainsKey(sNamePrefixU))
				{
					sDefaultName = sNamePrefix;
					goto FindDefaultName;
				}
				// This tries suffixes 1 through 9998. Example: existing {"DCR-1","dcr-2"} with
				// prefix "DCR-" gives "DCR-3". If all are taken, the method returns an empty error
				// string and an empty sDefaultName, so callers must check the name too.
				for (int i = 1; i < 9999; i++)
				{
					sSuffix = i.ToString();
					sTestNameU = sNamePrefixU + sSuffix;
					if (!dicNameUName.ContainsKey(sTestNameU))
					{
						// The returned name keeps the prefix's original casing, not the
						// upper-cased test name.
						sDefaultName = sNamePrefix + sSuffix;
						goto FindDefaultName;
					}
				}
			}
			catch (System.Exception ex)
			{
				sReturn = ex.Message + "\r\n" + ex.StackTrace;
			}

		FindDefaultName:
			if (sReturn.Length > 0)
			{
				sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sReturn;
		}

		/// <summary>
		/// This routine returns a default name that does not exist in the given list.
		/// </summary>
		/// <param name="lstExistingName">This is the list of the existing names.</param>
		/// <param name="sDefaultName">This is the output containing the default name.</param>
		/// <returns>This returns a string. If the string is not empty it is an error message
		/// and encapsulates an exception that occurred in the routine.</returns>
		public static string GetDefaultDCRunName(
			List<string> lstExistingName,
			out string sDefaultName)
		{
			string sReturn = "";
			sDefaultName = "";
			try
			{
				sReturn = NameUtils.GetDefaultName(lstExistingName, "DCR-", out sDefaultName);
				if (sReturn.Length > 0)
				{
					goto FindDefaultName;
				}
			}
			catch (System.Exception ex)
			{
				sReturn = ex.Message + "\r\n" + ex.StackTrace;
			}
		FindDefaultName:
			if (sReturn.Length > 0)
			{
				sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sReturn;
		}


		/// <summary>
		/// This routine returns a default name that does not exist in the given list.
		/// </summary>
		/// <param name="lstExistingName">This is the list of the existing names.</param>
		/// <param name="sDefaultName">This is the output containing the default name.</param>
		/// <returns>This returns a string. If the string is not empty it is an error message
		/// and encapsulates an exception that occurred in the routine.</returns>
		public static string GetDefaultResultsPlotName(
			List<string> lstExistingName,
			out string sDefaultName)
		{
			string sReturn = string.Empty;
			sDefaultName = string.Empty;
			try
			{
				sReturn = NameUtils.GetDefaultName(lstExistingName, "RP-", out sDefaultName);
				if (sReturn.Length > 0)
				{
					goto FindDefaultName;
				}
			}
			catch (System.Exception ex)
			{
				sReturn = ex.Message + "\r\n" + ex.StackTrace;
			}
		FindDefaultName:
			if (sReturn.Length > 0)
			{
				sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sReturn;
		}

		/// <summary>
		/// This routine returns a default name that does not exist in the given list.
		/// </summary>
		/// <param name="lstExistingName">This is the list of the existing names.</param>
		/// <param name="sDefaultName">This is the output containing the default name.</param>
		/// <returns>This returns a string. If the string is not empty it is an error message
		/// and encapsulates an exception that occurred in the routine.</returns>
		public static string GetDefaultModelRunInputName(
			List<string> lstExistingName,
			out string sDefaultName)
		{
			string sReturn = "";
			sDefaultName = "";
			try
			{
				sReturn = NameUtils.GetDefaultName(lstExistingName, "ModelRunInput-", out sDefaultName);
				if (sReturn.Length > 0)
				{
					goto FindDefaultName;
				}
			}
			catch (System.Exception ex)
			{
				sReturn = ex.Message + "\r\n" + ex.StackTrace;
			}
		FindDefaultName:
			if (sReturn.Length > 0)
			{
				sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sReturn;
		}

		/// <summary>
		/// This routine returns a default name that does not exist in the given list.
		/// </summary>
		/// <param name="lstExistingName">This is the list of the existing names.</param>
		/// <param name="sDefaultName">This is the output containing the default name.</param>
		/// <returns>This returns a string. If the string is not empty it is an error message
		/// and encapsulates an exception that occurred in the routine.</returns>
		public static string GetDefaultRunSequenceName(
			List<string> lstExistingName,
			out string sDefaultName)
		{
			string sReturn = "";
			sDefaultName = "";
			try
			{
				sReturn = NameUtils.GetDefaultName(lstExistingName, "SQ-", out sDefaultName);
				if (sReturn.Length > 0)
				{
					goto FindDefaultName;
				}
			}
			catch (System.Exception ex)
			{
				sReturn = ex.Message + "\r\n" + ex.StackTrace;
			}
		FindDefaultName:
			if (sReturn.Length > 0)
			{
				sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sReturn;
		}

		/// <summary>
		/// This routine returns a default name that does not exist in the given list.
		/// </summary>
		/// <param name="lstExistingName">This is the list of existing names.</param>
		/// <param name="sDefaultName">This is the output containing the default name.</param>
		/// <returns>This returns a string. If the string is not empty it is an error message
		/// and encapsulates an exception that occurred in the routine.</returns>
		public static string GetDefaultProjectName(
			List<string> lstExistingName,
			out string sDefaultName)
		{
			string sReturn = "";
			sDefaultName = "";
			try
			{
				sReturn = NameUtils.GetDefaultName(lstExistingName, "AOLProject", out sDefaultName);
				if (sReturn.Length > 0)
				{
					goto FindDefaultName;
				}
			}
			catch (System.Exception ex)
			{
				sReturn = ex.Message + "\r\n" + ex.StackTrace;
			}
		FindDefaultName:
			if (sReturn.Length > 0)
			{
				sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sReturn;
		}


		/// <summary>
		/// This routine returns a default name that does not exist in the given list.
		/// </summary>
		/// <param name="lstExistingName">This is a list of existing names.</param>
		/// <param name="sDefaultname">This is the output containing the default name.</param>
		/// <returns>This returns a string. If the string is not empty it is an error message
		/// and encapsulates an exception that occurred in the routine.</returns>
		public static string GetDefaultSnapshotName(
			List<string> lstExistingName,
			out string sDefaultname)
		{
			string sReturn = "";
			sDefaultname = "";
			try
			{
				sReturn = NameUtils.GetDefaultName(lstExistingName, "VSnapshot-", out sDefaultname);
				if (sReturn != "")
				{
					goto FindDefaultName;
				}
			}
			catch (System.Exception ex)
			{
				sReturn = ex.Message + "\r\n" + ex.StackTrace;
				goto FindDefaultName;
			}
		FindDefaultName:
			if (sReturn.Length > 0)
			{
				sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sReturn;
		}


		/// <summary>
		/// This routine returns a set of default names that does not exist in the given list.
		/// </summary>
		/// <param name="hsExistingTagNameU">This is the set of the existing tag names.</param>
		/// <param name="dicSigNameUDefTagName">This is the output dictionary accepting the upper-case signal name as the key
		/// and the default tag name as the corresponding value.</param>
		/// <returns>This returns a string. If the string is not empty it is an error message
		/// and encapsulates an exception that occurred in the routine.</returns>
		public static string GetDefaultSignalTagNames(
			HashSet<string> hsExistingTagNameU,
			out Dictionary<string, string> dicSigNameUDefTagName)
		{
			string sReturn = "";
			List<string> lstTestName;
			List<string> lstModelName;
			string sSuffix;
			bool bExist;
			string sTestName;

			int iMaxNumLoops = 1000000000;
			dicSigNameUDefTagName = new Dictionary<string, string>();

			try
			{
				// The signal table must be loaded first so that the model-wise default tag names
				// it fills are available.
				sReturn = AOLSystemHelper.InitializeAOLSignalInDB();
				if (sReturn != "")
				{
					goto FindDefaultName;
				}
				lstModelName = AOLSystemHelper.m_dicModelWiseSigNameUDefTagName.Values.ToList();
				lstTestName = new List<string>();
				// Every tag name gets the same suffix: none first, then "_1", "_2", and so on. A
				// suffix is accepted only if none of the suffixed names clashes, without regard to
				// case, with an existing tag.
				for (int i = 0; i < iMaxNumLoops; i++)
				{
					if (i == 0)
					{
						sSuffix = "";
					}
					else
					{
						sSuffix = "_" + i.ToString();
					}
					lstTestName.Clear();
					bExist = false;
					for (int j = 0; j < lstModelName.Count; j++)
					{
						sTestName = lstModelName[j] + sSuffix;
						if (hsExistingTagNameU.Contains(sTestName.ToUpper()))
						{
							bExist = true;
							break;
						}
						// lstTestName is filled but never read after the loop.
						lstTestName.Add(lstModelName[j] + sSuffix);
					}
					if (!bExist)
					{
						foreach (var kvp in AOLSystemHelper.m_dicModelWiseSigNameUDefTagName)
						{
							// The output has the same keys as the model-wise dictionary, so it
							// holds one entry for each signal.
							dicSigNameUDefTagName.Add(kvp.Key, kvp.Value + sSuffix);
						}
						goto FindDefaultName;
					}
				}
				// This is reached only when every suffix up to iMaxNumLoops clashed.
				sReturn = Resources.FailedToGenerateUniqueDefaultSignalTagNames;
			}
			catch (System.Exception ex)
			{
				sReturn = ex.Message + "\r\n" + ex.StackTrace;
			}
		FindDefaultName:
			if (sReturn!= "")
			{
				sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sReturn;
		}
		#endregion


		/// <summary>
		/// This routine removes the varibale prefix from as "Top.XX.YY.....", "Top.XX.Blocks.XX.XX.....", "Root.XX....).
		/// In case the variable prefix is unrecognized or empty, it is still treated as successful.
		/// </summary>
		/// <param name="sVarFullname">This is an in/out argument. It is the full varaible name to be modified.</param>
		/// <param name="sPrefix">This is an out argument. It is the prefix removed from the full variable name.</param>
		/// <returns>This returns a string. If the string is not empty it is an error message
		/// and encapsulates an exception that occurred in the routine.</returns>
		public static string RemoveVarPrefix(ref string sVarFullname, ref string sPrefix)
		{
			string sReturn = string.Empty;

			try
			{
				// A null or empty name counts as success. sPrefix is then left as the caller
				// passed it, and the same is true when no prefix matches.
				if (string.IsNullOrEmpty(sVarFullname))
				{
					goto FindDefaultName;
				}
				// The longer prefix is tested first, because it also starts with "Top.appModel.".
				// Testing the shorter one first would leave "EO Flowsheet.appModel." on the name.
				if (sVarFullname.StartsWith("Top.appModel.EO Flowsheet.appModel."))
				{
					// 35, 13 and 5 are the lengths of the matching prefixes.
					sVarFullname = sVarFullname.Substring(35);
					sPrefix = "Top.appModel.EO Flowsheet.appModel.";
				}
				else if (sVarFullname.StartsWith("Top.appModel."))
				{
					sVarFullname = sVarFullname.Substring(13);
					sPrefix = "Top.appModel.";
				}
				else if (sVarFullname.StartsWith("Root."))
				{
					sVarFullname = sVarFullname.Substring(5);
					sPrefix = "Root.";
				}
			}
			catch (System.Exception ex)
			{
				sReturn = ex.Message + "\r\n" + ex.StackTrace;
			}

		FindDefaultName:
			if (sReturn.Length > 0)
			{
				sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sReturn;
		}


		/// <summary>
		/// This routine creates a resource key corresponding to the given content. For example, this routine
		/// will generate "TreatContentAsAPartOfFilePath" for the content "Treat content as a part of file path.".
		/// </summary>
		/// <param name="sContent">This is the input content.</param>
		/// <param name="sResourceKey">This is the output resource key.</param>
		/// <returns>This returns a string. If the string is not empty it is an error message
		/// and encapsulates an exception that occurred in the routine.</returns>
		public static string ContentToResourceKey(
			string sContent, 
			out string sResourceKey)
		{
			string sReturn = "";
			sResourceKey = "";
			try
			{
				if (string.IsNullOrWhiteSpace(sContent))
				{
					sReturn = Resources.ContentIsBlank;
					goto FindDefaultName;
				}
				// Punctuation, including placeholders "{0}" to "{5}", becomes spaces, so it splits
				// words rather than joining them. Placeholders above {5} survive as letters and
				// digits inside the key.
				sContent = sContent.Replace("@", " ");
				sContent = sContent.Replace("&", " ");
				sContent = sContent.Replace("?", " ");
				sContent = sContent.Replace("!", " ");
				sContent = sContent.Replace("#", " ");
				sContent = sContent.Replace("'", " ");
				sContent = sContent.Replace("=", " ");
				sContent = sContent.Replace(".", " ");
				sContent = sContent.Replace(",", " ");
				sContent = sContent.Replace(":", " ");
				sContent = sContent.Replace(";", " ");
				sContent = sContent.Replace("-", " ");
				sContent = sContent.Replace("+", " ");
				sContent = sContent.Replace("(", " ");
				sContent = sContent.Replace(")", " ");
				sContent = sContent.Replace("[", " ");
				sContent = sContent.Replace("]", " ");
				sContent = sContent.Replace("\"", " ");
				sContent = sContent.Replace("/", " ");

				sContent = sContent.Replace("{0}", " ");
				sContent = sContent.Replace("{1}", " ");
				sContent = sContent.Replace("{2}", " ");
				sContent = sContent.Replace("{3}", " ");
				sContent = sContent.Replace("{4}", " ");
				sContent = sContent.Replace("{5}", " ");

				sContent = sContent.Trim();
				// Splitting on single spaces leaves empty entries wherever spaces repeat. Those
				// are skipped and add nothing to the join.
				var sArray = sContent.Split(new char[] { ' ' });
				for (int i = 0; i < sArray.Length; i++)
				{
					sArray[i] = sArray[i].Trim();
					if (sArray[i].Length == 0)
					{
						continue;
					}
					if (sArray[i].Length == 1)
					{
						sArray[i] = sArray[i].ToUpper();
					}
					else
					{
						// Only the first letter is upper-cased and the rest keep their case.
						// Example: "Treat content as a part" gives "TreatContentAsAPart".
						sArray[i] = sArray[i].Substring(0, 1).ToUpper() + sArray[i].Substring(1);
					}
				}
				sResourceKey = string.Join("", sArray);

				if (sResourceKey.Length > m_MaximumKeyLength)
				{
					// Keys longer than 92 characters are cut to 89 and end with "BBB", so they are
					// exactly 92 long. Two long contents that share their first 89 characters give
					// the same key.
					sResourceKey = sResourceKey.Substring(0, m_MaximumKeyLength - 3) + "BBB";
				}
			}
			catch (System.Exception ex)
			{
				sReturn = ex.Message + "\r\n" + ex.StackTrace;
			}

		FindDefaultName:
			if (sReturn != "")
			{
				sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sReturn;
		}

		/// <summary>
		/// This routine initializes the dictionary accepting Aspen Plus EO variable path as the key
		/// and the CxS variable path the corresponding value.
		/// </summary>
		/// <param name="xCxsCase">This is the CxS case for the project</param>
		/// <param name="bReInitialize">True to reinitialize the dictionary, false otherwise.</param>
		/// <returns>This returns a string. If the string is not empty it is an error message
		/// and encapsulates an exception that occurred in the routine.</returns>
		public static string InitializeAPEOVarNameCxsNameDictionary(CxsCase xCxsCase, bool bReInitialize)
		{
			string sReturn = "";

			try
			{
				// Unless asked to reinitialize, a dictionary that is not empty is reused. It is
				// shared static state, so a different case will not rebuild it without
				// bReInitialize.
				if (!bReInitialize)
				{
					if (m_dicAPEOVarNamePathCxsNamePath.Count > 0)
					{
						goto FindDefaultName;
					}
				}

				m_dicAPEOVarNamePathCxsNamePath.Clear();

				// Add "Top.appModel." ","
				sReturn = ProcessAFlowsheetOrHierarchy(xCxsCase, "Top.appModel", "", "", m_dicAPEOVarNamePathCxsNamePath);
				if (sReturn != "")
				{
					goto FindDefaultName;
				}
			}
			catch (System.Exception ex)
			{
				sReturn = ex.Message + "\r\n" + ex.StackTrace;
			}

		FindDefaultName:
			if (sReturn != "")
			{
				sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sReturn;
		}


		/// <summary>
		/// This routine processes a CxS variable hierarchy which could be an flowsheet or a sub-flowsheet
		/// and create a dictionary with Aspen Plus EO path as the key and the CxS path as the value.
		/// This routine recursively calls itself when unexplored sub-flowsheet is encountered.
		/// </summary>
		/// <param name="xCxsCase">This is the CxS case for the project</param>
		/// <param name="sCxsParentPath">This is the in/out CxS variable path which is a flowsheet (e.g. "Top.appModel.EO Flowsheet.appModel") or
		/// a sub-flowshet ("Top.appModel.EO Flowsheet.appModel.Blocks.B1.Data").</param>
		/// <param name="sAPEOVarNameParent">This is the in/out Aspen Plus EO variable path which is a flowsheet (e.g. "Top.appModel.") or
		/// a sub-flowshet ("Top.appModel.B1.").</param>
		/// <param name="sCxsNameParent">This is the in/out CxS variable name path which is a flowsheet (e.g. "") or
		/// a sub-flowshet ("blocks.B1,").</param>		
		/// <param name="dicAPEOVarNameCxsName">This is the output dictionary accepting an Aspen Plus EO path as the key and the
		/// CxS variable path as the corresponding value.</param>
		/// <returns>This returns a string. If the string is not empty it is an error message
		/// and encapsulates an exception that occurred in the routine.</returns>
		public static string ProcessAFlowsheetOrHierarchy(CxsCase xCxsCase, string sCxsParentPath, string sAPEOVarNameParent, string sCxsNameParent,
			Dictionary<string, string> dicAPEOVarNameCxsName)
		{
			string sReturn = "";

			try
			{
				// Only the top flowsheet adds reactions. Sub-flowsheets list only their own
				// streams, options and blocks.
				bool bIsTopFlowsheet = string.Compare(sCxsParentPath, "Top.appModel", true) == 0;

				// Add streams
				List<string> lstTemp;
				// Streams, measurements, design specs, calculators, blocks and reactions all go
				// into one dictionary. A name repeated across these kinds, or a key already
				// present, makes Add throw and stops the build.
				sReturn = CxsUtils.GetStreams(xCxsCase, sCxsParentPath, out lstTemp);
				if (sReturn != "")
				{
					goto FindDefaultName;
				}
				sReturn = AddBSMListToDictionary(lstTemp, sAPEOVarNameParent, sCxsNameParent, dicAPEOVarNameCxsName);
				if (sReturn != "")
				{
					goto FindDefaultName;
				}

				// Add Flowsheeting Options/Measurements
				List<string> lstMeasurements;
				sReturn = CxsUtils.GetItemsUnderFlowsheetingOptions(xCxsCase, sCxsParentPath, "Measurement", out lstMeasurements);
				if (sReturn != "")
				{
					goto FindDefaultName;
				}
				sReturn = AddBSMListToDictionary(lstMeasurements, sAPEOVarNameParent, sCxsNameParent, dicAPEOVarNameCxsName);
				if (sReturn != "")
				{
					goto FindDefaultName;
				}

				// Add Flowsheeting Options/Design-Spec
				List<string> lstDesignSpecs;
				sReturn = CxsUtils.GetItemsUnderFlowsheetingOptions(xCxsCase, sCxsParentPath, "Design-Spec", out lstDesignSpecs);
				if (sReturn != "")
				{
					goto FindDefaultName;
				}
				sReturn = AddBSMListToDictionary(lstDesignSpecs, sAPEOVarNameParent, sCxsNameParent, dicAPEOVarNameCxsName);
				if (sReturn != "")
				{
					goto FindDefaultName;
				}

				// Add Flowsheeting Options/Calculator
				List<string> lstCalculators;
				sReturn = CxsUtils.GetItemsUnderFlowsheetingOptions(xCxsCase, sCxsParentPath, "Calculator", out lstCalculators);
				if (sReturn != "")
				{
					goto FindDefaultName;
				}
				sReturn = AddBSMListToDictionary(lstCalculators, sAPEOVarNameParent, sCxsNameParent, dicAPEOVarNameCxsName);
				if (sReturn != "")
				{
					goto FindDefaultName;
				}


				// Add Blocks
				List<string> lstBlockNames;
				List<bool> lstbIsHierachies;
				sReturn = CxsUtils.GetBlocks(xCxsCase, sCxsParentPath, out lstBlockNames, out lstbIsHierachies);
				if (sReturn != "")
				{
					goto FindDefaultName;
				}
				// Add Reactions
				if (bIsTopFlowsheet)
				{
					List<string> lstTemp2;
					sReturn = CxsUtils.GetReactions(xCxsCase, sCxsParentPath, out lstTemp2);
					if (sReturn != "")
					{
						goto FindDefaultName;
					}
					for (int i = 0; i<lstTemp2.Count; i++)
					{
						// Reactions are appended with false so that lstbIsHierachies stays the
						// same length as lstBlockNames. The index i below relies on this.
						lstBlockNames.Add(lstTemp2[i]);
						lstbIsHierachies.Add(false);
					}
				}
				sReturn = AddBSMListToDictionary(lstBlockNames, sAPEOVarNameParent, sCxsNameParent, dicAPEOVarNameCxsName);
				if (sReturn != "")
				{
					goto FindDefaultName;
				}

				string sSubHierachyCxsParentPath, sSubHierachyVarNameParent;
				for (int i=0; i<lstbIsHierachies.Count; i++)
				{
					if (lstbIsHierachies[i] == true)
					{
						// A hierarchy block's contents live under "<parent>.Blocks.<name>.Data".
						sSubHierachyCxsParentPath = CxsPath.CombinePathAndId(sCxsParentPath, "Blocks");
						sSubHierachyCxsParentPath = CxsPath.CombinePathAndId(sSubHierachyCxsParentPath, lstBlockNames[i]);
						sSubHierachyCxsParentPath = CxsPath.CombinePathAndId(sSubHierachyCxsParentPath, "Data");

						sSubHierachyVarNameParent = lstBlockNames[i] + ".";
						// Keys gain "<block>." and values gain "Blocks.<block>.", so "B1.B2." maps
						// to "Blocks.B1.Blocks.B2.".
						sReturn = ProcessAFlowsheetOrHierarchy(xCxsCase, sSubHierachyCxsParentPath, sAPEOVarNameParent + sSubHierachyVarNameParent, sCxsNameParent + "Blocks." + sSubHierachyVarNameParent, dicAPEOVarNameCxsName);
						if (sReturn != "")
						{
							goto FindDefaultName;
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				sReturn = ex.Message + "\r\n" + ex.StackTrace;
			}

		FindDefaultName:
			if (sReturn != "")
			{
				sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sReturn;
		}

		/// <summary>
		/// This routine appends items to a dictionary having a variable path as the key, and the corresponding item name path as the value.
		/// </summary>
		/// <param name="lstBSM">This is the list of item names.</param>
		/// <param name="sAPEOVarNameParent">This is the Aspen Plus variable path name for the parent flowsheet or hierarchy.</param>
		/// <param name="sCxsNameParent">This is the CxS item name path for the parent flowsheet or hierarchy.</param>
		/// <param name="dicAPEOVarNameCxsName">This is the dicionary accepting Aspen Plus variable path as the key and the CxS variable path
		/// as the corresponding value.</param>
		/// <returns>This returns a string. If the string is not empty it is an error message
		/// and encapsulates an exception that occurred in the routine.</returns>
		private static string AddBSMListToDictionary(List<string> lstBSM, string sAPEOVarNameParent, string sCxsNameParent, 
			Dictionary<string, string> dicAPEOVarNameCxsName)
		{
			string sReturn = "";

			try
			{
				string sName;
				for (int i = 0; i < lstBSM.Count; i++)
				{
					sName = lstBSM[i] + ".";
					// Every item, stream or not, is stored under "Blocks." in the CxS path.
					// Example: stream "S1" with empty parents gives the pair "S1." to
					// "Blocks.S1.".
					dicAPEOVarNameCxsName.Add(sAPEOVarNameParent + sName, sCxsNameParent + "Blocks." + sName);
				}
			}
			catch (System.Exception ex)
			{
				sReturn = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (sReturn != "")
			{
				sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sReturn;
		}

		/// <summary>
		/// This routine converts from variabl full name from "Top.appModel.EO Flowsheet.appModel.Blocks.BC080.Data.Variables."QTOT._MIXED""
		/// to ""Block.BC080.VAR.QTOT._MIXED".
		/// </summary>
		/// <param name="sCxsVarName">This is the CxS variable name "Blocks.P010.Variables."PDROP_MIXED"".</param>
		/// <param name="sAPEOVarName">This is the Aspen Plus EO message variable name "P010.PDROP._Mixed".</param>
		/// <returns>This returns a string. If the string is not empty it is an error message
		/// and encapsulates an exception that occurred in the routine.</returns>
		public static string GetAPEOVarNameByCxsVarName(string sCxsVarName, out string sAPEOVarName)
		{
			string sReturn = "";
			sAPEOVarName = "";

			try
			{
				string sDotSeperatedBlockID;
				// The check ignores case, and the leading "Blocks." (7 characters) is removed.
				// Inner ".Blocks." and ".Variables." become single dots, and all quotes are
				// removed. Example: "Blocks.B1.Blocks.P1.Variables.\"X.Y\"" gives "B1.P1.X.Y".
				if (sCxsVarName.StartsWith("Blocks.", StringComparison.InvariantCultureIgnoreCase))
				{
					sDotSeperatedBlockID = sCxsVarName.Substring(7);
				}
				else
				{
					sDotSeperatedBlockID = sCxsVarName;
				}
				sDotSeperatedBlockID = sDotSeperatedBlockID.Replace(".Blocks.", ".");
				sDotSeperatedBlockID = sDotSeperatedBlockID.Replace(".Variables.", ".");
				sAPEOVarName = sDotSeperatedBlockID.Replace("\"", "");
			}
			catch (System.Exception ex)
			{
				sReturn = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (sReturn != "")
			{
				sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sReturn;
		}

		/// <summary>
		/// This routine converts from variabl full name from "Top.appModel.EO Flowsheet.appModel.Blocks.BC080.Data.Variables."QTOT._MIXED""
		/// to ""Root.BC080.QTOT._MIXED".
		/// </summary>
		/// <param name="sCxsFullName">This is the CxS variable full name "Top.appModel.EO Flowsheet.appModel.Blocks.P010.Variables."PDROP_MIXED"".</param>
		/// <param name="sAPEOVarFullName">This is the Aspen Plus EO message variable full name "Root.P010.PDROP._MIXED".</param>
		/// <returns>This returns a string. If the string is not empty it is an error message
		/// and encapsulates an exception that occurred in the routine.</returns>
		public static string GetAPEOVarFullNameByCxsFullName(string sCxsFullName, out string sAPEOVarFullName)
		{
			string sReturn = "";
			sAPEOVarFullName = "";

			try
			{
				string sAPEOName;
				// 35 is the length of "Top.appModel.EO Flowsheet.appModel.". The input must start
				// with that prefix, otherwise wrong characters are cut, and a shorter string makes
				// Substring throw.
				sReturn = GetAPEOVarNameByCxsVarName(sCxsFullName.Substring(35), out sAPEOName);
				if (sReturn != "")
				{
					goto FindDefaultName;
				}
				sAPEOVarFullName = "Root." + sAPEOName;
			}
			catch (System.Exception ex)
			{
				sReturn = ex.Message + "\r\n" + ex.StackTrace;
			}

		FindDefaultName:
			if (sReturn != "")
			{
				sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sReturn;
		}


		/// <summary>
		/// This routine converts from Aspen Plus EO variabl name "P010.PDROP._MIXED"
		/// to the corresponding CxS varaible "Blocks.P010.Variables."PDROP_MIXED"".
		/// </summary>
		/// <param name="dicAPEOVarNamePathCxsNamePath">This accepts Aspen Plus EO path as the key and the
		/// CxS variable path as the corresponding value.</param>
		/// <param name="sAPEOVarName">This is the Aspen Plus EO variable name.</param>
		/// <param name="sCxsVarName">This is the out CxS variable name.</param>
		/// <returns>This returns a string. If the string is not empty it is an error message
		/// and encapsulates an exception that occurred in the routine.</returns>
		public static string GetCxsVarNameByAPEOVarName(Dictionary<string, string> dicAPEOVarNamePathCxsNamePath, string sAPEOVarName, out string sCxsVarName,
			out bool bDanglingVarEncountered)
		{
			string sReturn = "";
			sCxsVarName = "";
			bDanglingVarEncountered = false;

			try
			{
				// An empty dictionary would make every lookup fail after walking back to the first
				// segment. This reports the missing initialization instead.
				if (dicAPEOVarNamePathCxsNamePath.Count == 0)
				{
					sReturn = string.Format(Resources.IsNotInitialized, "dicAPEOVarNamePathCxsNamePath");
					goto FindDefaultName;
				}

				// Lookups use the upper-cased name. Dictionary keys are built from CxS item names
				// as they are, so a key only matches if it is also upper case.
				string sAPEOVarNameU = sAPEOVarName.ToUpper();
				string sAPEOPathU;
				string sCxsNamePath;
				string sCxsName = "";
				// This walks back one dot-segment at a time until the remaining prefix, which
				// still ends in a dot, is a dictionary key. Example: "P010.PDROP._MIXED" becomes
				// "P010.PDROP._MIXED." (no), then "P010.PDROP." (no), then "P010." (found), giving
				// sCxsName "PDROP._MIXED".
				do
				{
					// 1. See if sNameU ends with a dot. If so, get rid of it.
					if (sAPEOVarNameU.EndsWith(".", StringComparison.InvariantCultureIgnoreCase))
					{
						sAPEOPathU = sAPEOVarNameU.Substring(0, sAPEOVarNameU.Length - 1);
					}
					else
					{
						sAPEOPathU = sAPEOVarNameU;
					}
					// 2. Find the last dot
					int iLastDotIndex = sAPEOPathU.LastIndexOf('.');
					// This covers both no dot and a dot at index 0. Either way no shorter prefix
					// is left to try, so the variable is reported as dangling instead of looping
					// forever.
					if (iLastDotIndex <= 0)
					{
						// If there is no dot, we have an error.
						sReturn = string.Format(Resources.AspenPlusEOVariablePrefixDoesNotContainADot, sAPEOPathU) + "  " + string.Format(
							Resources.VariableMayNoLongerExistInTheModelPleasePerformConsistencyCheckToDeleteThisVariable, sAPEOVarName);
						bDanglingVarEncountered = true;
						goto FindDefaultName;
					}
					// 3. Using the divided index, collect the character afterward to sName.
					sCxsName = sAPEOVarNameU.Substring(iLastDotIndex + 1) + sCxsName;
					// 4. Using the divided index, remove the chracter afterward including the dot, and place it to sName.
					sAPEOVarNameU = sAPEOVarNameU.Substring(0, iLastDotIndex + 1);
					// 5. Repeat 1 to 4 until sAPEOVarNameU is found from the dictionary.
				} while (!dicAPEOVarNamePathCxsNamePath.ContainsKey(sAPEOVarNameU));

				// 6. Construct the CxS variable name
				sCxsVarName = dicAPEOVarNamePathCxsNamePath[sAPEOVarNameU] + "Variables.\"" + sCxsName + "\"";
			}
			catch (System.Exception ex)
			{
				sReturn = ex.Message + "\r\n" + ex.StackTrace;
			}

		FindDefaultName:
			if (sReturn != "")
			{
				sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sReturn;
		}

		/// <summary>
		/// This routine converts from Aspen Plus EO variabl full name "Root.BC080.QOT._MIXED"
		/// to the CxS varaible "Top.appModel.EO Flowsheet.appModel.Blocks.BC080.Data.Variables."QTOT._MIXED"".
		/// </summary>
		/// <param name="dicAPEOVarNamePathCxsNamePath">This is the dictionary variable paths and CxS variable paths.</param>
		/// <param name="sAPEOVarFullName">This is the Aspen Plus EO variable full name.</param>
		/// <param name="sCxsVarFullName">This is the CxS variable full name.</param>
		/// <returns>This returns a string. If the string is not empty it is an error message
		/// and encapsulates an exception that occurred in the routine.</returns>
		public static string GetCxsVarFullNameByAPEOVarFullName(Dictionary<string, string> dicAPEOVarNamePathCxsNamePath, string sAPEOVarFullName, out string sCxsVarFullName,
			out bool bDanglingVarEncountered)
		{
			string sReturn = "";
			sCxsVarFullName = "";
			bDanglingVarEncountered = false;

			try
			{
				string sCxsName;
				// 5 is the length of "Root.". The caller checks that prefix before calling. A
				// shorter string makes Substring throw, and the exception is returned as an error.
				string sAPEOName = sAPEOVarFullName.Substring(5);
				sReturn = GetCxsVarNameByAPEOVarName(dicAPEOVarNamePathCxsNamePath, sAPEOName, out sCxsName, out bDanglingVarEncountered);
				if (sReturn != "")
				{
					goto FindDefaultName;
				}
				sCxsVarFullName = "Top.appModel.EO Flowsheet.appModel." + sCxsName;
			}
			catch (System.Exception ex)
			{
				sReturn = ex.Message + "\r\n" + ex.StackTrace;
			}

		FindDefaultName:
			if (sReturn != "")
			{
				sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sReturn;
		}

		/// <summary>
		/// This routine converts from HYSYSEO variabl name "6"Bed Temperatures","UC288"
		/// to the APEO name "UC288", 
		/// </summary>
		/// <param name="iVariableTypeInEnum">This is the variable tyep in enumeration.</param>
		/// <param name="sDisplayName">This is the variable name of HYSYSEO variable.</param>
		/// <param name="sAPEOName">This is the out APEO name "UC288".</param>
		/// <returns>This returns a string. If the string is not empty it is an error message
		/// and encapsulates an exception that occurred in the routine.</returns>
		public static string GetAPEONameFromHYSYSEOVar(VariableTypeEnum iVariableTypeInEnum, string sDisplayName, out string sAPEOName)
		{
			string sReturn = "";
			sAPEOName = "";

			try
			{
				// Blank names and types other than HYSYSEO return success with sAPEOName empty.
				if (string.IsNullOrWhiteSpace(sDisplayName))
				{
					goto FindDefaultName;
				}
				if (iVariableTypeInEnum != VariableTypeEnum.HYSYSEO)
				{
					goto FindDefaultName;
				}
				// The name must end in a quote. The text between the last two quotes is returned.
				// Example: ...,"UC288" gives UC288.
				if (!sDisplayName.EndsWith("\"", StringComparison.InvariantCultureIgnoreCase))
				{
					sReturn = string.Format(Resources.HYSYSEOVariableShouldEndWithADoubleQuote, sDisplayName);
					goto FindDefaultName;
				}
				string sTemp1 = sDisplayName.Substring(0, sDisplayName.Length - 1);
				int iIndex = sTemp1.LastIndexOf('"');
				// An index of 0 is also rejected, because a name whose only other quote is its
				// first character is treated as malformed.
				if (iIndex <= 0)
				{
					sReturn = string.Format(Resources.HYSYSEOVariableNameIsIllFormatted, sDisplayName);
					goto FindDefaultName;
				}
				sAPEOName = sTemp1.Substring(iIndex + 1);
			}
			catch (System.Exception ex)
			{
				sReturn = ex.Message + "\r\n" + ex.StackTrace;
			}

		FindDefaultName:
			if (sReturn != "")
			{
				sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sReturn;
		}

		/// <summary>
		/// This routine changes CxS variable full name to APEO varable full name for the given sensitivity
		/// table to be used for crerating DCR double pass shocking elements.
		/// </summary>
		/// <param name="sModelRunInfo">This is the input string for the CxS variable full name to be replaced into the APEO variable full name.</param>
		/// <param name="bRepalced">True when the replacement has been done, false otherwise.</param>
		/// <returns>This returns a string. If the string is not empty it is an error message
		/// and encapsulates an exception that occurred in the routine.</returns>		
		public static string RepalceCxsFullNameWithAPEOFullName(ref string sModelRunInfo, out bool bRepalced)
		{
			string sReturn = "";
			bRepalced = false;

			try
			{
				string sModelRunInfoU = sModelRunInfo.ToUpper();
				string sCxsFullName, sAPEOVarFullName;
				// The prefix includes the opening parenthesis, so only names written as
				// "(Top....)" are matched. The search runs on an upper-cased copy, so indices
				// found there are used on the original text. This holds only while ToUpper keeps
				// the length of the string.
				string sCxsTop = "(Top.appModel.EO Flowsheet.appModel.".ToUpper();

				int iIndex = sModelRunInfoU.IndexOf(sCxsTop);
				if (iIndex < 0)
				{
					goto FindDefaultName;
				}
				// iIndex points at the opening parenthesis, so +1 drops it. If no closing
				// parenthesis follows, IndexOf below returns -1 and Substring throws, which is
				// reported as an error message.
				sCxsFullName = sModelRunInfo.Substring(iIndex+1);
				iIndex = sCxsFullName.IndexOf(")");
				sCxsFullName = sCxsFullName.Substring(0, iIndex);
				
				sReturn = GetAPEOVarFullNameByCxsFullName(sCxsFullName, out sAPEOVarFullName);
				if (sReturn != "")
				{
					goto FindDefaultName;
				}
				// Replace swaps every occurrence of this full name, not just the first, so
				// repeated references are handled in one pass. The recursive call then finds the
				// next one, because a replaced name no longer starts with the searched prefix.
				// Recursion ends when IndexOf finds no prefix left.
				sModelRunInfo = sModelRunInfo.Replace(sCxsFullName, sAPEOVarFullName);
				bRepalced = true;
				bool bRepalcedAgain;
				// The result of the recursive call is not needed, because bRepalced is already
				// true once one name has been swapped.
				sReturn = RepalceCxsFullNameWithAPEOFullName(ref sModelRunInfo, out bRepalcedAgain);
				if (sReturn != "")
				{
					goto FindDefaultName;
				}
			}
			catch (System.Exception ex)
			{
				sReturn = ex.Message + "\r\n" + ex.StackTrace;
			}

		FindDefaultName:
			if (sReturn != "")
			{
				sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sReturn;
		}



		public static string CxsVarFullNameToAPEOVarFullName(string sProjectTopDir)
		{
			string sReturn = "";
			try
			{
				if (!Directory.Exists(sProjectTopDir))
				{
					sReturn = string.Format(Resources.FolderDoesNotExist, sProjectTopDir);
					goto FindDefaultName;
				}
				string sFolderPath = Path.Combine(sProjectTopDir, "ModelRunInputs");
				// A project without a ModelRunInputs folder counts as success.
				if (!Directory.Exists(sFolderPath))
				{
					goto FindDefaultName;
				}
				var dirInfo = new DirectoryInfo(sFolderPath);
				// The first file that fails stops the loop. Files converted earlier stay
				// converted.
				foreach (FileInfo fInfo in dirInfo.GetFiles("*.txt"))
				{
					sReturn = CxsVarFullNameToAPEOVarFullNameForAFile(fInfo.FullName);
					if (sReturn != "")
					{
						goto FindDefaultName;
					}
				}
			}
			catch (System.Exception ex)
			{
				sReturn = ex.Message + "\r\n" + ex.StackTrace;
			}

		FindDefaultName:
			if (sReturn != "")
			{
				sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sReturn;
		}


		/// <summary>
		/// This routine converts from the CxS variable full name to Aspen EO variable full name.
		/// </summary>
		/// <param name="sFilePathName">This is the path name of the file to be converted.</param>
		/// <returns>This returns a string. If the string is not empty it is an error message
		/// and encapsulates an exception that occurred in the routine.</returns>
		public static string CxsVarFullNameToAPEOVarFullNameForAFile(string sFilePathName)
		{
			string sReturn = "";

			try
			{
				if (!File.Exists(sFilePathName))
				{
					sReturn = string.Format(Resources.FileDoesNotExist, sFilePathName);
					goto FindDefaultName;
				}
				string sContent;
				sReturn = FileFolderUtils.GetFileContent(out sContent, sFilePathName);
				if (sReturn != "")
				{
					goto FindDefaultName;
				}
				string[] sTempArray;
				// Table sections are split on a blank line followed by "Table-". Empty pieces are
				// dropped, so a file that starts with the separator is rebuilt without its leading
				// separator.
				sTempArray = sContent.Split(new string[] { "\r\n\r\nTable-" }, StringSplitOptions.RemoveEmptyEntries);
				for (int i = 0; i < sTempArray.Length; i++)
				{
					// Only the section whose text starts with "Variables" is rewritten. The break
					// below stops after the first such section, so any later variables tables are
					// left unchanged.
					if (!sTempArray[i].StartsWith("Variables", StringComparison.InvariantCultureIgnoreCase))
					{
						continue;
					}
					string sTemp = sTempArray[i];
					sReturn = CxsVarFullNameToAPEOVarFullNameForAVariableTable(ref sTemp, out bool bReplaced);
					if (sReturn != "")
					{
						goto FindDefaultName;
					}
					// If nothing was replaced, the file is not written again. This returns at once
					// without looking at any later sections.
					if (!bReplaced)
					{
						goto FindDefaultName;
					}
					sTempArray[i] = sTemp;
					// The whole file is joined back and written only after a section has changed.
					// Writing is skipped when no name needed converting.
					sContent = string.Join("\r\n\r\nTable-", sTempArray);
					sReturn = FileFolderUtils.PutFileContent(sFilePathName, sContent);
					if (sReturn != "")
					{
						goto FindDefaultName;
					}
					break;
				}
			}
			catch (System.Exception ex)
			{
				sReturn = ex.Message + "\r\n" + ex.StackTrace;
			}

		FindDefaultName:
			if (sReturn != "")
			{
				sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sReturn;
		}

		/// <summary>
		/// This routine converts from the CxS variable full name to Aspen EO variable full name.
		/// </summary>
		/// <param name="sVTable">This is the in/out variable table.</param>
		/// <param name="bReplaced">This is an output whether varaible full name is replaced or not.</param>
		/// <returns>This returns a string. If the string is not empty it is an error message
		/// and encapsulates an exception that occurred in the routine.</returns>
		public static string CxsVarFullNameToAPEOVarFullNameForAVariableTable(ref string sVTable, out bool bReplaced)
		{
			string sReturn = "";
			bReplaced = false;

			try
			{
				string[] sTempArray = sVTable.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
				string[] sVarDef;
				string sAPEOVarFullName;
				bool bModified;
				// The first two lines of a table are skipped, so line 2 is the first variable
				// definition. Each line is fields separated by semicolons, and the variable full
				// name comes first.
				for (int i = 2; i < sTempArray.Length; i++)
				{
					bModified = false;
					sVarDef = sTempArray[i].Split(AOLConstants.CharArraySemicolon);
					// A variable name not in CxS form is kept as it is.
					if (sVarDef[0].StartsWith("Top.appModel.EO Flowsheet.appModel.", StringComparison.InvariantCultureIgnoreCase))
					{
						sReturn = GetAPEOVarFullNameByCxsFullName(sVarDef[0], out sAPEOVarFullName);
						if (sReturn != "")
						{
							goto FindDefaultName;
						}
						sVarDef[0] = sAPEOVarFullName;
						bReplaced = true;
						bModified = true;
					}
					if (bModified)
					{
						sTempArray[i] = string.Join(";", sVarDef);
					}
				}
				if (bReplaced)
				{
					// Rejoined lines use CRLF, whatever newline strings
					// AOLConstants.StringArrayNewLine splits on. Blank lines were already removed
					// by the split.
					sVTable = string.Join("\r\n", sTempArray);

				}
			}
			catch (System.Exception ex)
			{
				sReturn = ex.Message + "\r\n" + ex.StackTrace;
			}

		FindDefaultName:
			if (sReturn != "")
			{
				sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sReturn;
		}

		/// <summary>
		/// This routine converts from the Aspen EO variable full name to the CxS variable full name.
		/// </summary>
		/// <param name="dicAPEOVarNamePathCxsNamePath">This accepts Aspen Plus EO path as the key and the
		/// CxS variable path as the corresponding value.</param>
		/// <param name="sFilePathName">This is the path name of the file to be converted.</param>
		/// <returns>This returns a string. If the string is not empty it is an error message
		/// and encapsulates an exception that occurred in the routine.</returns>
		public static string APEOVarFullNameToCxsVarFullNameForAFile(Dictionary<string, string> dicAPEOVarNamePathCxsNamePath, string sFilePathName)
		{
			string sReturn = "";

			try
			{
				if (!File.Exists(sFilePathName))
				{
					sReturn = string.Format(Resources.FileDoesNotExist, sFilePathName);
					goto FindDefaultName;
				}
				string sContent;
				sReturn = FileFolderUtils.GetFileContent(out sContent, sFilePathName);
				if (sReturn != "")
				{
					goto FindDefaultName;
				}
				string[] sTempArray;
				// This uses the same section split and first-variables-table rule as the
				// CxS-to-APEO file conversion, so the two conversions change the same section.
				sTempArray = sContent.Split(new string[] { "\r\n\r\nTable-" }, StringSplitOptions.RemoveEmptyEntries);
				for (int i = 0; i < sTempArray.Length; i++)
				{
					if (!sTempArray[i].StartsWith("Variables", StringComparison.InvariantCultureIgnoreCase))
					{
						continue;
					}
					string sTemp = sTempArray[i];
					sReturn = APEOVarFullNameToCxsVarFullNameForAVariableTable(dicAPEOVarNamePathCxsNamePath, ref sTemp, out bool bReplaced);
					if (sReturn != "")
					{
						goto FindDefaultName;
					}
					if (!bReplaced)
					{
						goto FindDefaultName;
					}
					sTempArray[i] = sTemp;
					sContent = string.Join("\r\n\r\nTable-", sTempArray);
					sReturn = FileFolderUtils.PutFileContent(sFilePathName, sContent);
					if (sReturn != "")
					{
						goto FindDefaultName;
					}
					break;
				}
			}
			catch (System.Exception ex)
			{
				sReturn = ex.Message + "\r\n" + ex.StackTrace;
			}

		FindDefaultName:
			if (sReturn != "")
			{
				sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sReturn;
		}

		/// <summary>
		/// This routine converts from the Aspen EO variable full name to the CxS variable full name.
		/// </summary>
		/// <param name="dicAPEOVarNamePathCxsNamePath">This accepts Aspen Plus EO path as the key and the
		/// CxS variable path as the corresponding value.</param>
		/// <param name="sVTable">This is the in/out variable table.</param>
		/// <param name="bReplaced">This is the output whether the variable name has been replaced or
		/// not. True for replaced, false otherwise.</param>
		/// <returns>This returns a string. If the string is not empty it is an error message
		/// and encapsulates an exception that occurred in the routine.</returns>
		public static string APEOVarFullNameToCxsVarFullNameForAVariableTable(Dictionary<string, string> dicAPEOVarNamePathCxsNamePath, ref string sVTable,
			out bool bReplaced)
		{
			string sReturn = "";
			bReplaced = false;

			try
			{
				string[] sTempArray = sVTable.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
				string[] sVarDef;
				string sCxsVarFullName;
				bool bModified;
				// Rows 0 and 1 are the table header and are never converted. Only first fields
				// starting with "Root." are mapped. A dangling variable ends the whole table with
				// an error, and nothing is rejoined.
				for (int i = 2; i < sTempArray.Length; i++)
				{
					bModified = false;
					sVarDef = sTempArray[i].Split(AOLConstants.CharArraySemicolon);
					if (sVarDef[0].StartsWith("Root.", StringComparison.InvariantCultureIgnoreCase))
					{
						// bDanglingVarEncountered is thrown away here. A dangling name shows up
						// only through the error string returned.
						sReturn = GetCxsVarFullNameByAPEOVarFullName(dicAPEOVarNamePathCxsNamePath, sVarDef[0], out sCxsVarFullName, out bool bDanglingVarEncountered);
						if (sReturn != "")
						{
							goto FindDefaultName;
						}
						sVarDef[0] = sCxsVarFullName;
						bReplaced = true;
						bModified = true;
					}
					if (bModified)
					{
						sTempArray[i] = string.Join(";", sVarDef);
					}
				}
				if (bReplaced)
				{
					// If one row fails, the loop exits before this point, so sVTable keeps its
					// original text and the rows already converted are lost.
					sVTable = string.Join("\r\n", sTempArray);

				}
			}
			catch (System.Exception ex)
			{
				sReturn = ex.Message + "\r\n" + ex.StackTrace;
			}

		FindDefaultName:
			if (sReturn != "")
			{
				sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sReturn;
		}
	}// End of public class NameUtils
}// End of namespace WelraRel
