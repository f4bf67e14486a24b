/*
 * Holds one variable's data for download and paste, pairing most editable values with an
 * _IsUserEntered flag that callers set. Initialize picks unit defaults from
 * AppContentBase.AOLApplicationType, and the constructor then applies the model type.
 * GetLineForPaste and the static GetHeadingLineForPaste emit matching eight-column semicolon rows.
 * The flags, numeric unit IDs, status, existence marker, XID and variable type appear in neither
 * row and are only exposed through properties. Errors in these methods are rethrown as a new
 * Exception carrying the message, stack trace and routine signature.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace WelraRel
{
    //For Downloading and Pasting
    public class VariableForPaste
    {
        private ModelTypeEnum m_ModelType;
        private string m_Name;  //var name
        /// <summary>
        /// Initialize does not assign any of the _IsUserEntered flags, and no value setter does
        /// either, so each starts false and changes only when a caller sets it. Setting Name alone
        /// leaves Name_IsUserEntered untouched.
        /// </summary>
        private bool m_Name_IsUserEntered;

        private string m_MID;
        private bool m_MID_IsUserEntered;

        private string m_Description;
        private bool m_Description_IsUserEntered;

        //Model based values
        private string m_UnitsTypeInModel;
        /// <summary>
        /// The model-unit pair starts empty and is written in the paste row after the plug-in unit
        /// pair, units type before units.
        /// </summary>
        private string m_UnitsInModel;

        //Internal (Plug-in based) values
        private string m_VarUnitsType;
        private bool m_VarUnitsType_IsUserEntered;
        private string m_VariableUnits;
        private bool m_VariableUnits_IsUserEntered;

        /// <summary>
        /// Set alongside the units type in Initialize, but written to neither row.
        /// </summary>
        private string m_PhysicalTypeDisplayName;

        //ID of units type and units
        private int m_iVarUnitsType;
        private bool m_iVarUnitsType_IsUserEntered;
        private int m_iVariableUnits;
        /// <summary>
        /// The two ID flags follow the same rule as the other flags: false until a caller sets
        /// them.
        /// </summary>
        private bool m_iVariableUnits_IsUserEntered;

        private string m_SpecType;          //Spec type
        private bool m_SpecType_IsUserEntered;

        private string m_Status;
        private bool m_Status_IsUserEntered;

        private bool m_AlreadyExists;
        private bool m_AlreadyExists_IsUserEntered;

        /// <summary>
        /// Starts at 0 and is not written to the paste row.
        /// </summary>
        private int m_XID; //var xid

        private VariableTypeEnum m_VariableType;

        /// <summary>
        /// Initialize runs first because it sets the model type to UNKNOWN; the argument is applied
        /// afterwards so that it wins.
        /// </summary>
        public VariableForPaste(ModelTypeEnum iModelType)
        {
            Initialize();
            m_ModelType = iModelType;
        }

        private void Initialize()
        {
            string Message = "";
            try
            {
                m_ModelType = ModelTypeEnum.UNKNOWN;
                m_Name = "";
                m_MID = "";
                m_Description = "";

                // The application type is read once, at construction. StandaloneClient and
                // InAspenPlus get the display name and units type Dimensionles; every other type
                // gets Unitless for both. VariableUnits is Unitless in either case, and a later
                // change of the application type does not update existing objects.
                if(AppContentBase.AOLApplicationType==AOLAppTypeEnum.StandaloneClient
                    || AppContentBase.AOLApplicationType==AOLAppTypeEnum.InAspenPlus)
                {
                    m_PhysicalTypeDisplayName = "Dimensionles";
                    m_VarUnitsType = "Dimensionles";
                    m_VariableUnits = "Unitless";
                }
                else
                {
                    m_PhysicalTypeDisplayName = "Unitless";
                    m_VarUnitsType = "Unitless";
                    m_VariableUnits = "Unitless";
                }

                //"Unitless" is 554, this is the initial value
                m_iVariableUnits = 44; //this value may not exist in the real model, but will be used at downloading
                m_iVariableUnits = 554;

               
                m_UnitsInModel = "";
                m_UnitsTypeInModel = "";
                // The default spec type is the text -9999, written unquoted as the last paste
                // column.
                m_SpecType = "-9999";

                // Status starts empty and AlreadyExists false; GetLineForPaste writes neither of
                // them.
                m_Status = "";
                m_AlreadyExists = false;

                // This default does not depend on the application type checked above.
                m_VariableType = VariableTypeEnum.AspenPlusSM;
                m_XID = 0;

            }
            catch (System.Exception ex)
            {
                // Only the exception's text is kept; its type is lost when the new Exception is
                // thrown below.
                Message = string.Concat(ex.Message, "\r\n", ex.StackTrace);
            }
            // Non-empty only after the catch ran, because the concatenation there always holds the
            // CRLF separator.
            if (Message.Length > 0)
            {
                Message = string.Concat(Message, "\r\nRoutine=", MethodBase.GetCurrentMethod().ReflectedType.Name, ".", MethodBase.GetCurrentMethod().ToString());
                throw new Exception(Message);
            }
        }

        public ModelTypeEnum ModelType
        {
            get
            {
                return m_ModelType;
            }
            set
            {
                m_ModelType = value;
            }
        }

        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }

        public bool Name_IsUserEntered
        {
            get
            {
                return m_Name_IsUserEntered;
            }
            set
            {
                m_Name_IsUserEntered = value;
            }
        }

        public string MID
        {
            get
            {
                return m_MID;
            }
            set
            {
                m_MID = value;
            }
        }

        public bool MID_IsUserEntered
        {
            get
            {
                return m_MID_IsUserEntered;
            }
            set
            {
                m_MID_IsUserEntered = value;
            }
        }
        public string Description
        {
            get
            {
                return m_Description;
            }
            set
            {
                m_Description = value;
            }
        }

        public bool Description_IsUserEntered
        {
            get
            {
                return m_Description_IsUserEntered;
            }
            set
            {
                m_Description_IsUserEntered = value;
            }
        }

        //Model based value

        public string UnitsTypeInModel
        {
            get
            {
                return m_UnitsTypeInModel;
            }
            set
            {
                m_UnitsTypeInModel = value;
            }
        }

        public string UnitsInModel
        {
            get
            {
                return m_UnitsInModel;
            }
            set
            {
                m_UnitsInModel = value;
            }
        }

        // Internal value

        public string VarUnitsType
        {
            get
            {
                return m_VarUnitsType;
            }
            set
            {
                m_VarUnitsType = value;
            }
        }

        public bool VarUnitsType_IsUserEntered
        {
            get
            {
                return m_VarUnitsType_IsUserEntered;
            }
            set
            {
                m_VarUnitsType_IsUserEntered = value;
            }
        }

        public string VariableUnits
        {
            get
            {
                return m_VariableUnits;
            }
            set
            {
                m_VariableUnits = value;
            }
        }

        public bool VariableUnits_IsUserEntered
        {
            get
            {
                return m_VariableUnits_IsUserEntered;
            }
            set
            {
                m_VariableUnits_IsUserEntered = value;
            }
        }

        public string PhysicalTypeDisplayName
        {
            get
            {
                return m_PhysicalTypeDisplayName;
            }
            set
            {
                m_PhysicalTypeDisplayName = value;
            }
        }

        /// <summary>
        /// Unlike the model-unit strings, this numeric ID and iVariableUnits are written to neither
        /// row; only their properties expose them.
        /// </summary>
        public int iVarUnitsType
        {
            get
            {
                return m_iVarUnitsType;
            }
            set
            {
                m_iVarUnitsType = value;
            }
        }

        public bool iVarUnitsType_IsUserEntered
        {
            get
            {
                return m_iVarUnitsType_IsUserEntered;
            }
            set
            {
                m_iVarUnitsType_IsUserEntered = value;
            }
        }

        public int iVariableUnits
        {
            get
            {
                return m_iVariableUnits;
            }
            set
            {
                m_iVariableUnits = value;
            }
        }

        public bool iVariableUnits_IsUserEntered
        {
            get
            {
                return m_iVariableUnits_IsUserEntered;
            }
            set
            {
                m_iVariableUnits_IsUserEntered = value;
            }
        }

        public string SpecType
        {
            get
            {
                return m_SpecType;
            }
            set
            {
                m_SpecType = value;
            }
        }

        public bool SpecType_IsUserEntered
        {
            get
            {
                return m_SpecType_IsUserEntered;
            }
            set
            {
                m_SpecType_IsUserEntered = value;
            }
        }

        public string Status
        {
            get
            {
                return m_Status;
            }
            set
            {
                m_Status = value;
            }
        }

        public bool Status_IsUserEntered
        {
            get
            {
                return m_Status_IsUserEntered;
            }
            set
            {
                m_Status_IsUserEntered = value;
            }
        }

        //After downloading or importing from file
        public bool AlreadyExists
        {
            // A plainly stored flag; nothing in this class changes it after Initialize leaves it
            // false.
            get
            {
                return m_AlreadyExists;
            }
            set
            {
                m_AlreadyExists = value;
            }
        }

        /// <summary>
        /// After the user enter a reused variable, it will be marked as user entered
        /// </summary>
        public bool AlreadyExists_IsUserEntered
        {
            get
            {
                return m_AlreadyExists_IsUserEntered;
            }
            set
            {
                m_AlreadyExists_IsUserEntered = value;
            }
        }


        public int XID
        {
            get
            {
                return m_XID;
            }
            set
            {
                m_XID = value;
            }
        }


        /// <summary>
        /// Get heading for paste (do not use AppContentBase.ModelType in the Name 
        /// because the AppContentBase.ModelType may be changed during execution)
        /// </summary>
        /// <returns></returns>
        public static string GetHeadingLineForPaste()
        {
            string Message = "";
            string ResultLine = "";
            List<string> ItemList = null;

            try
            {
                //String heading
                ItemList = new List<string>();
                ItemList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("Name"));
                ItemList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("MID"));
                ItemList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("Description"));
                ItemList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("VarUnitsType"));
                ItemList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("VariableUnits"));
                ItemList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("UnitsTypeInModel"));
                ItemList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("UnitsInModel"));
                // SpecType is quoted here as a heading, even though its value in the data row is
                // written bare.
                ItemList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("SpecType"));


                //Join the list
                ResultLine = String.Join(";", ItemList);

            }
            catch (System.Exception ex)
            {
                Message = string.Concat(ex.Message, "\r\n", ex.StackTrace);
            }
            if (Message.Length > 0)
            {
                Message = string.Concat(Message, "\r\nRoutine=", MethodBase.GetCurrentMethod().ReflectedType.Name, ".", MethodBase.GetCurrentMethod().ToString());
                // Thrown as a plain Exception whose text ends with the class and the method
                // signature found through reflection.
                throw new Exception(Message);
            }

            return ResultLine;
        }

        /// <summary>
        /// Get CSV line for paste
        /// </summary>
        /// <returns></returns>
        public string GetLineForPaste()
        {
            string Message = "";
            string ResultLine = "";
            List<string> ItemList = null;

            try
            {
                // Builds the values in the heading's order: the seven text fields go through the
                // quoting helper and SpecType goes in bare. A fresh object therefore gives empty
                // name, MID and description, the default unit texts, empty model units, and -9999.
                ItemList = new List<string>();
                // Name and Description go in as stored, without the double-quote replacement that
                // GetLineForASWImport applies, so any quote mark inside them reaches the quoting
                // helper unchanged.
                ItemList.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_Name));
                ItemList.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_MID));
                ItemList.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_Description));
                ItemList.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_VarUnitsType));
                ItemList.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_VariableUnits));
                // The model units type comes before the model units here, the reverse of the
                // import line, where UnitsInModel precedes UnitsTypeInModel.
                ItemList.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_UnitsTypeInModel));
                ItemList.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_UnitsInModel));
                //m_SpecType is string but it's a number such as -9999, 1,2,3
                ItemList.Add(m_SpecType);

                //Join the list
                ResultLine = String.Join(";", ItemList);


            }
            catch (System.Exception ex)
            {
                Message = string.Concat(ex.Message, "\r\n", ex.StackTrace);
            }
            if (Message.Length > 0)
            {
                Message = string.Concat(Message, "\r\nRoutine=", MethodBase.GetCurrentMethod().ReflectedType.Name, ".", MethodBase.GetCurrentMethod().ToString());
                // Uses the same wrapping as the heading method; the routine name in the text
                // identifies GetLineForPaste.
                throw new Exception(Message);
            }

            return ResultLine;

        }

        // Added because AO then needs to identify that this variable is external variable
        public VariableTypeEnum VariableType
        {
            // Defaults to AspenPlusSM from Initialize and is written by neither line method; only
            // this property exposes it.
            get
            {
                return m_VariableType;
            }
            set
            {
                m_VariableType = value;
            }
        }

    }


   
}
