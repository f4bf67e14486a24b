/*
 * Resolves the configuration timestamp slot for each column key of several display and data
 * tables, and caches the results in static arrays of AOLSystemHelper. Each Initialize...Schema
 * method checks its own static flag. When the flag is false, it fills its array position by
 * position from GetCfgTimeStampIndex and then sets the flag, so later calls skip the lookups while
 * the flag stays true. Several methods have no keys to look up and just set their flag. Every
 * method catches any exception and returns it as text instead of throwing, so an empty result
 * means success.
 */
using System;
using System.Reflection;

namespace WelraRel
{
	public static partial class AOLSystemHelper
	{
		/// <summary>
		/// Fills the nine-slot cache for the bad-data-slice table: slots 0 to 6 hold the column
		/// keys, and slots 7 and 8 hold the added and deleted markers. Returns an empty string on
		/// success or when already initialized, otherwise the error text built in the catch.
		/// </summary>
		public static string InitializeBadDataSlicesSchema()
		{
			// The return value stays empty unless the catch block replaces it, so callers can
			// treat any non-empty result as a failure report.
			string empty = "";
			try
			{
				// Once the flag is true, none of the lookups below run again, which makes repeated
				// calls cheap.
				if (!AOLSystemHelper.m_bBadDataSlicesSchemaInitialized)
				{
					// Array position is the only link between a slot and its key, so a reader of
					// position 2 gets whatever GetCfgTimeStampIndex returned for
					// BADDATASLICES_STARTTIME.
					AOLSystemHelper.m_arrBadDataSlicesCfgTimeStampIndex[0] = GetCfgTimeStampIndex("BADDATASLICES_NAME");
					AOLSystemHelper.m_arrBadDataSlicesCfgTimeStampIndex[1] = GetCfgTimeStampIndex("BADDATASLICES_DESCRIPTION");
					AOLSystemHelper.m_arrBadDataSlicesCfgTimeStampIndex[2] = GetCfgTimeStampIndex("BADDATASLICES_STARTTIME");
					AOLSystemHelper.m_arrBadDataSlicesCfgTimeStampIndex[3] = GetCfgTimeStampIndex("BADDATASLICES_ENDTIME");
					AOLSystemHelper.m_arrBadDataSlicesCfgTimeStampIndex[4] = GetCfgTimeStampIndex("BADDATASLICES_DATAOPTION");
					AOLSystemHelper.m_arrBadDataSlicesCfgTimeStampIndex[5] = GetCfgTimeStampIndex("BADDATASLICES_MISCELLANEOUS");
					AOLSystemHelper.m_arrBadDataSlicesCfgTimeStampIndex[6] = GetCfgTimeStampIndex("BADDATASLICES_AUTOID");
					// The added and deleted markers use the singular prefix BADDATASLICE_ rather
					// than BADDATASLICES_, so these two lookups depend on that exact spelling.
					AOLSystemHelper.m_arrBadDataSlicesCfgTimeStampIndex[7] = GetCfgTimeStampIndex("BADDATASLICE_ADDED");
					AOLSystemHelper.m_arrBadDataSlicesCfgTimeStampIndex[8] = GetCfgTimeStampIndex("BADDATASLICE_DELETED");
					// The flag is set only after every slot is written. If a lookup throws
					// partway, the flag stays false and the next call repeats all nine lookups
					// from slot 0, overwriting what the earlier attempt stored.
					AOLSystemHelper.m_bBadDataSlicesSchemaInitialized = true;
				}
			}
			catch (Exception err)
			{
				// Builds the error report from the exception message, CRLF, the stack trace, CRLF,
				// then "Routine=" with the declaring type name and the reflected method signature,
				// for example AOLSystemHelper.System.String InitializeBadDataSlicesSchema().
				// Called inside the catch, GetCurrentMethod refers to this method itself.
				empty = string.Concat(new string[]
				{
					err.Message,
					"\r\n",
					err.StackTrace,
					"\r\nRoutine=",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			// The exception is not rethrown, so a failed initialization surfaces only through this
			// string, and the flag left false lets a later call retry.
			return empty;
		}

		/// <summary>
		/// Follows the bad-data-slice pattern for the slice-tag table, with seven slots: 0 to 4 for
		/// columns, and 5 and 6 for the added and deleted markers.
		/// </summary>
		public static string InitializeBadDataSliceTagsSchema()
		{
			string empty = "";
			try
			{
				if (!AOLSystemHelper.m_bBadDataSliceTagsSchemaInitialized)
				{
					// Position 0 carries the lookup for BADDATASLICETAGS_TID and position 2 the
					// one for BADDATASLICETAGS_SLICEID, so moving a line changes what each index
					// means.
					AOLSystemHelper.m_arrBadDataSliceTagsCfgTimeStampIndex[0] = GetCfgTimeStampIndex("BADDATASLICETAGS_TID");
					AOLSystemHelper.m_arrBadDataSliceTagsCfgTimeStampIndex[1] = GetCfgTimeStampIndex("BADDATASLICETAGS_ACTIVE");
					AOLSystemHelper.m_arrBadDataSliceTagsCfgTimeStampIndex[2] = GetCfgTimeStampIndex("BADDATASLICETAGS_SLICEID");
					AOLSystemHelper.m_arrBadDataSliceTagsCfgTimeStampIndex[3] = GetCfgTimeStampIndex("BADDATASLICETAGS_MISCELLANEOUS");
					AOLSystemHelper.m_arrBadDataSliceTagsCfgTimeStampIndex[4] = GetCfgTimeStampIndex("BADDATASLICETAGS_AUTOID");
					AOLSystemHelper.m_arrBadDataSliceTagsCfgTimeStampIndex[5] = GetCfgTimeStampIndex("BADDATASLICETAG_ADDED");
					AOLSystemHelper.m_arrBadDataSliceTagsCfgTimeStampIndex[6] = GetCfgTimeStampIndex("BADDATASLICETAG_DELETED");
					// Set last, so a failure in any of the seven lookups leaves the flag false and
					// the whole set is retried on the next call.
					AOLSystemHelper.m_bBadDataSliceTagsSchemaInitialized = true;
				}
			}
			catch (Exception err)
			{
				empty = string.Concat(new string[]
				{
					err.Message,
					"\r\n",
					err.StackTrace,
					"\r\nRoutine=",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return empty;
		}

		/// <summary>
		/// Has no keys to resolve: when the flag is false it just sets it, keeping the same
		/// try/catch and error-string shape as the methods that do lookups. The result is the empty
		/// string unless the catch runs.
		/// </summary>
		public static string InitializeButtonCondDispSchema()
		{
			string empty = "";
			try
			{
				if (!AOLSystemHelper.m_bButtonCondDispSchemaInitialized)
				{
					// Marks the button conditional-display schema as initialized; nothing is
					// cached for it here.
					AOLSystemHelper.m_bButtonCondDispSchemaInitialized = true;
				}
			}
			catch (Exception err)
			{
				empty = string.Concat(new string[]
				{
					err.Message,
					"\r\n",
					err.StackTrace,
					"\r\nRoutine=",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return empty;
		}

		/// <summary>
		/// Flag-only initializer for the button display schema, with the same return contract as
		/// the others: empty on success, error text from the catch otherwise.
		/// </summary>
		public static string InitializeButtonDisplaySchema()
		{
			string empty = "";
			try
			{
				if (!AOLSystemHelper.m_bButtonDisplaySchemaInitialized)
				{
					AOLSystemHelper.m_bButtonDisplaySchemaInitialized = true;
				}
			}
			catch (Exception err)
			{
				empty = string.Concat(new string[]
				{
					err.Message,
					"\r\n",
					err.StackTrace,
					"\r\nRoutine=",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return empty;
		}

		/// <summary>
		/// Flag-only initializer for the button model schema; no array is touched.
		/// </summary>
		public static string InitializeButtonModelSchema()
		{
			string empty = "";
			try
			{
				if (!AOLSystemHelper.m_bButtonModelSchemaInitialized)
				{
					AOLSystemHelper.m_bButtonModelSchemaInitialized = true;
				}
			}
			catch (Exception err)
			{
				empty = string.Concat(new string[]
				{
					err.Message,
					"\r\n",
					err.StackTrace,
					"\r\nRoutine=",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return empty;
		}

		/// <summary>
		/// Flag-only initializer for the case-scripts schema; further calls have no effect while
		/// the flag stays true.
		/// </summary>
		public static string InitializeCaseScriptsSchema()
		{
			string empty = "";
			try
			{
				if (!AOLSystemHelper.m_bCaseScriptsSchemaInitialized)
				{
					AOLSystemHelper.m_bCaseScriptsSchemaInitialized = true;
				}
			}
			catch (Exception err)
			{
				empty = string.Concat(new string[]
				{
					err.Message,
					"\r\n",
					err.StackTrace,
					"\r\nRoutine=",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return empty;
		}

		/// <summary>
		/// Fills the eight-slot cleanup-spec cache: folder, files, age, age units,
		/// delete-empty-folder and id keys in slots 0 to 5, then the added and deleted markers in 6
		/// and 7.
		/// </summary>
		public static string InitializeCleanupSpecsSchema()
		{
			string empty = "";
			try
			{
				if (!AOLSystemHelper.m_bCleanupSpecsSchemaInitialized)
				{
					// As an example of the position rule, a reader of slot 3 receives the value
					// produced for CLEANUPSPECS_AGEUNITS, not for the age itself, which sits in
					// slot 2.
					AOLSystemHelper.m_arrCleanupSpecsCfgTimeStampIndex[0] = GetCfgTimeStampIndex("CLEANUPSPECS_FOLDER");
					AOLSystemHelper.m_arrCleanupSpecsCfgTimeStampIndex[1] = GetCfgTimeStampIndex("CLEANUPSPECS_FILES");
					AOLSystemHelper.m_arrCleanupSpecsCfgTimeStampIndex[2] = GetCfgTimeStampIndex("CLEANUPSPECS_AGE");
					AOLSystemHelper.m_arrCleanupSpecsCfgTimeStampIndex[3] = GetCfgTimeStampIndex("CLEANUPSPECS_AGEUNITS");
					AOLSystemHelper.m_arrCleanupSpecsCfgTimeStampIndex[4] = GetCfgTimeStampIndex("CLEANUPSPECS_DELETEEMPTYFOLDER");
					AOLSystemHelper.m_arrCleanupSpecsCfgTimeStampIndex[5] = GetCfgTimeStampIndex("CLEANUPSPECS_ID");
					AOLSystemHelper.m_arrCleanupSpecsCfgTimeStampIndex[6] = GetCfgTimeStampIndex("CLEANUPSPEC_ADDED");
					AOLSystemHelper.m_arrCleanupSpecsCfgTimeStampIndex[7] = GetCfgTimeStampIndex("CLEANUPSPEC_DELETED");
					// Written after all eight lookups, so partial results from a failed run are
					// not marked complete.
					AOLSystemHelper.m_bCleanupSpecsSchemaInitialized = true;
				}
			}
			catch (Exception err)
			{
				empty = string.Concat(new string[]
				{
					err.Message,
					"\r\n",
					err.StackTrace,
					"\r\nRoutine=",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return empty;
		}

		/// <summary>
		/// The largest cache here, with 28 slots: run statistics and what-if settings in 0 to 24,
		/// the run id in 25, and the added and deleted markers in 26 and 27.
		/// </summary>
		public static string InitializeDCRunsSchema()
		{
			string empty = "";
			try
			{
				if (!AOLSystemHelper.m_bDCRunsSchemaInitialized)
				{
					// If the array holds fewer than 28 elements, the write past its end raises
					// IndexOutOfRangeException, which the catch turns into the returned text with
					// the flag still false.
					AOLSystemHelper.m_arrDCRunsCfgTimeStampIndex[0] = GetCfgTimeStampIndex("DCRUNS_NAME");
					AOLSystemHelper.m_arrDCRunsCfgTimeStampIndex[1] = GetCfgTimeStampIndex("DCRUNS_DESCRIPTION");
					AOLSystemHelper.m_arrDCRunsCfgTimeStampIndex[2] = GetCfgTimeStampIndex("DCRUNS_STARTTIME");
					AOLSystemHelper.m_arrDCRunsCfgTimeStampIndex[3] = GetCfgTimeStampIndex("DCRUNS_ENDTIME");
					AOLSystemHelper.m_arrDCRunsCfgTimeStampIndex[4] = GetCfgTimeStampIndex("DCRUNS_DURATION");
					AOLSystemHelper.m_arrDCRunsCfgTimeStampIndex[5] = GetCfgTimeStampIndex("DCRUNS_PERCENTATSTEADYSTATE");
					AOLSystemHelper.m_arrDCRunsCfgTimeStampIndex[6] = GetCfgTimeStampIndex("DCRUNS_PERCENTGOOD");
					AOLSystemHelper.m_arrDCRunsCfgTimeStampIndex[7] = GetCfgTimeStampIndex("DCRUNS_NOUTLIER");
					AOLSystemHelper.m_arrDCRunsCfgTimeStampIndex[8] = GetCfgTimeStampIndex("DCRUNS_NBORDER");
					AOLSystemHelper.m_arrDCRunsCfgTimeStampIndex[9] = GetCfgTimeStampIndex("DCRUNS_NCORE");
					AOLSystemHelper.m_arrDCRunsCfgTimeStampIndex[10] = GetCfgTimeStampIndex("DCRUNS_NEXCLUDEDBYSS");
					AOLSystemHelper.m_arrDCRunsCfgTimeStampIndex[11] = GetCfgTimeStampIndex("DCRUNS_NKEPTBYSS");
					AOLSystemHelper.m_arrDCRunsCfgTimeStampIndex[12] = GetCfgTimeStampIndex("DCRUNS_STATUS");
					AOLSystemHelper.m_arrDCRunsCfgTimeStampIndex[13] = GetCfgTimeStampIndex("DCRUNS_MAXEPSILONALL");
					AOLSystemHelper.m_arrDCRunsCfgTimeStampIndex[14] = GetCfgTimeStampIndex("DCRUNS_MAXEPSILONPERHOUR");
					AOLSystemHelper.m_arrDCRunsCfgTimeStampIndex[15] = GetCfgTimeStampIndex("DCRUNS_MAXEPSILONPERDAY");
					// The what-if keys fall into an OD group in slots 16 to 19 and an SS group in
					// slots 20 to 24, with slot 23 holding DCRUNS_WAHTIFMAXNPOINTS without a
					// suffix. The groups therefore do not line up slot for slot: SS has five
					// entries against four for OD.
					AOLSystemHelper.m_arrDCRunsCfgTimeStampIndex[16] = GetCfgTimeStampIndex("DCRUNS_WHATIFEPSILONOD");
					AOLSystemHelper.m_arrDCRunsCfgTimeStampIndex[17] = GetCfgTimeStampIndex("DCRUNS_WHATIFNPOINTSINDISKOD");
					AOLSystemHelper.m_arrDCRunsCfgTimeStampIndex[18] = GetCfgTimeStampIndex("DCRUNS_WHATIFDATATOINCLUDEOD");
					AOLSystemHelper.m_arrDCRunsCfgTimeStampIndex[19] = GetCfgTimeStampIndex("DCRUNS_WHATIFPARALLELACTIVEOD");
					AOLSystemHelper.m_arrDCRunsCfgTimeStampIndex[20] = GetCfgTimeStampIndex("DCRUNS_WHATIFEPSILONSS");
					AOLSystemHelper.m_arrDCRunsCfgTimeStampIndex[21] = GetCfgTimeStampIndex("DCRUNS_WHATIFNPOINTSINDISKSS");
					AOLSystemHelper.m_arrDCRunsCfgTimeStampIndex[22] = GetCfgTimeStampIndex("DCRUNS_WHATIFDATATOINCLUDESS");
					AOLSystemHelper.m_arrDCRunsCfgTimeStampIndex[23] = GetCfgTimeStampIndex("DCRUNS_WAHTIFMAXNPOINTS");
					AOLSystemHelper.m_arrDCRunsCfgTimeStampIndex[24] = GetCfgTimeStampIndex("DCRUNS_WHATIFPARALLELACTIVESS");
					AOLSystemHelper.m_arrDCRunsCfgTimeStampIndex[25] = GetCfgTimeStampIndex("DCRUNS_DCRUNID");
					AOLSystemHelper.m_arrDCRunsCfgTimeStampIndex[26] = GetCfgTimeStampIndex("DCRUN_ADDED");
					AOLSystemHelper.m_arrDCRunsCfgTimeStampIndex[27] = GetCfgTimeStampIndex("DCRUN_DELETED");
					// Set once all 28 slots are written; a throw at any earlier slot leaves it
					// false and the next call restarts from slot 0.
					AOLSystemHelper.m_bDCRunsSchemaInitialized = true;
				}
			}
			catch (Exception err)
			{
				empty = string.Concat(new string[]
				{
					err.Message,
					"\r\n",
					err.StackTrace,
					"\r\nRoutine=",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return empty;
		}

		/// <summary>
		/// Fills the eleven-slot form cache: name, description, back color, left, top, width,
		/// height and window state in slots 0 to 7, the form id in 8, and the added and deleted
		/// markers in 9 and 10.
		/// </summary>
		public static string InitializeFormsSchema()
		{
			string empty = "";
			try
			{
				if (!AOLSystemHelper.m_bFormsSchemaInitialized)
				{
					AOLSystemHelper.m_arrFormsCfgTimeStampIndex[0] = GetCfgTimeStampIndex("FORMS_FORMNAME");
					AOLSystemHelper.m_arrFormsCfgTimeStampIndex[1] = GetCfgTimeStampIndex("FORMS_DESCRIPTION");
					AOLSystemHelper.m_arrFormsCfgTimeStampIndex[2] = GetCfgTimeStampIndex("FORMS_BACKCOLOR");
					// Left, top, width and height occupy consecutive slots 3 to 6, so the geometry
					// lookups can be read as one block of four.
					AOLSystemHelper.m_arrFormsCfgTimeStampIndex[3] = GetCfgTimeStampIndex("FORMS_LEFT");
					AOLSystemHelper.m_arrFormsCfgTimeStampIndex[4] = GetCfgTimeStampIndex("FORMS_TOP");
					AOLSystemHelper.m_arrFormsCfgTimeStampIndex[5] = GetCfgTimeStampIndex("FORMS_WIDTH");
					AOLSystemHelper.m_arrFormsCfgTimeStampIndex[6] = GetCfgTimeStampIndex("FORMS_HEIGHT");
					AOLSystemHelper.m_arrFormsCfgTimeStampIndex[7] = GetCfgTimeStampIndex("FORMS_WINDOWSTATE");
					AOLSystemHelper.m_arrFormsCfgTimeStampIndex[8] = GetCfgTimeStampIndex("FORMS_FID");
					AOLSystemHelper.m_arrFormsCfgTimeStampIndex[9] = GetCfgTimeStampIndex("FORM_ADDED");
					AOLSystemHelper.m_arrFormsCfgTimeStampIndex[10] = GetCfgTimeStampIndex("FORM_DELETED");
					// As with the other caches, completion is recorded only after the last marker
					// slot, index 10, is filled.
					AOLSystemHelper.m_bFormsSchemaInitialized = true;
				}
			}
			catch (Exception err)
			{
				empty = string.Concat(new string[]
				{
					err.Message,
					"\r\n",
					err.StackTrace,
					"\r\nRoutine=",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return empty;
		}

		/// <summary>
		/// Flag-only initializer for the grid column schema; no lookups run.
		/// </summary>
		public static string InitializeGridColumnSchema()
		{
			string empty = "";
			try
			{
				if (!AOLSystemHelper.m_bGridColumnSchemaInitialized)
				{
					AOLSystemHelper.m_bGridColumnSchemaInitialized = true;
				}
			}
			catch (Exception err)
			{
				empty = string.Concat(new string[]
				{
					err.Message,
					"\r\n",
					err.StackTrace,
					"\r\nRoutine=",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return empty;
		}

		/// <summary>
		/// Flag-only initializer for the grid conditional-display schema; as with the button
		/// variant, nothing is looked up.
		/// </summary>
		public static string InitializeGridCondDispSchema()
		{
			string empty = "";
			try
			{
				if (!AOLSystemHelper.m_bGridCondDispSchemaInitialized)
				{
					AOLSystemHelper.m_bGridCondDispSchemaInitialized = true;
				}
			}
			catch (Exception err)
			{
				empty = string.Concat(new string[]
				{
					err.Message,
					"\r\n",
					err.StackTrace,
					"\r\nRoutine=",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return empty;
		}

		/// <summary>
		/// Flag-only initializer for the grid display schema, returning the empty string unless the
		/// catch runs.
		/// </summary>
		public static string InitializeGridDisplaySchema()
		{
			string empty = "";
			try
			{
				if (!AOLSystemHelper.m_bGridDisplaySchemaInitialized)
				{
					AOLSystemHelper.m_bGridDisplaySchemaInitialized = true;
				}
			}
			catch (Exception err)
			{
				empty = string.Concat(new string[]
				{
					err.Message,
					"\r\n",
					err.StackTrace,
					"\r\nRoutine=",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return empty;
		}

		/// <summary>
		/// Flag-only initializer for the grid row schema; no array is touched.
		/// </summary>
		public static string InitializeGridRowSchema()
		{
			string empty = "";
			try
			{
				if (!AOLSystemHelper.m_bGridRowSchemaInitialized)
				{
					AOLSystemHelper.m_bGridRowSchemaInitialized = true;
				}
			}
			catch (Exception err)
			{
				empty = string.Concat(new string[]
				{
					err.Message,
					"\r\n",
					err.StackTrace,
					"\r\nRoutine=",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return empty;
		}

		/// <summary>
		/// Flag-only initializer for the image conditional-display schema.
		/// </summary>
		public static string InitializeImageCondDispSchema()
		{
			string empty = "";
			try
			{
				if (!AOLSystemHelper.m_bImageCondDispSchemaInitialized)
				{
					AOLSystemHelper.m_bImageCondDispSchemaInitialized = true;
				}
			}
			catch (Exception err)
			{
				empty = string.Concat(new string[]
				{
					err.Message,
					"\r\n",
					err.StackTrace,
					"\r\nRoutine=",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return empty;
		}

		/// <summary>
		/// Flag-only initializer for the image display schema; like every method here, it returns
		/// the empty string unless its catch block runs.
		/// </summary>
		public static string InitializeImageDisplaySchema()
		{
			string empty = "";
			try
			{
				if (!AOLSystemHelper.m_bImageDisplaySchemaInitialized)
				{
					AOLSystemHelper.m_bImageDisplaySchemaInitialized = true;
				}
			}
			catch (Exception err)
			{
				empty = string.Concat(new string[]
				{
					err.Message,
					"\r\n",
					err.StackTrace,
					"\r\nRoutine=",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			// The string from the catch is the only failure signal, so a caller that ignores it
			// cannot tell a failed initialization from a successful one.
			return empty;
		}
	}
}
