/*
 * Builds the Configurator's variable-selection tree by recursing from a "Root" call down through
 * flowsheet variables, block and stream folders, hierarchies and each item's variables, adding
 * each node through AddANodeToAUTree. The VarName string picks the branch: "Root", a name ending
 * in " Vars", one ending in "Blocks" or "Streams", or otherwise a row's column 3 name from
 * m_arrBlockStreamName, whose rows must already be filled up to index m_BlockStreamCount. Node IDs
 * come from the shared m_XID, passed by reference through every call. Errors come back as a
 * non-empty string rather than an exception, and the first one stops the whole walk.
 */
using System;
using Microsoft.VisualBasic;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Windows.Forms;
using AspenCustomModelerLibrary;
using System.Reflection;
using WelraRel;

namespace WelraRel
{
	/// <summary>
	/// Methods related to the Configurator Variable Selection
	/// </summary>

	public partial class ConfigUtils
	{

		/// <summary>
		/// Fill the Tree for the Configurator tool's Variable Selection (.Net interface version)
		/// </summary>

		public static string BuildAUTree(string VarName, string sVariablePath, int iParentID)
		{
			// Empty means success. Any other text is an error message, which every caller up the
			// recursion checks and passes on at once.
			string rsRetVal = "";
			dynamic foundVariables = null;
			dynamic inspector;
			string sDecomposedVarName;
			bool bReadOnly;
			// Starts at 0 on each call and is updated by reference by every AddANodeToAUTree. The
			// value it holds right after a folder is added is what the recursive call receives as
			// its parent ID, so a folder's children hang under that folder.
			int iSortOrder = 0;
			string sStructureType = "";
			string sContent = "";
			string sUnits;
			int iUniRowCount = 0, iUniColCount = 0;
			short sSpecType = 0;
			string sDescription;
			string sSubVarName;
			string sVarAttributes;
			string sTmpName;
			string sVarPath;
			string sNodeName;
			try
			{
				// Branch order matters: a name is tested for " Vars" before "Blocks" or "Streams",
				// and any name matching none of these falls to the row lookup in the last branch.
				if (VarName == "Root")
				{
					// add tree folders for the flowsheet variables, the blocks and the streams
					sTmpName = "Flowsheet Vars";
					// The path grows by one dotted segment per level, so a path P becomes
					// "P.Flowsheet Vars".
					sVarPath = sVariablePath + "." + sTmpName;
					rsRetVal = AddANodeToAUTree(iParentID, 
						2, sTmpName, "", "", "", 44, 554, ref iSortOrder, ref m_XID, sVarPath, 7, 9999);
                    if (!string.IsNullOrEmpty(rsRetVal))
                    {
                        goto Cleanup;
                    }

					// The recursive VarName becomes "Root.Flowsheet Vars", which the next branch
					// handles. The new folder's ID, left in iSortOrder, becomes the parent of
					// every variable found below it.
					rsRetVal = BuildAUTree(VarName + "." + sTmpName, sVarPath, iSortOrder);
                    if (!string.IsNullOrEmpty(rsRetVal))
                    {
                        goto Cleanup;
                    }

                    sTmpName = "Blocks";
					sVarPath = sVariablePath + "." + sTmpName;
					rsRetVal = AddANodeToAUTree(iParentID, 
						2, sTmpName, "", "", "", 44, 554, ref iSortOrder, ref m_XID, sVarPath, 7, 9999);
					if (!string.IsNullOrEmpty(rsRetVal))
					{
						goto Cleanup;
					}
					rsRetVal = BuildAUTree(VarName + "." + sTmpName, sVarPath, iSortOrder);
					if (!string.IsNullOrEmpty(rsRetVal))
					{
						goto Cleanup;
					}
					sTmpName = "Streams";
					sVarPath = sVariablePath + "." + sTmpName;
					rsRetVal = AddANodeToAUTree(iParentID, 
						2, sTmpName, "", "", "", 44, 554, ref iSortOrder, ref m_XID, sVarPath, 7, 9999);
					if (!string.IsNullOrEmpty(rsRetVal))
					{
						goto Cleanup;
					}
					// The result of this last recursion is not checked here because control falls
					// through to Cleanup anyway, which tags any error.
					rsRetVal = BuildAUTree(VarName + "." + sTmpName, sVarPath, iSortOrder);
				}
				else if (VarName == "Root.Flowsheet Vars" || VarName.EndsWith(" Vars", StringComparison.InvariantCulture))
				{
					// general tasks not dependent on block or stream name (i.e. otherwise not node specific)
					if (VarName == "Root.Flowsheet Vars")
					{
						// Flowsheet-level variables are gathered in two passes, first with "*" and
						// then with "*(*". Both loops do the same work: each variable's attribute
						// string is split into name, read-only flag, structure type, content,
						// units and description.
						foundVariables = ((IAspenModelerDocument)m_AMApp.Simulation).Flowsheet.FindMatchingVariables("*");
						foreach (var foundVariable in foundVariables)
						{
							sVarAttributes = foundVariable.GetVarAttributes;
							rsRetVal = DecomposeCompoundValue(sVarAttributes, out sDecomposedVarName, out bReadOnly,
								out sStructureType, out sContent, out sUnits, out sDescription);
                            if (!string.IsNullOrEmpty(rsRetVal))
                            {
                                goto Cleanup;
                            }

                            // ActiveTasks and ComponentList are left out of the tree. Every other
                            // variable becomes a leaf node.
                            if (sDecomposedVarName != "ActiveTasks" && sDecomposedVarName != "ComponentList")
							{
								// Only writable variables get their unit row count, unit column
								// count and spec type from GetAUVariableAttributes. Read-only ones
								// get them from InitializeUnitRowUnitColSpecTypeForAU instead,
								// which takes no input.
								if (!bReadOnly)
								{
									rsRetVal = GetAUVariableAttributes(sUnits, sStructureType, 
										sContent, out iUniRowCount, out iUniColCount, out sSpecType);
									if (!string.IsNullOrEmpty(rsRetVal))
									{
										goto Cleanup;
									}
								}
								else
								{
									InitializeUnitRowUnitColSpecTypeForAU(out iUniRowCount, 
										out iUniColCount, out sSpecType);
								}

								// Unlike folder nodes, leaves are added under iParentID with no
								// recursion, so all sibling variables share one parent while
								// iSortOrder carries over from one add to the next.
								rsRetVal = AddANodeToAUTree(iParentID, 
									0, sDecomposedVarName, sDescription, sStructureType, sContent, iUniRowCount, 
									iUniColCount, ref iSortOrder, ref m_XID, sVariablePath + "." + sDecomposedVarName, 
									7, sSpecType);
                                if (!string.IsNullOrEmpty(rsRetVal))
                                {
                                    goto Cleanup;
                                }
                            }
						}
						foundVariables = ((IAspenModelerDocument)m_AMApp.Simulation).Flowsheet.FindMatchingVariables("*(*");
						foreach (var foundVariable in foundVariables)
						{
							sVarAttributes = foundVariable.GetVarAttributes;
							rsRetVal = DecomposeCompoundValue(sVarAttributes, out sDecomposedVarName, out bReadOnly,
								out sStructureType, out sContent, out sUnits, out sDescription);
                            if (!string.IsNullOrEmpty(rsRetVal))
                            {
                                goto Cleanup;
                            }

                            if (sDecomposedVarName != "ActiveTasks" && sDecomposedVarName != "ComponentList")
							{
								if (!bReadOnly)
								{
									rsRetVal = GetAUVariableAttributes(sUnits, sStructureType, 
										sContent, out iUniRowCount, out iUniColCount, out sSpecType);
									if (!string.IsNullOrEmpty(rsRetVal))
									{
										goto Cleanup;
									}
								}
								else
								{
									InitializeUnitRowUnitColSpecTypeForAU(out iUniRowCount, 
										out iUniColCount, out sSpecType);
								}

								rsRetVal = AddANodeToAUTree(iParentID, 
									0, sDecomposedVarName, sDescription, sStructureType, sContent, iUniRowCount, 
									iUniColCount, ref iSortOrder, ref m_XID, sVariablePath + "." + sDecomposedVarName, 
									7, sSpecType);
                                if (!string.IsNullOrEmpty(rsRetVal))
                                {
                                    goto Cleanup;
                                }
                            }
						}
						// Without this jump the flowsheet case would fall into the per-node lookup
						// below, which expects a hierarchy name in front of " Vars".
						goto Cleanup;
					}

					// Drops the five characters of " Vars", so "H1 Vars" gives the node name "H1".
					sNodeName = StringUtils.GetSubStringOnLeft(VarName, VarName.Length - 5);
					// The row is the hierarchy of that name whose path (column 5) is this node's
					// parent path, so same-named hierarchies each get their own variables. This
					// stays -1 when no "Hierarchy" row matches. In that case foundVariables is
					// still null, the lookups below throw, and the catch returns the message as
					// the error text.
					int iNodeCounter = -1;
					// The bound is inclusive, so m_BlockStreamCount is the last filled row index,
					// not a count of rows.
					for (int i = 0; i <= m_BlockStreamCount; i++)
					{
						if (m_arrBlockStreamName[i,3].EndsWith("Hierarchy", StringComparison.InvariantCulture))
						{
							if (sNodeName == m_arrBlockStreamName[i, 0] && sVariablePath == m_arrBlockStreamName[i, 5] + "." + VarName)
							{
								// Column 1 holds the path passed to Flowsheet.Resolve, so only
								// variables under that item are listed.
								foundVariables = ((IAspenModelerDocument)m_AMApp.Simulation).Flowsheet.Resolve(
									m_arrBlockStreamName[i, 1]).FindMatchingVariables("*");
								iNodeCounter = i;
								break;
							}
						}
					}

					// for blocks and streams
					foreach (var foundVariable in foundVariables)
					{
						sVarAttributes = foundVariable.GetVarAttributes;
						rsRetVal = DecomposeCompoundValue(sVarAttributes, out sDecomposedVarName, out bReadOnly,
							out sStructureType, out sContent, out sUnits, out sDescription);
                        if (!string.IsNullOrEmpty(rsRetVal))
                        {
                            goto Cleanup;
                        }

                        // Strips the resolved path in column 1 and the separator after it. For
                        // "B1.T" under "B1", the count is 4 - 2 - 1 = 1, which leaves "T" as the
                        // leaf name.
                        sSubVarName = StringUtils.GetSubStringOnRight(sDecomposedVarName, 
							sDecomposedVarName.Length - m_arrBlockStreamName[iNodeCounter, 1].Length - 1);
						if (sSubVarName != "ActiveTasks" && sSubVarName != "ComponentList")
						{
							if (!bReadOnly)
							{
								rsRetVal = GetAUVariableAttributes(sUnits, sStructureType, 
									sContent, out iUniRowCount, out iUniColCount, out sSpecType);
								if (!string.IsNullOrEmpty(rsRetVal))
								{
									goto Cleanup;
								}
							}
							else
							{
								InitializeUnitRowUnitColSpecTypeForAU(out iUniRowCount, 
									out iUniColCount, out sSpecType);
							}

							rsRetVal = AddANodeToAUTree(iParentID, 
								0, sSubVarName, sDescription, sStructureType, sContent, iUniRowCount, 
								iUniColCount, ref iSortOrder, ref m_XID, sVariablePath + "." + sSubVarName,
								7, sSpecType);
                            if (!string.IsNullOrEmpty(rsRetVal))
                            {
                                goto Cleanup;
                            }
                        }
					}
					// A second pass over the same item with the "*(*" pattern, reusing the row
					// index found by the lookup above.
					foundVariables = ((IAspenModelerDocument)m_AMApp.Simulation).Flowsheet.Resolve(
						m_arrBlockStreamName[iNodeCounter, 1]).FindMatchingVariables("*(*");
					foreach (var foundVariable in foundVariables)
					{
						sVarAttributes = foundVariable.GetVarAttributes;
						rsRetVal = DecomposeCompoundValue(sVarAttributes, out sDecomposedVarName, out bReadOnly,
							out sStructureType, out sContent, out sUnits, out sDescription);
                        if (!string.IsNullOrEmpty(rsRetVal))
                        {
                            goto Cleanup;
                        }

                        sSubVarName = StringUtils.GetSubStringOnRight(sDecomposedVarName, 
							sDecomposedVarName.Length - m_arrBlockStreamName[iNodeCounter, 1].Length - 1);
						if (sSubVarName != "ActiveTasks" && sSubVarName != "ComponentList")
						{
							if (!bReadOnly)
							{
								rsRetVal = GetAUVariableAttributes(sUnits, sStructureType, 
									sContent, out iUniRowCount, out iUniColCount, out sSpecType);
								if(!string.IsNullOrEmpty(rsRetVal))
								{
									goto Cleanup;
								}
							}
							else
							{
								InitializeUnitRowUnitColSpecTypeForAU(out iUniRowCount, 
									out iUniColCount, out sSpecType);
							}

							rsRetVal = AddANodeToAUTree(iParentID, 
								0, sSubVarName, sDescription, sStructureType, sContent, iUniRowCount, 
								iUniColCount, ref iSortOrder, ref m_XID, sVariablePath + "." + sSubVarName, 
								7, sSpecType);
                            if (!string.IsNullOrEmpty(rsRetVal))
                            {
                                goto Cleanup;
                            }
                        }
					}
				}
				else if (VarName.EndsWith("Blocks", StringComparison.InvariantCulture) || 
					VarName.EndsWith("Streams", StringComparison.InvariantCulture))
				{
					// Every row whose column 2 equals this folder's full name gets its own child
					// folder. A "Blocks" or "Streams" folder therefore lists all items recorded
					// under that parent name, in row order.
					for (int i = 0; i <= m_BlockStreamCount; i++)
					{
						if (m_arrBlockStreamName[i, 2] == VarName)
						{
							// The child's path is taken from column 5 rather than built from
							// sVariablePath, so each item carries its stored path.
							sVarPath = m_arrBlockStreamName[i, 5];

							if (VarName.EndsWith("Blocks", StringComparison.InvariantCulture))
							{
								// Blocks marked "H" in column 4 get node-type argument 6 instead
								// of the 2 used for plain blocks. Streams always get 1.
								if (m_arrBlockStreamName[i, 4] == "H")
								{
									rsRetVal = AddANodeToAUTree(iParentID, 
										2, m_arrBlockStreamName[i, 6], "", "", "", 44, 
										554, ref iSortOrder, ref m_XID, sVarPath, 6, 9999);
								}
								else
								{
									rsRetVal = AddANodeToAUTree(iParentID, 
										2, m_arrBlockStreamName[i, 6], "", "", "", 44, 
										554, ref iSortOrder, ref m_XID, sVarPath, 2, 9999);
								}
							}
							else
							{
								rsRetVal = AddANodeToAUTree(iParentID, 
									2, m_arrBlockStreamName[i, 6], "", "", "", 44, 554, 
									ref iSortOrder, ref m_XID, sVarPath, 1, 9999);
							}
							if(!string.IsNullOrEmpty(rsRetVal))
							{
								goto Cleanup;
							}
							// The next call reaches the final branch. There, the match is the row
							// whose column 3 equals this combined name, or whose column 3 minus
							// "Hierarchy" equals it.
							rsRetVal = BuildAUTree(VarName + "." + m_arrBlockStreamName[i, 0], 
								sVarPath, iSortOrder);

							if(!string.IsNullOrEmpty(rsRetVal))
							{
								goto Cleanup;
							}
						}
					}
				}
				else
				{
					// Rows are scanned in order, and the first match of either kind ends the loop
					// through break. A name that matches no row adds nothing and returns success.
					for (int i = 0; i <= m_BlockStreamCount; i++)
					{
						if (VarName == m_arrBlockStreamName[i, 3])
						{
							// Tasks for the blocks and streams
							inspector = ((IAspenModelerDocument)m_AMApp.Simulation).Flowsheet.Resolve(m_arrBlockStreamName[i, 1]);
							// A plain block or stream lists its variables in a single pass with
							// the "~" pattern. Unlike the " Vars" branch, this pass keeps
							// ActiveTasks and ComponentList.
							foundVariables = inspector.FindMatchingVariables("~");

							foreach (var foundVariable in foundVariables)
							{
								sVarAttributes = foundVariable.GetVarAttributes;
								rsRetVal = DecomposeCompoundValue(sVarAttributes, out sDecomposedVarName, out bReadOnly,
									out sStructureType, out sContent, out sUnits, out sDescription);
                                if (!string.IsNullOrEmpty(rsRetVal))
                                {
                                    goto Cleanup;
                                }

                                sSubVarName = StringUtils.GetSubStringOnRight(sDecomposedVarName, 
									sDecomposedVarName.Length - m_arrBlockStreamName[i, 1].Length - 1);
								if (!bReadOnly)
								{
									rsRetVal = GetAUVariableAttributes(sUnits, sStructureType, 
										sContent, out iUniRowCount, out iUniColCount, out sSpecType);
									if(!string.IsNullOrEmpty(rsRetVal))
									{
										goto Cleanup;
									}
								}
								else
								{
									InitializeUnitRowUnitColSpecTypeForAU(out iUniRowCount, 
										out iUniColCount, out sSpecType);
								}

								rsRetVal = AddANodeToAUTree(iParentID, 
									0, sSubVarName, sDescription, sStructureType, sContent, iUniRowCount, 
									iUniColCount, ref iSortOrder, ref m_XID, 
									sVariablePath + "." + sSubVarName, 7, sSpecType);
                                if (!string.IsNullOrEmpty(rsRetVal))
                                {
                                    goto Cleanup;
                                }
                            }
							break;
						}

						// A hierarchy row is recognised by column 3 ending in "Hierarchy". For
						// example, a column 3 value of "XHierarchy" matches the VarName "X".
						if (m_arrBlockStreamName[i, 3].EndsWith("Hierarchy", StringComparison.InvariantCulture) && 
							VarName == StringUtils.GetSubStringOnLeft(m_arrBlockStreamName[i, 3], 
							m_arrBlockStreamName[i, 3].Length - "Hierarchy".Length))
						{
							// A hierarchy expands into the same three folders as Root: its own
							// variables, then Blocks, then Streams.
							sTmpName = m_arrBlockStreamName[i, 0] + " Vars";
							sVarPath = sVariablePath + "." + sTmpName;
							rsRetVal = AddANodeToAUTree(iParentID, 
								2, sTmpName, "", "", "", 44, 554, ref iSortOrder, 
								ref m_XID, sVarPath, 7, 9999);
							if(!string.IsNullOrEmpty(rsRetVal))
							{
								goto Cleanup;
							}
							// Only sTmpName is passed, not VarName with the name appended, so that
							// the " Vars" suffix routes the call into the variable-listing branch.
							// That branch looks the node up again by name with " Vars" stripped and
							// by sVarPath, whose parent is this node's path.
							rsRetVal = BuildAUTree(sTmpName, sVarPath, iSortOrder);
							if(!string.IsNullOrEmpty(rsRetVal))
							{
								goto Cleanup;
							}
							// the blocks and streams
							sVarPath = sVariablePath + ".Blocks";
							rsRetVal = AddANodeToAUTree(iParentID, 
								2, "Blocks", "", "", "", 44, 554, ref iSortOrder, 
								ref m_XID, sVarPath, 7, 9999);
							if(!string.IsNullOrEmpty(rsRetVal))
							{
								goto Cleanup;
							}
							rsRetVal = BuildAUTree(VarName + ".Blocks", sVarPath, iSortOrder);
							if(!string.IsNullOrEmpty(rsRetVal))
							{
								goto Cleanup;
							}
							sVarPath = sVariablePath + ".Streams";
							rsRetVal = AddANodeToAUTree(iParentID, 
								2, "Streams", "", "", "", 44, 554, ref iSortOrder, 
								ref m_XID, sVarPath, 7, 9999);
							if(!string.IsNullOrEmpty(rsRetVal))
							{
								goto Cleanup;
							}
							rsRetVal = BuildAUTree(VarName + ".Streams", sVarPath, iSortOrder);
							if(!string.IsNullOrEmpty(rsRetVal))
							{
								goto Cleanup;
							}
							break;
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception becomes the error text together with its stack trace. This
				// includes failures in the simulation calls and a null or -1 lookup left by an
				// unmatched hierarchy.
				rsRetVal = ex.Message + "\r\n" + ex.StackTrace;
			}

		// Every level of the recursion appends its own Routine line as an error passes up. A
		// failure deep in the tree therefore returns one such line per call level.
		Cleanup:
			if (rsRetVal.Length > 0)
			{
				rsRetVal = rsRetVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name +
					"." + MethodBase.GetCurrentMethod().ToString();
			}
			return rsRetVal;
		}

	}
}
