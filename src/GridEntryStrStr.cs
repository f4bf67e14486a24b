/*
 * Stores dynamic property assignments in a public string-keyed dictionary and reads them back by
 * name, so a row object can gain columns at run time. Assigning Str, StrHasWarning or
 * StrWarningText again and again adds numbered keys such as Str0, Str1 and Str0HasWarning, each
 * kind with its own counter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Dynamic;

namespace WelraRel {
    /// <summary>
    /// This class supports a dynamic object with a variable number of Property names
    /// </summary>
    public class GridEntryStrStr : DynamicObject {

        //This is for when we won't know the number of columns we want until run-time.

        private int _strCount;
        /// <summary>
        /// The counters are separate from the Str counter, so warning keys line up with Str0, Str1
        /// only when the three kinds are assigned in step.
        /// </summary>
        private int _strHasWarningCount;
        private int _strWarningTextCount;
        public Dictionary<string, object> Properties = new Dictionary<string, object>();

        public int StrCount {
            get { return _strCount; }
            set { _strCount = value; }
        }

        /// <summary>
        /// An unknown name returns false, which makes the dynamic binder throw; reading Str itself
        /// fails because values are stored under Str0, Str1 and so on.
        /// </summary>
        public override bool TryGetMember(GetMemberBinder binder, out object result) {
            return Properties.TryGetValue(binder.Name, out result);
        }

        public override bool TrySetMember(SetMemberBinder binder, object value) {
            // An existing key is left unchanged, yet true is still returned, so repeating a plain
            // name keeps the first value without an error.
            if (!Properties.Keys.Contains(binder.Name)) {
                if (binder.Name == "Str") {
                    Properties.Add(binder.Name + _strCount.ToString(), value.ToString());
                    _strCount++;
                } else if (binder.Name == "StrHasWarning") {
                    Properties.Add("Str" + _strHasWarningCount.ToString() + "HasWarning", value.ToString());
                    _strHasWarningCount++;
                } else if (binder.Name == "StrWarningText") {
                    Properties.Add("Str" + _strWarningTextCount.ToString() + "WarningText", value.ToString());
                    _strWarningTextCount++;
                } else
                    Properties.Add(binder.Name, value.ToString());
            }

            return true;
        }
    }
}
