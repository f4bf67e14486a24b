/*
 * Represents a unit that converts values to and from a base unit with a linear factor and offset:
 * ThisToBase multiplies by Factor and adds the offset, and BaseToThis undoes that. GetProp and
 * SetProp read and write the public fields by property name through reflection, after
 * AOLSystemHelper.GetFieldName maps the name against the UNITS table. Both return an empty string
 * on success and an error message on failure, instead of throwing. The conversion methods wrap any
 * failure with the routine name and throw it. Disposal only sets a flag, since the class holds
 * nothing to release.
 */
using System;
using System.Xml.Serialization;
using System.Reflection;
using AOLLocalization.Properties;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using System.Diagnostics;

namespace WelraRel
{
    public class Units : System.IDisposable, IProjectDataRecord
    {

        /// <summary>
        /// Name, Factor and Offset are AOLFieldValue wrappers tied to the UNITS table and a column
        /// name, so SetProp updates them in place rather than replacing the objects.
        /// </summary>
        public AOLFieldValue Name = new AOLFieldValue(m_TableNameU, "NAME");

        public AOLFieldValue Factor = new AOLFieldValue(m_TableNameU, "FACTOR");
        public AOLFieldValue Offset = new AOLFieldValue(m_TableNameU, "OFFSET");
        public int UID;
        public int TypeID;
        public bool IsBaseUnits;
        public bool Removable;
        public bool UsedInAPlus;
        public string NameInHYSYS;
        public string NameInACM;
        public string NameInEDR;
        public string TypeName;

        /// <summary>
        /// Set by Dispose(bool), so repeated calls from Dispose and the finalizer return at once.
        /// </summary>
        private bool m_Disposed = false;

        public void Dispose()
        {
            string strError = "";
            try
            {
                this.Dispose(true);
                System.GC.SuppressFinalize(this);
            }
            catch (System.Exception ex)
            {
                strError = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (strError.Length > 0)
                strError += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
        }
        protected virtual void Dispose(bool bIsdisposing)
        {
            if (m_Disposed == true)
                return;

            m_Disposed = true;
        }


        /// <summary>
        /// Runs only when Dispose did not complete, because a successful Dispose suppresses
        /// finalization.
        /// </summary>
        ~Units()
        {
            this.Dispose(false);
        }



        public Units()
        {
        }



        private string m_DisplayName;

        public string DisplayName
        {
            get
            {
                return m_DisplayName;
            }
            set
            {
                m_DisplayName = value;
            }
        }



        /// <summary>
        /// Returns the value of the field that matches sPropertyName through xObj. For
        /// AOLFieldValue fields, the wrapper itself is returned, not its inner value. On an unknown
        /// name or an exception, xObj stays null and the message names the property and this class.
        /// </summary>
        public string GetProp(string sPropertyName, out object xObj)
        {
            string strReturn = "";
            string strFieldName;
            System.Reflection.FieldInfo field = null;
            xObj = null;
            try
            {


                //change the name passed in to the matching field name
                strReturn = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out strFieldName);
                if (strReturn.Length > 0)
                {
                    // TypeName is a public field that GetFieldName does not resolve, so a failed
                    // lookup for that name, in any letter case, is cleared and the field is used
                    // directly.
                    if (sPropertyName.Equals("TypeName", StringComparison.InvariantCultureIgnoreCase))
                    {
                        strReturn = "";
                        strFieldName = "TypeName";
                    }
                }


                if (strReturn.Length == 0)
                {
                    //get the field
                    field = this.GetType().GetField(strFieldName);
                    // GetField finds only public fields, so a mapped name with no matching public
                    // field is reported as unrecognized.
                    if (field == null)
                    {
                        strReturn = string.Format(Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, this.GetType().Name);
                    }
                    else
                    {
                        //get the value
                        xObj = field.GetValue(this);
                    }
                }

            }
            catch (System.Exception ex)
            {
                strReturn = ex.Message + "\r\n" + ex.StackTrace;
            }


            // Only failures get the class and method name appended, so callers can test success
            // with a zero length.
            if (strReturn.Length > 0)
                strReturn += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();


            return strReturn;
        }






