/*
 * Tests a string against a stored constant that may contain * and ? wildcards, using the operator
 * in CompOperator. The StringConstant setter keeps an upper-case copy next to the original.
 * ContainsStringU first tries a plain case-insensitive check with the original. For the pattern
 * operators it then falls back to a regular expression that GetRegexPatternString builds from the
 * upper-case copy. Ordering operators compare the text directly with no wildcard handling, and
 * each method returns error text that is empty on success.
 */
namespace WelraRel
{
    using System;
    using System.Reflection;
    using System.Text.RegularExpressions;
    using AOLLocalization.Properties;
  public class StrComparison : Comparison
  {
    #region Constructor, Destructor

    public StrComparison()
    {
      string sErr = "";
      try
      {
        sErr = Initialize();
      }
      catch (Exception E)
      {
        sErr = E.Message + "\r\n" + E.StackTrace;
      }
      if (sErr != "")
      {
        sErr += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                System.Reflection.MethodBase.GetCurrentMethod().ToString();
      }
    } //end of constructor StrComparison

    private string Initialize()
    {
      string sErr = "";
      try
      {
        // Both copies start empty, which is what the setter would store for an empty constant.
        m_StringConstant = "";
        m_StringConstantU = "";
      }
      catch (Exception E)
      {
        sErr = E.Message + "\r\n" + E.StackTrace;
      }
      if (sErr != "")
      {
        sErr += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                System.Reflection.MethodBase.GetCurrentMethod().ToString();
      }
      return sErr;
    }

    #endregion Constructor, Destructor

    #region AccessFunc

    private string m_StringConstant;
    /// <summary>
    /// Upper-case copy of StringConstant, rebuilt on every assignment; only the regex fallbacks
    /// read it.
    /// </summary>
    private string m_StringConstantU;
    public string StringConstant
    {
      get
      {
        return m_StringConstant;
      }
      set
      {
        m_StringConstant = value;
        // A null or empty constant clears the copy to empty, so ToUpper is never called on null.
        if (string.IsNullOrEmpty(m_StringConstant))
          m_StringConstantU = "";
        else
          m_StringConstantU = m_StringConstant.ToUpper();
      }
    }

    #endregion AccessFunc

    #region Comparison Functions

    /// <summary>
    /// The regex fallbacks match without IgnoreCase against the upper-case pattern, so a letter in
    /// sU satisfies a literal letter of the constant there only in upper case. Example: constant
    /// ab* with sU ABXYZ: StartsWith fails on the literal asterisk, the pattern becomes ^AB.*.*$
    /// and matches, so BeginsWith is true.
    /// </summary>
    public string ContainsStringU(string sU,out bool bOut)
    {
      string sErr = "";
      string sRegexPattern = string.Empty;
      bOut = false;
      try
      {
        switch (CompOperator)
        {
          case ComparisonOperatorTypeEnum.BeginsWith:  
            if (sU.StartsWith(m_StringConstant, StringComparison.InvariantCultureIgnoreCase))
            {
              bOut = true;
              break;
            }
            // An error from the pattern builder breaks out of the switch with bOut still false.
            sErr = GetRegexPatternString(m_StringConstantU, out sRegexPattern);
            if (sErr.Length > 0)
              break;
            sRegexPattern = "^" + sRegexPattern + ".*$";
            bOut = Regex.IsMatch(sU, sRegexPattern);
            break;
          case ComparisonOperatorTypeEnum.Contains:  //contains
            // The input is upper-cased with ToUpper, the same way the constant's copy was made,
            // rather than compared case-insensitively.
            if (sU.ToUpper().Contains(m_StringConstantU))
            {
              bOut = true;
              break;
            }
            sErr = GetRegexPatternString(m_StringConstantU, out sRegexPattern);
            if (sErr.Length > 0)
              break;
            sRegexPattern = "^.*" + sRegexPattern + ".*$";
            bOut = Regex.IsMatch(sU, sRegexPattern);
            break;
          case ComparisonOperatorTypeEnum.DoesNotBeginsWith:  
            if (sU.StartsWith(m_StringConstant, StringComparison.InvariantCultureIgnoreCase))
            {
              bOut = false;
              break;
            }
            sErr = GetRegexPatternString(m_StringConstantU, out sRegexPattern);
            if (sErr.Length > 0)
              break;
            // The negative lookahead rejects any string whose start matches the wildcard pattern;
            // a literal case-insensitive prefix was already rejected without building a regex.
            sRegexPattern = "^(?!" + sRegexPattern + ").*$";
            bOut = Regex.IsMatch(sU, sRegexPattern);
            break;
          case ComparisonOperatorTypeEnum.DoesNotContain:  //does not contain
            if (sU.ToUpper().Contains(m_StringConstantU))
            {
              bOut = false;
              break;
            }
            sErr = GetRegexPatternString(m_StringConstantU, out sRegexPattern);
            if (sErr.Length > 0)
              break;
            sRegexPattern = "^.*" + sRegexPattern + ".*$";
            // This is the Contains pattern negated, so a match anywhere in sU makes the result
            // false.
            bOut = !Regex.IsMatch(sU, sRegexPattern);
            break;
          case ComparisonOperatorTypeEnum.DoesNotEndWith:  //does not ends with
            if (sU.EndsWith(m_StringConstant, StringComparison.InvariantCultureIgnoreCase))
            {
              bOut = false;
              break;
            }
            sErr = GetRegexPatternString(m_StringConstantU, out sRegexPattern);
            if (sErr.Length > 0)
              break;
            // The lookbehind holds a variable-length pattern, which .NET regular expressions
            // allow, and rejects strings whose end matches it.
            sRegexPattern = "^.*(?<!" + sRegexPattern + ")$";
            bOut = Regex.IsMatch(sU, sRegexPattern);
            break;
          case ComparisonOperatorTypeEnum.DoesNotEqual:  //Does not equal
            // An empty constant would become .* and match every string, so a case-insensitive
            // compare decides instead; only an empty sU then counts as equal.
            if (string.IsNullOrEmpty(m_StringConstant))
            {
              bOut = (string.Compare(sU, m_StringConstant, true) != 0);
              break;
            }
            sErr = GetRegexPatternString(m_StringConstantU, out sRegexPattern);
            if (sErr.Length > 0)
              break;
            sRegexPattern = "^" + sRegexPattern + "$";
            bOut = !Regex.IsMatch(sU, sRegexPattern);
            break;
          case ComparisonOperatorTypeEnum.EndsWith:   //Ends with
            if (sU.EndsWith(m_StringConstant, StringComparison.InvariantCultureIgnoreCase))
            {
              bOut = true;
              break;
            }
            sErr = GetRegexPatternString(m_StringConstantU, out sRegexPattern);
            if (sErr.Length > 0)
              break;
            sRegexPattern = "^.*" + sRegexPattern + "$";
            bOut = Regex.IsMatch(sU, sRegexPattern);
            break;
          case ComparisonOperatorTypeEnum.Equals:  //equal
            if (string.IsNullOrEmpty(m_StringConstant))
            {
              bOut = (string.Compare(sU, m_StringConstant, true) == 0);
              break;
            }
            // An exact case-insensitive match returns true before any wildcard handling.
            if (string.Compare(sU, m_StringConstant, true) == 0)
            {
              bOut = true;
              break;
            }
            sErr = GetRegexPatternString(m_StringConstantU, out sRegexPattern);
            if (sErr.Length > 0)
              break;
            sRegexPattern = "^" + sRegexPattern + "$";
            bOut = Regex.IsMatch(sU, sRegexPattern);
            break;
          case ComparisonOperatorTypeEnum.GreaterThan:  //greater than
            // Ordering uses culture-sensitive, case-insensitive string.Compare and treats * and ?
            // as ordinary characters.
            bOut = (string.Compare(sU, m_StringConstant, true) > 0);
            break;
          case ComparisonOperatorTypeEnum.GreaterThanOrEqualTo:  //greater than or equal to
            bOut = (string.Compare(sU, m_StringConstant, true) >= 0);
            break;
          case ComparisonOperatorTypeEnum.LessThan:  //less than
            bOut = (string.Compare(sU, m_StringConstant, true) < 0);
            break;
          case ComparisonOperatorTypeEnum.LessThanOrEqualTo:  //less than or equal to
            bOut = (string.Compare(sU, m_StringConstant, true) <= 0);
            break;
          default:
            // Any operator not handled above produces a localized message naming it, and bOut
            // stays false.
            sErr = string.Format(AOLLocalization.Properties.Resources.UnexpectedComparisonOperatorEncountered, CompOperator.ToString());
            break;
        }
      }
      catch (Exception E)
      {
        sErr = E.Message + "\r\n" + E.StackTrace;
      }
      if (sErr != "")
      {
        sErr += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                System.Reflection.MethodBase.GetCurrentMethod().ToString();
      }
      return sErr;
    }

