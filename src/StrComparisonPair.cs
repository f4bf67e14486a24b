/*
 * Combines up to two string comparisons into one verdict, using AND or OR as chosen by IsOr. The
 * second comparison is evaluated only when it can still change the outcome. ContainsStringU passes
 * each child's error text through with this routine's name appended. Unlike the integer pair, a
 * missing first comparison is not an error: the result stays false and no error text is returned.
 */
namespace WelraRel
{
    using System;
    using System.Reflection;
    using AOLLocalization.Properties;
  
  public class StrComparisonPair : ComparisonPair
  {
    #region Constructor, Destructor

    public StrComparisonPair()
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
    }//end of constructor StrComparisonPair
    
    private string Initialize()
    {
      string sErr = "";
      try
      {
        m_FirstStrComparison = null;
        m_SecondStrComparison = null;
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

    private StrComparison m_FirstStrComparison;
    public StrComparison FirstStrComparison
    {
      get
      {
        return m_FirstStrComparison;
      }
      set
      {
        m_FirstStrComparison = value;
      }
    }
    private StrComparison m_SecondStrComparison;
    public StrComparison SecondStrComparison
    {
      get
      {
        return m_SecondStrComparison;
      }
      set
      {
        m_SecondStrComparison = value;
      }
    }

    #endregion AccessFunc
   
    #region Comparison Functions

    public string ContainsStringU(string sU,out bool bOut)
    {
      string sErr = "";
      bOut = false;
      try
      {
        bool bOr = IsOr;
        // Without a first comparison the whole block is skipped and bOut keeps its initial false,
        // even when a second comparison is set.
        if (m_FirstStrComparison != null)
        {
          bool bFirstOut = false;
          sErr = m_FirstStrComparison.ContainsStringU(sU, out bFirstOut);
          if (sErr != "")
            goto Final;

          // A lone first comparison decides the result, whatever IsOr says.
          if (m_SecondStrComparison == null)
          {
            bOut = bFirstOut;
            goto Final;
          }

          // Short-circuit: OR with a true first result is true, and AND with a false first result
          // is false; in both cases the second comparison is not run.
          if (bFirstOut == true && bOr == true)
          {
            bOut = true;
            goto Final;
          }

          if (bFirstOut == false && bOr == false)
          {
            bOut = false;
            goto Final;
          }

          if (m_SecondStrComparison != null)
          {
            bool bSecondOut = false;
            sErr = m_SecondStrComparison.ContainsStringU(sU, out bSecondOut);
            if (sErr != "")
              goto Final;

            // Only OR with a false first result or AND with a true first result reaches this
            // point, so in both cases bOut equals the second result.
            if (bOr == true)
              bOut = bFirstOut || bSecondOut;
            else
              bOut = bFirstOut && bSecondOut;
          }
        }
      }
      catch (Exception E)
      {
        sErr = E.Message + "\r\n" + E.StackTrace;
      }
      // Early exits jump here, so a child's error text, which already names the child routine,
      // also gets this routine's name appended.
      Final:  
      if (sErr != "")
      {
        sErr += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                System.Reflection.MethodBase.GetCurrentMethod().ToString();
      }
      return sErr;
    }

    #endregion Comparison Functions

  } //end of class StrComparisonPair;
}
