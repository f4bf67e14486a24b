/*
 * Holds one variable's snapshot data: its name, description, unit type, model unit and value text,
 * integer codes for value type and spec type, and its model name and variable type. The
 * constructor fills five of the text fields, and every other value is set through its property. No
 * property checks or converts what it receives.
 */
using System;

namespace WelraRel
{
    //Public for Sequential Modular
    public class VarInSnapshot
    {
        private string _varName;
        private string _description;
        private string _unitType;
        private string _unitInModel;
        private int _valueType; //0, 1, 2, 3, 4: 0 (NULL); 1 (Large String); 2 (Small String); 3 (string); 4 (Double); 
        private string _varValue;
        private int _specType; //0 (None); 1 (Spec), 2( Ref), 3 (SP), 4( Model), 5 ( ??)

        private string _modelName;
        //Added for Open notification
        private string _variableType;//Optimization, AssayManager, Others. (Others -> dropdown list -> start with excel V a external value

        public string VarName
        {
            get { return _varName; }
            set { _varName = value; }
        }
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        public string UnitType
        {
            get { return _unitType; }
            set { _unitType = value; }
        }
        public string UnitInModel
        {
            get { return _unitInModel; }
            set { _unitInModel = value; }
        }
        public int ValueType
        {
            get { return _valueType; }
            set { _valueType = value; }
        }

        public string VarValue
        {
            get { return _varValue; }
            set { _varValue = value; }
        }
        public int SpecType
        {
            get { return _specType; }
            set { _specType = value; }
        }

        public string ModelName
        {
            get { return _modelName; }
            set { _modelName=value;}
        }
        public string VariableType
        {
            get { return _variableType; }
            set { _variableType = value; }
        }
        /// <summary>
        /// Stores dimension as the unit type and uom as the unit in the model. _valueType and
        /// _specType stay 0, and the model name and variable type stay null, until they are set
        /// through their properties.
        /// </summary>
        public VarInSnapshot(string varName, string desp, string dimension, string uom, string value)
        {
            _varName = varName;
            _description = desp;
            _unitType = dimension;
            _unitInModel = uom;
            _varValue = value;
        }
    }
}