    /// <summary>
    /// Converts a search string with wildcards into a regular expression pattern.
    /// * matches zero or more characters and ? matches exactly one character;
    /// repeated asterisks are collapsed into one, and the regex characters
    /// \ ( ) [ ] . $ + are escaped. An empty string matches everything.
    /// </summary>
    /// <param name="strConstant">The search string with wildcards.</param>
    /// <param name="pattern">The resulting regular expression pattern.</param>
    /// <returns>An error message, or an empty string on success.</returns>
    private string GetRegexPatternString(string strConstant, out string pattern)
    {
      string sErr = "";
      // pattern is assigned before the try so the out parameter is set even when the conversion
      // throws.
      pattern = strConstant;      
      try
      {
        if (strConstant == "")
          strConstant = "*";
        // This regex matches runs of two or more asterisks. Each pass keeps the first asterisk of
        // the first run and removes the rest, so A***B becomes A*B, and the loop repeats until no
        // run is left.
        System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(@"(\*)(\1)+");
        System.Text.RegularExpressions.MatchCollection mc = r.Matches(strConstant);
        while (mc != null && mc.Count > 0)
        {
          strConstant = strConstant.Remove(mc[0].Index + 1, mc[0].Length - 1);
          mc = r.Matches(strConstant);
        }

        // Backslashes are doubled first so that the backslashes added by the later escapes are not
        // doubled again.
        strConstant = strConstant.Replace(@"\", @"\\");
        strConstant = strConstant.Replace("(", @"\(");
        strConstant = strConstant.Replace(")", @"\)");
        strConstant = strConstant.Replace("[", @"\[");
        strConstant = strConstant.Replace("]", @"\]");
        // Literal dots are escaped before * and ? become regex dots; otherwise those wildcard dots
        // would be escaped too.
        strConstant = strConstant.Replace(".", @"\.");
        strConstant = strConstant.Replace("$", @"\$");
        strConstant = strConstant.Replace("+", @"\+");
        // Example: AB**C?.X collapses to AB*C?.X, the dot becomes \., then * becomes .* and ?
        // becomes a dot, giving AB.*C.\.X.
        strConstant = strConstant.Replace("*", @".*");
        strConstant = strConstant.Replace("?", ".");

        pattern = strConstant;
      }
      catch (Exception E)
      {
        sErr = E.Message + "\r\n" + E.StackTrace;
      }
      if (sErr != "")
      {
        sErr += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                System.Reflection.MethodBase.GetCurrentMethod().ToString();
      }
      return sErr;
    }

    #endregion Comparison Functions

  } //end of class StrComparison
}
