/*
 * Holds one variable's fields for an import file and renders them as a semicolon-separated line,
 * while the static heading method produces the matching header row. Initialize gives every field a
 * default so a fresh object renders without nulls, and the constructor then applies the model
 * type. GetLineForASWImport quotes the text columns, swaps embedded double quotes in Name and
 * Description, and leaves the numeric-looking columns bare. Initialize and both line methods turn
 * any exception into a new Exception whose text carries the message, stack trace and routine
 * signature.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace WelraRel
{
        //For ASWImport, Optimization, and for catch model validation
        public class VariableForASWImport
        {
            /// <summary>
            /// Not written to either line; it is only stored for callers to read.
            /// </summary>
            private ModelTypeEnum m_ModelType;
            private string m_Name;
            private string m_MID;
            private string m_Description;
            private string m_SourceTag;
            private string m_TargetTag;
            private string m_DefaultValue;
            private string m_DefaultCharVal;
            private string m_VarUnitsType;
            private string m_VariableUnits;
            private string m_UnitsInModel;
            private string m_UnitsTypeInModel;
            private string m_ObjectType;
            private string m_SpecType;


            /// <summary>
            /// Initialize must run first because it resets the model type to UNKNOWN; swapping the
            /// two calls would overwrite the argument with that default.
            /// </summary>
            public VariableForASWImport(ModelTypeEnum iModelType)
            {
                Initialize();
                m_ModelType = iModelType;
            }

            /// <summary>
            /// Sets the default for every field, so Replace in GetLineForASWImport does not meet a
            /// null Name or Description. If a caller assigns null through a property, the
            /// NullReferenceException surfaces wrapped by that method.
            /// </summary>
            private void Initialize()
            {
                string Message = "";
                try
                {

                    m_ModelType = ModelTypeEnum.UNKNOWN;
                    m_Name = "";
                    m_MID = "";
                    m_Description = "";
                    m_SourceTag = "";
                    m_TargetTag = "";
                    // Kept as text and later written without quotes, so this default appears in
                    // the line as the bare number -1.0e+20.
                    m_DefaultValue = "-1.0e+20";
                    m_DefaultCharVal = "";
                    // The plug-in unit columns default to the texts DIMENSIONLES and Unitless,
                    // which the line passes to the quoting helper. The model-unit columns default
                    // to empty strings and go through the same helper.
                    m_VarUnitsType = "DIMENSIONLES";
                    m_VariableUnits = "Unitless";
                    m_UnitsInModel = "";
                    m_UnitsTypeInModel = "";
                    // Both defaults are the text -9999, and both are written unquoted as the last
                    // two columns.
                    m_ObjectType = "-9999";
                    m_SpecType = "-9999";


                }
                catch (System.Exception ex)
                {
                    // Keeps only text from the exception; the original exception object and its
                    // type are dropped when the new Exception is thrown below.
                    Message = string.Concat(ex.Message, "\r\n", ex.StackTrace);
                }
                // Message is non-empty only when the catch ran, because the concatenation there
                // always holds at least the CRLF separator.
                if (Message.Length > 0)
                {
                    // Appends the declaring class name and the method signature found through
                    // reflection, so the thrown text names Initialize within VariableForASWImport.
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

            public string SourceTag
            {
                get
                {
                    return m_SourceTag;
                }
                set
                {
                    m_SourceTag = value;
                }
            }

            public string TargetTag
            {
                get
                {
                    return m_TargetTag;
                }
                set
                {
                    m_TargetTag = value;
                }
            }

            public string DefaultValue
            {
                get
                {
                    return m_DefaultValue;
                }
                set
                {
                    m_DefaultValue = value;
                }
            }

            public string DefaultCharVal
            {
                get
                {
                    return m_DefaultCharVal;
                }
                set
                {
                    m_DefaultCharVal = value;
                }
            }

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

            public string ObjectType
            {
                get
                {
                    return m_ObjectType;
                }
                set
                {
                    m_ObjectType = value;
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

            /// <summary>
            /// Builds the header row from thirteen column names, passed through the same quoting
            /// helper as the data line, in the exact order GetLineForASWImport writes values. Any
            /// column added or moved in one method has to be matched in the other, or the header
            /// and data columns stop lining up.
            /// </summary>
            public static string GetHeadingLineForASWImport()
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
                    ItemList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("SourceTag"));
                    ItemList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("TargetTag"));
                    ItemList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("DefaultValue"));
                    ItemList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("DefaultCharVal"));
                    ItemList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("VarUnitsType"));
                    ItemList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("VariableUnits"));
                    ItemList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("UnitsInModel"));
                    ItemList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("UnitsTypeInModel"));
                    ItemList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("ObjectType"));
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
                    throw new Exception(Message);
                }

                return ResultLine;
            }
            /// <summary>
            /// Get a csv line that can be used for ASW Import
            /// </summary>
            /// <returns>csv line</returns>
            public string GetLineForASWImport()
            {
                string Message = "";
                string ResultLine = "";
                List<string> ItemList = null;

                try
                {
                    //Item line
                    ItemList = new List<string>();
                    //If name has internal "", then ASW Import will crash
                    string NameToCheck = m_Name.Replace("\"", AOLConstants.DoubleQuoteReplacement);
                    ItemList.Add(StringUtils.AddDoubleQuoteToLeftAndRight(NameToCheck));
                    ItemList.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_MID));
                    // Description gets the same replacement, reusing NameToCheck; MID, SourceTag
                    // and TargetTag are quoted as stored, without it.
                    NameToCheck = m_Description.Replace("\"", AOLConstants.DoubleQuoteReplacement);
                    ItemList.Add(StringUtils.AddDoubleQuoteToLeftAndRight(NameToCheck));
                    ItemList.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_SourceTag));
                    ItemList.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_TargetTag));
                    ItemList.Add(m_DefaultValue);
                    // DefaultCharVal is a text field but, like DefaultValue, is added without
                    // quotes. With its empty default, the column is empty between two semicolons.
                    ItemList.Add(m_DefaultCharVal);
                    //These four strings need to be quoted for new ASW Import
                    ItemList.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_VarUnitsType));
                    ItemList.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_VariableUnits));
                    ItemList.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_UnitsInModel));
                    ItemList.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_UnitsTypeInModel));
                    // Stored as strings but added bare, so values such as -9999 stay unquoted
                    // numbers in the line.
                    ItemList.Add(m_ObjectType);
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
                    // Rethrows with the same kind of wrapped text built in Initialize, so a caller
                    // gets a plain Exception rather than the original type.
                    throw new Exception(Message);
                }

                return ResultLine;
            }
        }
    
}