        /// <summary>
        /// Writes xObj into the field named by sPropertyName and returns an empty string on
        /// success. The same name mapping and TypeName fallback as GetProp apply. How the value is
        /// stored depends on whether the field already holds an AOLFieldValue.
        /// </summary>
        public string SetProp(string sPropertyName, object xObj)
        {
            string strReturn = "";
            string strFieldName;
            System.Reflection.FieldInfo field = null;
            try
            {


                //change the name passed in to the matching field name
                strReturn = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out strFieldName);
                if (strReturn.Length > 0)
                {
                    if (sPropertyName.Equals("TypeName", StringComparison.InvariantCultureIgnoreCase))
                    {
                        strReturn = "";
                        strFieldName = "TypeName";
                    }
                }


                if (strReturn.Length == 0)
                {
                    //get the field
                    field = this.GetType().GetField(strFieldName);
                    if (field == null)
                    {
                        strReturn = string.Format(Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, this.GetType().Name);
                    }
                    else
                    {
                        //set the value
                        AOLFieldValue oNewFieldValue = xObj as AOLFieldValue;
                        // An existing wrapper is kept. Passing another AOLFieldValue copies its
                        // value and user-entered flag, and any other object becomes the value and
                        // is marked as user entered.
                        AOLFieldValue oExistingFieldValue = field.GetValue(this) as AOLFieldValue;
                        if (oExistingFieldValue != null)
                        {
                            if (oNewFieldValue != null)
                            {
                                oExistingFieldValue.TheValue = oNewFieldValue.TheValue;
                                oExistingFieldValue.IsUserEntered = oNewFieldValue.IsUserEntered;
                            }
                            else
                            {
                                oExistingFieldValue.TheValue = xObj;
                                oExistingFieldValue.IsUserEntered = true;
                            }
                        }
                        else if (oNewFieldValue != null)
                        {
                            // A plain field given an AOLFieldValue receives only its inner value.
                            field.SetValue(this, oNewFieldValue.TheValue);
                        }
                        else
                        {
                            // If the type does not match, SetValue throws, and the catch turns
                            // that into the returned message.
                            field.SetValue(this, xObj);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                strReturn = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (strReturn.Length > 0)
                strReturn += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();



            return strReturn;
        }













        /// <summary>
        /// Inverse of ThisToBase: subtracts the offset, then divides by Factor. For example, with
        /// Factor 10 and Offset 5, a base value of 25 gives (25 - 5) / 10 = 2.
        /// </summary>
        public double BaseToThis(double dIn)
        {
            string strReturn = "";
            double dReturn = 0;
            try
            {
                double dOffsetValue;
                // When Offset holds -99999, AppContentBase.m_AmbientPressure is used as the offset
                // instead, in both conversion directions.
                if (Offset.GetDoubleValue() == -99999)
                    dOffsetValue = AppContentBase.m_AmbientPressure;
                else
                    dOffsetValue = Offset.GetDoubleValue();

                dReturn = ((dIn - dOffsetValue) / Factor.GetDoubleValue());

            }
            catch (System.Exception ex)
            {
                strReturn = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (strReturn.Length > 0)
            {
                strReturn += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                // Unlike GetProp and SetProp, failures here are thrown, because a double result
                // cannot carry a message.
                throw new System.Exception(strReturn);
            }


            return dReturn;
        }




        /// <summary>
        /// Converts a value in this unit to the base unit as dIn * Factor + offset. For example,
        /// with Factor 10 and Offset 5, an input of 2 gives 25.
        /// </summary>
        public double ThisToBase(double dIn)
        {
            string strReturn = "";
            double dReturn = 0;
            try
            {
                double dOffsetValue;
                if (Offset.GetDoubleValue() == -99999)
                    dOffsetValue = AppContentBase.m_AmbientPressure;
                else
                    dOffsetValue = Offset.GetDoubleValue();


                dReturn = ((dIn * Factor.GetDoubleValue()) + dOffsetValue);

            }
            catch (System.Exception ex)
            {
                strReturn = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (strReturn.Length > 0)
            {
                strReturn += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new System.Exception(strReturn);
            }


            return dReturn;
        }


        /// <summary>
        /// Static, so it is set before any instance field initializer above reads it.
        /// </summary>
        private static string m_TableNameU = "UNITS";
    }
}
