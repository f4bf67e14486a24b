/*
 * Copies per-variable values from DataTable result sets onto the Var objects held in dicVar, with
 * one method per Var property. Each method walks the rows, turns the integer VarID into the string
 * key that dicVar uses, and writes that row's cell onto the matching variable. For most properties
 * it also writes the companion "UserEntered" column. Failures are returned rather than thrown: an
 * unknown ID stops the loop, any exception is caught, and the result text carries the message plus
 * the routine name. An empty string means every row was applied. Rows handled before a failure
 * keep their new values, so dicVar must already hold every variable the table refers to, and
 * callers must check the returned string.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Reflection;

namespace WelraRel
{
   public partial class VarGroup: GroupWithOrder, IProjectDataRecordGroup, IDisposable
   {
      /// <summary>
      /// Applies the CtrlDV3Flag column of each row to the matching variable, and takes its
      /// user-entered marker from CtrlDV3FlagUserEntered. Returns "" when all rows are applied,
      /// otherwise a diagnostic text. Nothing is rolled back, so rows handled before the failure
      /// keep their new values.
      /// </summary>
      public String SetVarCtrlDV3Flag(DataTable rs)
      {
         Int32 varId;
         Var aVar;
         // sErr doubles as the success signal. It stays "" unless a lookup fails or an exception
         // is caught, and the final check compares it against "".
         String sErr = "";
         String sKey;

         try
         {
            // An empty table never enters the loop, so the method returns "". A null rs throws on
            // .Rows inside the try and comes back as a message through the catch.
            foreach (DataRow r in rs.Rows)
            {
               // Unboxing needs the VarID cell to hold exactly an Int32. A DBNull, or a column
               // typed as Int64 or Int16, throws InvalidCastException here, and the catch turns it
               // into the returned text.
               varId = (Int32)r["VarID"];
               // dicVar is keyed by the decimal text of the ID, so VarID 42 is looked up as "42".
               sKey = varId.ToString();
               if (dicVar.ContainsKey(sKey))
               {
                  aVar = dicVar[sKey];
               }
               else
               {
                  // An unknown ID ends the whole pass, not just this row. Take rows for IDs 5, 99
                  // and 7 where 99 is absent: variable 5 is updated, the loop stops at 99, and 7
                  // is never touched.
                  sErr = "Variable ID(" + sKey + ") not recognized.";
                  break;
               }
               // The cell is assigned as a raw object, so a database null arrives as DBNull.Value
               // rather than null. How TheValue handles that depends on the property's own type.
               aVar.CtrlDV3Flag.TheValue = r["CtrlDV3Flag"];
               // This runs after TheValue is already set. A DBNull or non-Boolean flag cell
               // therefore throws here, leaving this variable with its new value but its old
               // user-entered state.
               aVar.CtrlDV3Flag.IsUserEntered = (Boolean)r["CtrlDV3FlagUserEntered"];
            }
         }
         catch (Exception ex)
         {
            // Replaces any earlier text in sErr with the exception's message and stack trace. The
            // loop does not resume, so later rows are skipped just as with an unknown ID.
            sErr = ex.Message + "\r\n" + ex.StackTrace;
         }

         // Appends the class name and method signature so the failure can be traced, giving text
         // like "Routine = VarGroup.System.String SetVarCtrlDV3Flag(System.Data.DataTable)". It is
         // added only on failure, so success still returns exactly "".
         if (sErr != "") sErr += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

         return sErr;
      }


      /// <summary>
      /// Copies ActionForOffOptOnCtrl and ActionForOffOptOnCtrlUserEntered onto each listed
      /// variable. Both columns must exist in rs. A missing column makes the DataRow indexer throw
      /// ArgumentException on the first row, so nothing is applied.
      /// </summary>
      public String SetVarActionForOffOptOnCtrl(DataTable rs)
      {
         Int32 varId;
         Var aVar;
         String sErr = "";
         String sKey;

         try
         {
            foreach (DataRow r in rs.Rows)
            {
               varId = (Int32)r["VarID"];
               sKey = varId.ToString();
               // ContainsKey followed by the indexer looks the key up twice. The else branch
               // exists so that an absent ID produces a readable message instead of a
               // KeyNotFoundException.
               if (dicVar.ContainsKey(sKey))
               {
                  aVar = dicVar[sKey];
               }
               else
               {
                  sErr = "Variable ID(" + sKey + ") not recognized.";
                  break;
               }
               // If the same VarID appears in more than one row, each row overwrites the previous
               // one, so the last row for that ID wins.
               aVar.ActionForOffOptOnCtrl.TheValue = r["ActionForOffOptOnCtrl"];
               aVar.ActionForOffOptOnCtrl.IsUserEntered = (Boolean)r["ActionForOffOptOnCtrlUserEntered"];
            }
         }
         catch (Exception ex)
         {
            sErr = ex.Message + "\r\n" + ex.StackTrace;
         }

         if (sErr != "") sErr += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

         return sErr;
      }

      /// <summary>
      /// Copies ActionForOffOptOffCtrl and its user-entered flag from each row, using the same
      /// lookup, stop-on-unknown-ID and error text as the other setters.
      /// </summary>
      public String SetVarActionForOffOptOffCtrl(DataTable rs)
      {
         Int32 varId;
         Var aVar;
         String sErr = "";
         String sKey;

         try
         {
            foreach (DataRow r in rs.Rows)
            {
               varId = (Int32)r["VarID"];
               sKey = varId.ToString();
               if (dicVar.ContainsKey(sKey))
               {
                  aVar = dicVar[sKey];
               }
               else
               {
                  sErr = "Variable ID(" + sKey + ") not recognized.";
                  break;
               }
               // The value and flag columns share one naming pattern: property name, and property
               // name plus "UserEntered". Renaming either column in the query breaks this method
               // at run time, not at compile time.
               aVar.ActionForOffOptOffCtrl.TheValue = r["ActionForOffOptOffCtrl"];
               aVar.ActionForOffOptOffCtrl.IsUserEntered = (Boolean)r["ActionForOffOptOffCtrlUserEntered"];
            }
         }
         catch (Exception ex)
         {
            sErr = ex.Message + "\r\n" + ex.StackTrace;
         }

         if (sErr != "") sErr += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

         return sErr;
      }

      /// <summary>
      /// Copies ControlledPair and ControlledPairUserEntered onto each listed variable. The cell is
      /// passed through untouched, so whatever type the query returns reaches TheValue as is.
      /// </summary>
      public String SetVarControlledPair(DataTable rs)
      {
         Int32 varId;
         Var aVar;
         String sErr = "";
         String sKey;

         try
         {
            foreach (DataRow r in rs.Rows)
            {
               varId = (Int32)r["VarID"];
               sKey = varId.ToString();
               if (dicVar.ContainsKey(sKey))
               {
                  aVar = dicVar[sKey];
               }
               else
               {
                  sErr = "Variable ID(" + sKey + ") not recognized.";
                  // break only leaves the foreach; the error suffix and return below still run, so
                  // the caller receives the message together with the routine name.
                  break;
               }
               aVar.ControlledPair.TheValue = r["ControlledPair"];
               aVar.ControlledPair.IsUserEntered = (Boolean)r["ControlledPairUserEntered"];
            }
         }
         catch (Exception ex)
         {
            sErr = ex.Message + "\r\n" + ex.StackTrace;
         }

         if (sErr != "") sErr += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

         return sErr;
      }

      /// <summary>
      /// Copies ManipulatedPair and ManipulatedPairUserEntered from each row onto the variable
      /// keyed by its VarID.
      /// </summary>
      public String SetVarManipulatedPair(DataTable rs)
      {
         Int32 varId;
         Var aVar;
         String sErr = "";
         String sKey;

         try
         {
            foreach (DataRow r in rs.Rows)
            {
               varId = (Int32)r["VarID"];
               sKey = varId.ToString();
               if (dicVar.ContainsKey(sKey))
               {
                  aVar = dicVar[sKey];
               }
               else
               {
                  sErr = "Variable ID(" + sKey + ") not recognized.";
                  break;
               }
               aVar.ManipulatedPair.TheValue = r["ManipulatedPair"];
               // The (Boolean) cast accepts only a boxed bool. A bit column read through SqlClient
               // arrives as bool, but an integer 0 or 1 column would throw InvalidCastException.
               aVar.ManipulatedPair.IsUserEntered = (Boolean)r["ManipulatedPairUserEntered"];
            }
         }
         catch (Exception ex)
         {
            sErr = ex.Message + "\r\n" + ex.StackTrace;
         }

         if (sErr != "") sErr += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

         return sErr;
      }

      /// <summary>
      /// Copies RTOResultsValue and RTOResultsValueUserEntered per row. The result is "" on full
      /// success or the error text with this routine's name.
      /// </summary>
      public String SetVarRTOResultsValue(DataTable rs)
      {
         Int32 varId;
         Var aVar;
         String sErr = "";
         String sKey;

         try
         {
            foreach (DataRow r in rs.Rows)
            {
               varId = (Int32)r["VarID"];
               sKey = varId.ToString();
               if (dicVar.ContainsKey(sKey))
               {
                  aVar = dicVar[sKey];
               }
               else
               {
                  sErr = "Variable ID(" + sKey + ") not recognized.";
                  break;
               }
               // The row's VarID decides which variable receives the value; the row's position in
               // the table does not matter.
               aVar.RTOResultsValue.TheValue = r["RTOResultsValue"];
               aVar.RTOResultsValue.IsUserEntered = (Boolean)r["RTOResultsValueUserEntered"];
            }
         }
         catch (Exception ex)
         {
            sErr = ex.Message + "\r\n" + ex.StackTrace;
         }

         if (sErr != "") sErr += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

         return sErr;
      }

      /// <summary>
      /// Copies RTOResultsMove and RTOResultsMoveUserEntered onto each listed variable, stopping at
      /// the first unrecognised ID.
      /// </summary>
      public String SetVarRTOResultsMove(DataTable rs)
      {
         Int32 varId;
         Var aVar;
         String sErr = "";
         String sKey;

         try
         {
            foreach (DataRow r in rs.Rows)
            {
               varId = (Int32)r["VarID"];
               sKey = varId.ToString();
               if (dicVar.ContainsKey(sKey))
               {
                  aVar = dicVar[sKey];
               }
               else
               {
                  sErr = "Variable ID(" + sKey + ") not recognized.";
                  break;
               }
               aVar.RTOResultsMove.TheValue = r["RTOResultsMove"];
               aVar.RTOResultsMove.IsUserEntered = (Boolean)r["RTOResultsMoveUserEntered"];
            }
         }
         catch (Exception ex)
         {
            // A failure on row n leaves rows 1 to n-1 applied. On row n itself, TheValue may
            // already be changed if the flag cast was what threw.
            sErr = ex.Message + "\r\n" + ex.StackTrace;
         }

         if (sErr != "") sErr += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

         return sErr;
      }

      /// <summary>
      /// Copies ImplementationPeriod and ImplementationPeriodUserEntered from each row onto its
      /// variable.
      /// </summary>
      public String SetVarImplementationPeriod(DataTable rs)
      {
         Int32 varId;
         Var aVar;
         String sErr = "";
         String sKey;

         try
         {
            foreach (DataRow r in rs.Rows)
            {
               varId = (Int32)r["VarID"];
               sKey = varId.ToString();
               if (dicVar.ContainsKey(sKey))
               {
                  aVar = dicVar[sKey];
               }
               else
               {
                  sErr = "Variable ID(" + sKey + ") not recognized.";
                  break;
               }
               // No range or type check is made before assignment, so an out-of-range period from
               // the table is stored unless TheValue's own setter rejects it.
               aVar.ImplementationPeriod.TheValue = r["ImplementationPeriod"];
               aVar.ImplementationPeriod.IsUserEntered = (Boolean)r["ImplementationPeriodUserEntered"];
            }
         }
         catch (Exception ex)
         {
            sErr = ex.Message + "\r\n" + ex.StackTrace;
         }

         if (sErr != "") sErr += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

         return sErr;
      }

      /// <summary>
      /// Copies ImplementationDelay and ImplementationDelayUserEntered per row, with the same
      /// partial-update behaviour as the other setters.
      /// </summary>
      public String SetVarImplementationDelay(DataTable rs)
      {
         Int32 varId;
         Var aVar;
         String sErr = "";
         String sKey;

         try
         {
            foreach (DataRow r in rs.Rows)
            {
               varId = (Int32)r["VarID"];
               sKey = varId.ToString();
               if (dicVar.ContainsKey(sKey))
               {
                  aVar = dicVar[sKey];
               }
               else
               {
                  sErr = "Variable ID(" + sKey + ") not recognized.";
                  break;
               }
               aVar.ImplementationDelay.TheValue = r["ImplementationDelay"];
               aVar.ImplementationDelay.IsUserEntered = (Boolean)r["ImplementationDelayUserEntered"];
            }
         }
         catch (Exception ex)
         {
            sErr = ex.Message + "\r\n" + ex.StackTrace;
         }

         if (sErr != "") sErr += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

         return sErr;
      }

      /// <summary>
      /// Copies DMCHigh and DMCHighUserEntered per row. No check is made against DMCLow here; each
      /// bound is set independently by its own method.
      /// </summary>
      public String SetVarDMCHigh(DataTable rs)
      {
         Int32 varId;
         Var aVar;
         String sErr = "";
         String sKey;

         try
         {
            foreach (DataRow r in rs.Rows)
            {
               varId = (Int32)r["VarID"];
               sKey = varId.ToString();
               if (dicVar.ContainsKey(sKey))
               {
                  aVar = dicVar[sKey];
               }
               else
               {
                  sErr = "Variable ID(" + sKey + ") not recognized.";
                  break;
               }
               // The high bound is written as delivered. Ordering against the low bound, if any,
               // is left to code outside this method.
               aVar.DMCHigh.TheValue = r["DMCHigh"];
               aVar.DMCHigh.IsUserEntered = (Boolean)r["DMCHighUserEntered"];
            }
         }
         catch (Exception ex)
         {
            sErr = ex.Message + "\r\n" + ex.StackTrace;
         }

         if (sErr != "") sErr += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

         return sErr;
      }

      /// <summary>
      /// Copies DMCLow and DMCLowUserEntered per row onto the variable found through dicVar.
      /// </summary>
      public String SetVarDMCLow(DataTable rs)
      {
         Int32 varId;
         Var aVar;
         String sErr = "";
         String sKey;

         try
         {
            foreach (DataRow r in rs.Rows)
            {
               varId = (Int32)r["VarID"];
               sKey = varId.ToString();
               if (dicVar.ContainsKey(sKey))
               {
                  aVar = dicVar[sKey];
               }
               else
               {
                  sErr = "Variable ID(" + sKey + ") not recognized.";
                  break;
               }
               aVar.DMCLow.TheValue = r["DMCLow"];
               // The flag is read from its own column, so a row can carry a low value while
               // marking it as not user-entered.
               aVar.DMCLow.IsUserEntered = (Boolean)r["DMCLowUserEntered"];
            }
         }
         catch (Exception ex)
         {
            sErr = ex.Message + "\r\n" + ex.StackTrace;
         }

         if (sErr != "") sErr += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

         return sErr;
      }

      /// <summary>
      /// Copies SetPoint and SetPointUserEntered per row, returning "" when every row matched a
      /// known variable.
      /// </summary>
      public String SetVarSetPoint(DataTable rs)
      {
         Int32 varId;
         Var aVar;
         String sErr = "";
         String sKey;

         try
         {
            foreach (DataRow r in rs.Rows)
            {
               varId = (Int32)r["VarID"];
               sKey = varId.ToString();
               if (dicVar.ContainsKey(sKey))
               {
                  aVar = dicVar[sKey];
               }
               else
               {
                  sErr = "Variable ID(" + sKey + ") not recognized.";
                  break;
               }
               // A DBNull SetPoint cell is stored as DBNull.Value, not converted to zero.
               aVar.SetPoint.TheValue = r["SetPoint"];
               aVar.SetPoint.IsUserEntered = (Boolean)r["SetPointUserEntered"];
            }
         }
         catch (Exception ex)
         {
            sErr = ex.Message + "\r\n" + ex.StackTrace;
         }

         if (sErr != "") sErr += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

         return sErr;
      }

      /// <summary>
      /// Copies DMCHighActive and DMCHighActiveUserEntered from each row onto the matching
      /// variable.
      /// </summary>
      public String SetVarDMCHighActive(DataTable rs)
      {
         Int32 varId;
         Var aVar;
         String sErr = "";
         String sKey;

         try
         {
            foreach (DataRow r in rs.Rows)
            {
               varId = (Int32)r["VarID"];
               sKey = varId.ToString();
               if (dicVar.ContainsKey(sKey))
               {
                  aVar = dicVar[sKey];
               }
               else
               {
                  sErr = "Variable ID(" + sKey + ") not recognized.";
                  break;
               }
               aVar.DMCHighActive.TheValue = r["DMCHighActive"];
               aVar.DMCHighActive.IsUserEntered = (Boolean)r["DMCHighActiveUserEntered"];
            }
         }
         catch (Exception ex)
         {
            sErr = ex.Message + "\r\n" + ex.StackTrace;
         }
         // On this path sErr holds either the unknown-ID message or the exception text, never
         // both, because the catch overwrites the former.
         if (sErr != "") sErr += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

         return sErr;
      }

      /// <summary>
      /// Copies DMCLowActive and DMCLowActiveUserEntered from each row onto the matching variable.
      /// </summary>
      public String SetVarDMCLowActive(DataTable rs)
      {
         Int32 varId;
         Var aVar;
         String sErr = "";
         String sKey;

         try
         {
            foreach (DataRow r in rs.Rows)
            {
               varId = (Int32)r["VarID"];
               sKey = varId.ToString();
               if (dicVar.ContainsKey(sKey))
               {
                  aVar = dicVar[sKey];
               }
               else
               {
                  sErr = "Variable ID(" + sKey + ") not recognized.";
                  break;
               }
               aVar.DMCLowActive.TheValue = r["DMCLowActive"];
               aVar.DMCLowActive.IsUserEntered = (Boolean)r["DMCLowActiveUserEntered"];
            }
         }
         catch (Exception ex)
         {
            sErr = ex.Message + "\r\n" + ex.StackTrace;
         }
         if (sErr != "") sErr += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

         return sErr;
      }

      /// <summary>
      /// Copies SetPointChangeOption and SetPointChangeOptionUserEntered per row onto the variable
      /// named by VarID.
      /// </summary>
      public String SetVarSetPointChangeOption(DataTable rs)
      {
         Int32 varId;
         Var aVar;
         String sErr = "";
         String sKey;

         try
         {
            foreach (DataRow r in rs.Rows)
            {
               varId = (Int32)r["VarID"];
               sKey = varId.ToString();
               if (dicVar.ContainsKey(sKey))
               {
                  aVar = dicVar[sKey];
               }
               else
               {
                  sErr = "Variable ID(" + sKey + ") not recognized.";
                  break;
               }
               // The option cell is stored as returned by the query; no mapping to named options
               // happens here.
               aVar.SetPointChangeOption.TheValue = r["SetPointChangeOption"];
               aVar.SetPointChangeOption.IsUserEntered = (Boolean)r["SetPointChangeOptionUserEntered"];
            }
         }
         catch (Exception ex)
         {
            sErr = ex.Message + "\r\n" + ex.StackTrace;
         }
         if (sErr != "") sErr += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

         return sErr;
      }

      /// <summary>
      /// Copies ImplementTarget and ImplementTargetUserEntered from each row onto its variable.
      /// </summary>
      public String SetVarImplementTarget(DataTable rs)
      {
         Int32 varId;
         Var aVar;
         String sErr = "";
         String sKey;

         try
         {
            foreach (DataRow r in rs.Rows)
            {
               varId = (Int32)r["VarID"];
               sKey = varId.ToString();
               if (dicVar.ContainsKey(sKey))
               {
                  aVar = dicVar[sKey];
               }
               else
               {
                  sErr = "Variable ID(" + sKey + ") not recognized.";
                  break;
               }
               aVar.ImplementTarget.TheValue = r["ImplementTarget"];
               aVar.ImplementTarget.IsUserEntered = (Boolean)r["ImplementTargetUserEntered"];
            }
         }
         catch (Exception ex)
         {
            sErr = ex.Message + "\r\n" + ex.StackTrace;
         }

         if (sErr != "") sErr += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

         return sErr;
      }

      /// <summary>
      /// Copies ImplementMove and ImplementMoveUserEntered from each row onto its variable.
      /// </summary>
      public String SetVarImplementMove(DataTable rs)
      {
         Int32 varId;
         Var aVar;
         String sErr = "";
         String sKey;

         try
         {
            foreach (DataRow r in rs.Rows)
            {
               varId = (Int32)r["VarID"];
               sKey = varId.ToString();
               if (dicVar.ContainsKey(sKey))
               {
                  aVar = dicVar[sKey];
               }
               else
               {
                  sErr = "Variable ID(" + sKey + ") not recognized.";
                  break;
               }
               aVar.ImplementMove.TheValue = r["ImplementMove"];
               aVar.ImplementMove.IsUserEntered = (Boolean)r["ImplementMoveUserEntered"];
            }
         }
         catch (Exception ex)
         {
            sErr = ex.Message + "\r\n" + ex.StackTrace;
         }

         if (sErr != "") sErr += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

         return sErr;
      }

      /// <summary>
      /// Copies ImplementFlag and ImplementFlagUserEntered per row, stopping at the first VarID
      /// missing from dicVar.
      /// </summary>
      public String SetVarImplementFlag(DataTable rs)
      {
         Int32 varId;
         Var aVar;
         String sErr = "";
         String sKey;

         try
         {
            foreach (DataRow r in rs.Rows)
            {
               varId = (Int32)r["VarID"];
               sKey = varId.ToString();
               if (dicVar.ContainsKey(sKey))
               {
                  aVar = dicVar[sKey];
               }
               else
               {
                  sErr = "Variable ID(" + sKey + ") not recognized.";
                  break;
               }
               aVar.ImplementFlag.TheValue = r["ImplementFlag"];
               aVar.ImplementFlag.IsUserEntered = (Boolean)r["ImplementFlagUserEntered"];
            }
         }
         catch (Exception ex)
         {
            sErr = ex.Message + "\r\n" + ex.StackTrace;
         }

         if (sErr != "") sErr += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

         return sErr;
      }

      /// <summary>
      /// Copies ObeyStepBoundOnImpl and ObeyStepBoundOnImplUserEntered per row onto the variable
      /// named by VarID.
      /// </summary>
      public String SetVarObeyStepBoundOnImpl(DataTable rs)
      {
         Int32 varId;
         Var aVar;
         String sErr = "";
         String sKey;

         try
         {
            foreach (DataRow r in rs.Rows)
            {
               varId = (Int32)r["VarID"];
               sKey = varId.ToString();
               if (dicVar.ContainsKey(sKey))
               {
                  aVar = dicVar[sKey];
               }
               else
               {
                  sErr = "Variable ID(" + sKey + ") not recognized.";
                  break;
               }
               aVar.ObeyStepBoundOnImpl.TheValue = r["ObeyStepBoundOnImpl"];
               aVar.ObeyStepBoundOnImpl.IsUserEntered = (Boolean)r["ObeyStepBoundOnImplUserEntered"];
            }
         }
         catch (Exception ex)
         {
            sErr = ex.Message + "\r\n" + ex.StackTrace;
         }

         if (sErr != "") sErr += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

         return sErr;
      }

      /// <summary>
      /// Copies DMCCritical and DMCCriticalUserEntered from each row onto the matching variable.
      /// </summary>
      public String SetVarDMCCritical(DataTable rs)
      {
         Int32 varId;
         Var aVar;
         String sErr = "";
         String sKey;

         try
         {
            foreach (DataRow r in rs.Rows)
            {
               varId = (Int32)r["VarID"];
               sKey = varId.ToString();
               if (dicVar.ContainsKey(sKey))
               {
                  aVar = dicVar[sKey];
               }
               else
               {
                  sErr = "Variable ID(" + sKey + ") not recognized.";
                  break;
               }
               aVar.DMCCritical.TheValue = r["DMCCritical"];
               aVar.DMCCritical.IsUserEntered = (Boolean)r["DMCCriticalUserEntered"];
            }
         }
         catch (Exception ex)
         {
            sErr = ex.Message + "\r\n" + ex.StackTrace;
         }

         if (sErr != "") sErr += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

         return sErr;
      }

      /// <summary>
      /// Copies DMCPUpdateFlag and DMCPUpdateFlagUserEntered from each row onto the matching
      /// variable.
      /// </summary>
      public String SetVarDMCPUpdateFlag(DataTable rs)
      {
         Int32 varId;
         Var aVar;
         String sErr = "";
         String sKey;

         try
         {
            foreach (DataRow r in rs.Rows)
            {
               varId = (Int32)r["VarID"];
               sKey = varId.ToString();
               if (dicVar.ContainsKey(sKey))
               {
                  aVar = dicVar[sKey];
               }
               else
               {
                  sErr = "Variable ID(" + sKey + ") not recognized.";
                  break;
               }
               aVar.DMCPUpdateFlag.TheValue = r["DMCPUpdateFlag"];
               aVar.DMCPUpdateFlag.IsUserEntered = (Boolean)r["DMCPUpdateFlagUserEntered"];
            }
         }
         catch (Exception ex)
         {
            sErr = ex.Message + "\r\n" + ex.StackTrace;
         }

         if (sErr != "") sErr += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

         return sErr;
      }

      /// <summary>
      /// Copies ActiveConstraint and ActiveConstraintUserEntered per row onto the variable found by
      /// its string key.
      /// </summary>
      public String SetVarActiveConstraint(DataTable rs)
      {
         Int32 varId;
         Var aVar;
         String sErr = "";
         String sKey;

         try
         {
            foreach (DataRow r in rs.Rows)
            {
               varId = (Int32)r["VarID"];
               sKey = varId.ToString();
               if (dicVar.ContainsKey(sKey))
               {
                  aVar = dicVar[sKey];
               }
               else
               {
                  sErr = "Variable ID(" + sKey + ") not recognized.";
                  break;
               }
               aVar.ActiveConstraint.TheValue = r["ActiveConstraint"];
               aVar.ActiveConstraint.IsUserEntered = (Boolean)r["ActiveConstraintUserEntered"];
            }
         }
         catch (Exception ex)
         {
            sErr = ex.Message + "\r\n" + ex.StackTrace;
         }

         if (sErr != "") sErr += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

         return sErr;
      }


      /// <summary>
      /// Copies ShadowPrice and ShadowPriceUserEntered per row. As everywhere in this class, a
      /// failure partway leaves a mix of updated and untouched variables.
      /// </summary>
      public String SetVarShadowPrice(DataTable rs)
      {
         Int32 varId;
         Var aVar;
         String sErr = "";
         String sKey;

         try
         {
            foreach (DataRow r in rs.Rows)
            {
               varId = (Int32)r["VarID"];
               sKey = varId.ToString();
               if (dicVar.ContainsKey(sKey))
               {
                  aVar = dicVar[sKey];
               }
               else
               {
                  sErr = "Variable ID(" + sKey + ") not recognized.";
                  break;
               }
               aVar.ShadowPrice.TheValue = r["ShadowPrice"];
               aVar.ShadowPrice.IsUserEntered = (Boolean)r["ShadowPriceUserEntered"];
            }
         }
         catch (Exception ex)
         {
            sErr = ex.Message + "\r\n" + ex.StackTrace;
         }

         if (sErr != "") sErr += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

         return sErr;
      }


      /// <summary>
      /// Copies MeasProcFlag and MeasProcFlagUserEntered from each row onto the matching variable.
      /// </summary>
      public String SetVarMeasProcFlag(DataTable rs)
      {
         Int32 varId;
         Var aVar;
         String sErr = "";
         String sKey;

         try
         {
            foreach (DataRow r in rs.Rows)
            {
               varId = (Int32)r["VarID"];
               sKey = varId.ToString();
               if (dicVar.ContainsKey(sKey))
               {
                  aVar = dicVar[sKey];
               }
               else
               {
                  sErr = "Variable ID(" + sKey + ") not recognized.";
                  break;
               }
               aVar.MeasProcFlag.TheValue = r["MeasProcFlag"];
               aVar.MeasProcFlag.IsUserEntered = (Boolean)r["MeasProcFlagUserEntered"];
            }
         }
         catch (Exception ex)
         {
            sErr = ex.Message + "\r\n" + ex.StackTrace;
         }

         if (sErr != "") sErr += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

         return sErr;
      }

      /// <summary>
      /// Copies FullCaseOutTag and FullCaseOutTagUserEntered per row onto the variable named by
      /// VarID.
      /// </summary>
      public String SetVarFullCaseOutTag(DataTable rs)
      {
         Int32 varId;
         Var aVar;
         String sErr = "";
         String sKey;

         try
         {
            foreach (DataRow r in rs.Rows)
            {
               varId = (Int32)r["VarID"];
               sKey = varId.ToString();
               if (dicVar.ContainsKey(sKey))
               {
                  aVar = dicVar[sKey];
               }
               else
               {
                  sErr = "Variable ID(" + sKey + ") not recognized.";
                  break;
               }
               // The tag cell is stored without trimming or a string conversion, so a DBNull stays
               // DBNull.Value in TheValue.
               aVar.FullCaseOutTag.TheValue = r["FullCaseOutTag"];
               aVar.FullCaseOutTag.IsUserEntered = (Boolean)r["FullCaseOutTagUserEntered"];
            }
         }
         catch (Exception ex)
         {
            sErr = ex.Message + "\r\n" + ex.StackTrace;
         }

         if (sErr != "") sErr += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

         return sErr;
      }

      /// <summary>
      /// Copies AltSourceTag and AltSourceTagUserEntered from each row onto the matching variable.
      /// </summary>
      public String SetVarAltSourceTag(DataTable rs)
      {
         Int32 varId;
         Var aVar;
         String sErr = "";
         String sKey;

         try
         {
            foreach (DataRow r in rs.Rows)
            {
               varId = (Int32)r["VarID"];
               sKey = varId.ToString();
               if (dicVar.ContainsKey(sKey))
               {
                  aVar = dicVar[sKey];
               }
               else
               {
                  sErr = "Variable ID(" + sKey + ") not recognized.";
                  break;
               }
               aVar.AltSourceTag.TheValue = r["AltSourceTag"];
               aVar.AltSourceTag.IsUserEntered = (Boolean)r["AltSourceTagUserEntered"];
            }
         }
         catch (Exception ex)
         {
            sErr = ex.Message + "\r\n" + ex.StackTrace;
         }

         if (sErr != "") sErr += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

         return sErr;
      }

      /// <summary>
      /// Sets VariableType from each row. Unlike the property-object setters, it writes a plain
      /// short field and reads no UserEntered column.
      /// </summary>
      public String SetVarVariableType(DataTable rs)
      {
         Int32 varId;
         Var aVar;
         String sErr = "";
         String sKey;

         try
         {
            foreach (DataRow r in rs.Rows)
            {
               varId = (Int32)r["VarID"];
               sKey = varId.ToString();
               if (dicVar.ContainsKey(sKey))
               {
                  aVar = dicVar[sKey];
               }
               else
               {
                  sErr = "Variable ID(" + sKey + ") not recognized.";
                  break;
               }
               // Converting through ToString lets the cell be a number or text: a cell holding 3
               // or "3" both give 3. DBNull.ToString() is "", so a null cell throws
               // FormatException, and a value outside -32768..32767 throws OverflowException.
               // Either becomes the returned message.
               aVar.VariableType = short.Parse(r["VariableType"].ToString());
            }
         }
         catch (Exception ex)
         {
            sErr = ex.Message + "\r\n" + ex.StackTrace;
         }

         if (sErr != "") sErr += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

         return sErr;
      }

      /// <summary>
      /// Sets XID from each row as a plain int, with no user-entered flag.
      /// </summary>
      public String SetVarXID(DataTable rs)
      {
         Int32 varId;
         Var aVar;
         String sErr = "";
         String sKey;
         
         try
         {
            foreach (DataRow r in rs.Rows)
            {
               varId = (Int32)r["VarID"];
               sKey = varId.ToString();
               if (dicVar.ContainsKey(sKey))
               {
                  aVar = dicVar[sKey];
               }
               else
               {
                  sErr = "Variable ID(" + sKey + ") not recognized.";
                  break;
               }
               // Parsing the cell's text accepts integer or numeric-string columns. A fractional
               // value such as 2.5 prints as "2.5" and fails int.Parse with FormatException,
               // stopping the loop.
               aVar.XID = int.Parse(r["XID"].ToString());
            }
         }
         catch (Exception ex)
         {
            sErr = ex.Message + "\r\n" + ex.StackTrace;
         }

         if (sErr != "") sErr += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

         return sErr;
      }
      /// <summary>
      /// Copies WeightTag and WeightTagUserEntered per row onto the variable keyed by VarID.
      /// </summary>
      public String SetVarWeightTag(DataTable rs)
      {
         Int32 varId;
         Var aVar;
         String sErr = "";
         String sKey;

         try
         {
            foreach (DataRow r in rs.Rows)
            {
               varId = (Int32)r["VarID"];
               sKey = varId.ToString();
               if (dicVar.ContainsKey(sKey))
               {
                  aVar = dicVar[sKey];
               }
               else
               {
                  sErr = "Variable ID(" + sKey + ") not recognized.";
                  break;
               }
               aVar.WeightTag.TheValue = r["WeightTag"];
               aVar.WeightTag.IsUserEntered = (Boolean)r["WeightTagUserEntered"];
            }
         }
         catch (Exception ex)
         {
            sErr = ex.Message + "\r\n" + ex.StackTrace;
         }

         if (sErr != "") sErr += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

         return sErr;
      }
      /// <summary>
      /// Copies Miscellaneous and MiscellaneousUserEntered per row onto the matching variable.
      /// </summary>
      public String SetVarMiscellaneous(DataTable rs)
      {
         Int32 varId;
         Var aVar;
         String sErr = "";
         String sKey;

         try
         {
            foreach (DataRow r in rs.Rows)
            {
               varId = (Int32)r["VarID"];
               sKey = varId.ToString();
               if (dicVar.ContainsKey(sKey))
               {
                  aVar = dicVar[sKey];
               }
               else
               {
                  sErr = "Variable ID(" + sKey + ") not recognized.";
                  break;
               }
               aVar.Miscellaneous.TheValue = r["Miscellaneous"];
               aVar.Miscellaneous.IsUserEntered = (Boolean)r["MiscellaneousUserEntered"];
            }
         }
         catch (Exception ex)
         {
            sErr = ex.Message + "\r\n" + ex.StackTrace;
         }

   // The routine name is appended here too, so callers can tell which setter failed when several
   // are run in sequence.
   if (sErr != "") sErr += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

   return sErr;
}

      /// <summary>
      /// Sets the integer Idummy from each row through text parsing, reading no user-entered
      /// column.
      /// </summary>
      public String SetVarIdummy(DataTable rs)
      {
         Int32 varId;
         Var aVar;
         String sErr = "";
         String sKey;

         try
         {
            foreach (DataRow r in rs.Rows)
            {
               varId = (Int32)r["VarID"];
               sKey = varId.ToString();
               if (dicVar.ContainsKey(sKey))
               {
                  aVar = dicVar[sKey];
               }
               else
               {
                  sErr = "Variable ID(" + sKey + ") not recognized.";
                  break;
               }
               // A DBNull cell gives "" and throws FormatException. Values beyond Int32 range
               // throw OverflowException, so the variable keeps its previous Idummy.
               aVar.Idummy = int.Parse(r["Idummy"].ToString());
            }
         }
         catch (Exception ex)
         {
            sErr = ex.Message + "\r\n" + ex.StackTrace;
         }

         if (sErr != "") sErr += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

         return sErr;
      }
      /// <summary>
      /// Sets the string Sdummy from each row, storing text rather than a raw cell object.
      /// </summary>
      public String SetVarSdummy(DataTable rs)
      {
         Int32 varId;
         Var aVar;
         String sErr = "";
         String sKey;

         try
         {
            foreach (DataRow r in rs.Rows)
            {
               varId = (Int32)r["VarID"];
               sKey = varId.ToString();
               if (dicVar.ContainsKey(sKey))
               {
                  aVar = dicVar[sKey];
               }
               else
               {
                  sErr = "Variable ID(" + sKey + ") not recognized.";
                  break;
               }
               if (r["Sdummy"] == null)
               {
                  aVar.Sdummy = "";
               }
               else
               {
                  // DBNull.Value.ToString() returns "", so a database null in Sdummy is stored as
                  // an empty string. Numbers are stored in their ToString form, so 7 becomes "7".
                  aVar.Sdummy = r["Sdummy"].ToString();
               }
            }
         }
         catch (Exception ex)
         {
            sErr = ex.Message + "\r\n" + ex.StackTrace;
         }

         if (sErr != "") sErr += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

         return sErr;
      }

   }
}
