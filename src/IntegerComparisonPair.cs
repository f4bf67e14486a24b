/*
 * Combines up to two integer comparisons into one verdict, using AND or OR as chosen by IsOr.
 * ContainsInteger runs the first comparison and consults the second only when it can still change
 * the outcome. Error text from either child is passed through with this routine's name appended.
 * The first comparison must be set before evaluation; the second is optional.
 */
namespace WelraRel
{
    using System;
    using System.Reflection;
  public class IntegerComparisonPair : ComparisonPair
  {
    #region Constructor, Destructor

    public IntegerComparisonPair()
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
    }//end of constructor IntegerComparisonPair

    private string Initialize()
    {
      string sErr = "";
      try
      {
        m_FirstIntegerComparison = null;
        m_SecondIntegerComparison = null;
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

    private IntegerComparison m_FirstIntegerComparison;
    public IntegerComparison FirstIntegerComparison
    {
      get
      {
        return m_FirstIntegerComparison;
      }
      set
      {
        m_FirstIntegerComparison = value;
      }
    }
    private IntegerComparison m_SecondIntegerComparison;
    public IntegerComparison SecondIntegerComparison
    {
      get
      {
        return m_SecondIntegerComparison;
      }
      set
      {
        m_SecondIntegerComparison = value;
      }
    }

    #endregion AccessFunc


    #region Comparison Functions

    public string ContainsInteger(int iInput,out bool bOut)
    {
      string sErr = "";
      bOut = false;
      try
      {
        bool bOr = IsOr;
        bool bFirstOut = false;
        // If FirstIntegerComparison is null this call throws, and the catch turns that into the
        // returned error text.
        sErr = m_FirstIntegerComparison.ContainsInteger(iInput, out bFirstOut);
        if (sErr != "")
          goto Final;

        // Without a second comparison the pair gives exactly its first comparison's result,
        // whatever IsOr says.
        if (m_SecondIntegerComparison == null)
        {
          bOut = bFirstOut;
          goto Final;
        }

        // Short-circuit: OR with a true first result is true, and AND with a false first result is
        // false; in both cases the second comparison is never run.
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
		
        bool bSecondOut = false;
        sErr = m_SecondIntegerComparison.ContainsInteger(iInput, out bSecondOut);
        if (sErr != "")
          goto Final;

        // Only OR with a false first result or AND with a true first result gets here, so in both
        // cases bOut ends up equal to the second result.
        if (bOr == true)
          bOut = bFirstOut || bSecondOut;
        else
          bOut = bFirstOut && bSecondOut;
      }
      catch (Exception E)
      {
        sErr = E.Message + "\r\n" + E.StackTrace;
      }
      // Early exits jump here, so error text from a child, which already names the child routine,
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

  } //end of class IntegerComparisonPair;
}
