/*
 * Pairs a string with an integer, both read-only after construction; ToString yields the string
 * part and ToInteger the integer part, while equality looks only at the integer.
 */
using System;

namespace WelraRel
{
    public class StringIntegerPair : IEquatable<StringIntegerPair>
    {
        private string m_theString;
        private int m_theInteger;

        #region constructors

        public StringIntegerPair(string xStr, int xInt)  // _StringIntegerPair
        {
            this.m_theString = xStr;
            this.m_theInteger = xInt;
        }

        #endregion

        #region public properties

        public string theString
        {
            get
            {
                return this.m_theString;
            }
        }

        public int theInteger
        {
            get
            {
                return this.m_theInteger;
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Returns the text part, so string conversion of a pair shows its string rather than the
        /// type name.
        /// </summary>
        public override string ToString()  // ToString
        {
            return this.m_theString;
        }

        public int ToInteger()  // ToInteger
        {
            return this.m_theInteger;
        }

        // This method, Equals, is used by some predicate methods
        //   in list classes to determine equivalence across two pointers
        public bool Equals(StringIntegerPair other)  // Equals
        {
            // Only the integers are compared: ("a", 3) and ("b", 3) are equal, while ("a", 3) and
            // ("a", 4) are not.
            return (this.m_theInteger == other.theInteger);
        }

        #endregion
    }
}
