/*
 * Pairs a tag name with a formula string and a list of string key-value pairs, exposed through
 * plain read-write properties without validation.
 */
using System.Collections.Generic;

namespace WelraRel
{
    public class TagFormula
    {
        string tagName;
        string formula;
        /// <summary>
        /// Initialised inline so ListFormula starts non-null; the setter stores whatever reference
        /// it gets, null included, without copying.
        /// </summary>
        List<KeyValuePair<string, string>> listFormula = new List<KeyValuePair<string, string>>();
        public TagFormula()
        {
        }
        public string TagName
        {
            get
            {
                return tagName;
            }
            set
            {
                tagName = value;
            }
        }

        public string Formula
        {
            get
            {
                return formula;
            }
            set
            {
                formula = value;
            }
        }

        public List<KeyValuePair<string, string>> ListFormula
        {
            get
            {
                return listFormula;
            }
            set
            {
                listFormula = value;
            }
        }
    }
}
