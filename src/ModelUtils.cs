/*
 * Stops processes left running by engineering models, choosing a cleaning routine by model type,
 * and picks out which selected file names belong to a model. Cleaning goes through type checks and
 * a file path built from the model's folder and name, then calls a type-specific cleaner or kills
 * the recorded process id. Exceptions are caught, and the string-returning methods report failures
 * as text holding the message, stack trace and routine name, with an empty string meaning success.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AOLLocalization;

namespace WelraRel
{
    public class ModelUtils
	{
		/// <summary>
		/// Cleans a model's processes only outside an RTO-style run: APW, APWZ and BKP models with
		/// ApRunType 2 are skipped, and ACMF, AMRF, AUF, HSC and HSCZ models are skipped when
		/// RunModelInRTOMode is set.
		/// </summary>
		public static string CleanNonRTOModelProcesses(IEngModel xModel, bool bIsPreReloading, out List<string> lstMessage)
		{
			string sErr = "";
			// Assigned before the try so callers always get a list, even when no cleaner runs or
			// an exception occurs.
			lstMessage = new List<string>();
			try
			{
				ModelTypeEnum iModelType = (ModelTypeEnum)xModel.ModelType;
				// DYNF and EDR are absent from the RTO tests, so these tests never block them; an
				// APW model with ApRunType 1 passes here but matches no branch below, so nothing
				// is done.
				if (((iModelType != ModelTypeEnum.APWZ && iModelType != ModelTypeEnum.APW && iModelType != ModelTypeEnum.BKP) || xModel.ApRunType != 2) && (!(iModelType == ModelTypeEnum.ACMF || iModelType == ModelTypeEnum.AMRF || iModelType == ModelTypeEnum.AUF || iModelType == ModelTypeEnum.HSC || iModelType == ModelTypeEnum.HSCZ) || !xModel.RunModelInRTOMode))
				{
					string sModelFilePathName = Path.Combine(xModel.OnDirModelFolder, xModel.ModelName);
					// AMSIM-family, HYSYS and EDR models that are not in RTO mode are cleaned here.
					if (iModelType == ModelTypeEnum.ACMF || iModelType == ModelTypeEnum.AMRF || iModelType == ModelTypeEnum.AUF || iModelType == ModelTypeEnum.DYNF)
					{
						sErr = AMModelUtils.CleanAMProcesses(iModelType, sModelFilePathName, out lstMessage);
					}
					else if (iModelType == ModelTypeEnum.HSC || iModelType == ModelTypeEnum.HSCZ)
					{
						sErr = HYSYSModelUtils.CleanHYSYSProcess(sModelFilePathName, out lstMessage);
					}
					else if (iModelType == ModelTypeEnum.EDR)
					{
						sErr = EDRModelUtils.CleanEDRProcess(sModelFilePathName, out lstMessage);
					}
                }
			}
			catch (Exception ex)
			{
				// The stack trace is kept with the message so the returned text locates the
				// failure.
				sErr = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (sErr != "")
			{
				// Appends the reflected class name and this method's signature to mark where the
				// error arose.
				sErr = sErr + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod() ;
			}
			if (string.IsNullOrEmpty(sErr))
			{
				return "";
			}

			return sErr;
		}

		/// <summary>
		/// Same type dispatch as above, but with an explicit path and no RTO filtering; APW, APWZ
		/// and BKP return empty with no work, and any unlisted type becomes a localized error
		/// naming that type.
		/// </summary>
		public static string CleanModelProcessesByModelFilePathName(string sModelFilePathName, ModelTypeEnum iModelType, out List<string> lstMessage)
		{
			string sErr = "";

			lstMessage = new List<string>();
			try
			{
                if ((iModelType == ModelTypeEnum.APWZ || iModelType == ModelTypeEnum.APW || iModelType == ModelTypeEnum.BKP))
                {
                    // Nothing to clean for these model types here
                }
                else if (iModelType == ModelTypeEnum.ACMF || iModelType == ModelTypeEnum.AMRF || iModelType == ModelTypeEnum.AUF || iModelType == ModelTypeEnum.DYNF)
                {
                    // Treatment of AMSIM/APlus Dynamics Model(s) if any
                    sErr = AMModelUtils.CleanAMProcesses(iModelType, sModelFilePathName, out lstMessage);
                }
                else if (iModelType == ModelTypeEnum.HSC || iModelType == ModelTypeEnum.HSCZ)
                {
                    // Treatment of HYSYS Model(s) if any
                    sErr = HYSYSModelUtils.CleanHYSYSProcess(sModelFilePathName, out lstMessage);
                }
                else if (iModelType == ModelTypeEnum.EDR)
                {
                    // EDR Model
                    sErr = EDRModelUtils.CleanEDRProcess(sModelFilePathName, out lstMessage);
                }
                else
                {
                    sErr = string.Format(AOLLocalization.Properties.Resources.UnexpectedModelTypeEncountered, iModelType.ToString());
                }
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErr != "")
            {
                sErr = sErr + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod() ; 
            }
			return sErr;
		}

		public static void CleanModelProcessesByModelFilePathNameAndThenByPID(IEngModel xModel, out bool bTerminated)
		{
			string sErr = "";
			List<string> lstMessage;

            ModelTypeEnum iModelType;

			// Both switches are fixed to true, so the test below reduces to: HSC, HSCZ, ACMF, AMRF
			// and DYNF get path-based cleaning, while EDR, APW, APWZ, BKP, AUF and every other
			// type get a kill of xModel.PID.
			bool bCleanModelProcessesFirstBeforeKillingByPID = true;
			bool bTryKillingByPIDFirstBeforeFullBlownCleaning = true;
			bTerminated = false;
			try
			{
				string sModelFilePathName = Path.Combine(xModel.OnDirModelFolder, xModel.ModelName);
				// The type comes from the model file name here, not from xModel.ModelType as in
				// the first method.
				iModelType = (ModelTypeEnum)TypeUtils.GetModelType(xModel.ModelName);
				if ((!bCleanModelProcessesFirstBeforeKillingByPID && iModelType == ModelTypeEnum.EDR) || iModelType == ModelTypeEnum.HSC || iModelType == ModelTypeEnum.HSCZ || iModelType == ModelTypeEnum.ACMF || iModelType == ModelTypeEnum.AMRF || iModelType == ModelTypeEnum.DYNF || ((!bTryKillingByPIDFirstBeforeFullBlownCleaning && (iModelType == ModelTypeEnum.APW || iModelType == ModelTypeEnum.APWZ || iModelType == ModelTypeEnum.BKP))))
				{
					// bTerminated stays false on this path, since only the kill reports whether a
					// process ended.
					CleanModelProcessesByModelFilePathName(sModelFilePathName, iModelType, out lstMessage);
				}
				else
				{
					// Kill by PID instead of the full-blown cleaning
					AppUtils.KillProcess(xModel.PID, "", false, out bTerminated);
				}
			}
			catch (Exception ex)
			{
				sErr = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (sErr != "")
			{
				sErr = sErr + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod();
			}
		}

		/// <summary>
		/// Sets sModelFiles to a comma-separated list of selected names that belong to the model,
		/// keeping their original casing, or leaves it empty when nothing matches or nothing is
		/// selected. Names and types are parallel vertical-bar lists, so types needs at least as
		/// many entries as names; a shorter list throws and comes back as error text.
		/// </summary>
		public static string ModelFileOnList(string sModelName, ModelTypeEnum iModelType, APlusRunType iAPRunType, string sNamesSelected, string sTypesSelected, out string sModelFiles)
		{
			string sErr = "";

			sModelFiles = "";
			try
			{
				HashSet<string> models = new HashSet<string>();

				if (!string.IsNullOrWhiteSpace(sNamesSelected))
				{
					// An EO-run APW, APWZ or BKP model also owns same-named .INP and .APPDF files;
					// for example Plant.bkp gives PLANT.BKP, PLANT.INP and PLANT.APPDF.
					bool bIsDMC = (iModelType == ModelTypeEnum.BKP || iModelType == ModelTypeEnum.APW || iModelType == ModelTypeEnum.APWZ) && iAPRunType == APlusRunType.EO;

                    string sMOD = sModelName.ToUpper();
                    if (bIsDMC)
                    {
                        string sDYNName;

                        if (!models.Contains(sMOD)) { models.Add(sMOD); }
                        string sINP = Path.GetFileNameWithoutExtension(sModelName).ToUpper() + ".INP";
                        if (!models.Contains(sINP)) { models.Add(sINP); }
                        sDYNName = Path.GetFileNameWithoutExtension(sModelName).ToUpper() + ".APPDF";
                        if (!models.Contains(sDYNName)) { models.Add(sDYNName); }
                    }

					string[] names = sNamesSelected.Split(AOLConstants.CharArrayVerticalBar);
					string[] types = sTypesSelected.Split(AOLConstants.CharArrayVerticalBar);
					List<string> lstFiles = new List<string>();

					for (int i = 0; i <= names.Length - 1; i++)
					{
						if (!types[i].Equals("1", StringComparison.InvariantCultureIgnoreCase)) // do not include the "models in the model" such as the AMSIM models and Hysys models referenced by an aspen plus model
						{
							// Matching is case-insensitive by upper-casing both sides; with names
							// "plant.bkp|Plant.inp|x.hsc" and types "0|0|1", the EO case yields
							// "plant.bkp, Plant.inp", while other models match only their own file
							// name.
							string ucFile = names[i].ToUpper();

                            if (bIsDMC)
                            {
                                if (models.Contains(ucFile))
                                {
                                    lstFiles.Add(names[i]);
                                }
                            }
                            else
                            {
                                if (ucFile == sMOD)
                                {
                                    lstFiles.Add(names[i]);
                                }
                            }
						}
					}

					if (lstFiles.Count > 0)
					{
						sModelFiles = string.Join(", ", lstFiles);
					}
				}
			}
			catch (Exception ex)
			{
				sErr = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (sErr != "")
			{
				sErr = sErr + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod() ;
			}
			return sErr;
		}
	}
}
