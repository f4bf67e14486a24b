/*
 * Tests one integer against a stored integer constant using the operator in CompOperator. The
 * verdict goes to an out flag, and the method returns error text that is empty on success.
 * Ordering operators compare the numbers themselves, while the begins, ends and contains operators
 * compare their decimal text instead. Initialize sets the constant when the object is built, and
 * IntConstant replaces it, so callers set the operator and constant before calling
 * ContainsInteger.
 */
namespace WelraRel
{
    using System;
    using System.Reflection;

    using AOLLocalization.Properties;
  public class IntegerComparison : Comparison
  {
    #region Constructor, Destructor

    public IntegerComparison()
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
    } //end of constructor IntegerComparison


    private string Initialize()
    {
      string sErr = "";
      try
      {
        // This starting value holds until IntConstant is assigned; ContainsInteger always reads
        // the current value.
        m_IntConstant = 9999;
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

    private int m_IntConstant;
    public int IntConstant
    {
      get
      {
        return m_IntConstant;
      }
      set
      {
        m_IntConstant = value;
      }
    }

    #endregion AccessFunc

    #region Comparison Functions



    /// <summary>
    /// bOut is set to false first, so an unknown operator or a thrown exception leaves it false
    /// while the returned text explains why.
    /// </summary>
    public string ContainsInteger(int iInput,out bool bOut)
    {
      string sErr = "";
      string sI = "";
      string sK = "";
      bOut = false;
      try
      {
        // These text forms are read only by the string-style operators. Example: input 1205 with
        // constant 20 gives Contains true and BeginsWith false, while GreaterThan compares the
        // numbers and is true.
        sK = iInput.ToString();
        sI = m_IntConstant.ToString();
        switch (CompOperator)
        {
          case ComparisonOperatorTypeEnum.DoesNotEqual:  //does not equal
            bOut = !(iInput == m_IntConstant);
            break;
          case ComparisonOperatorTypeEnum.Equals  :  //equal
            bOut = (iInput == m_IntConstant);
            break;
          case ComparisonOperatorTypeEnum.GreaterThan:  //greater than
            bOut = (iInput > m_IntConstant);
            break;
          case ComparisonOperatorTypeEnum.GreaterThanOrEqualTo:  //greater than or equal to
            bOut = (iInput >= m_IntConstant);
            break;
          case ComparisonOperatorTypeEnum.LessThan:  //less than
            bOut = (iInput < m_IntConstant);
            break;
          case ComparisonOperatorTypeEnum.LessThanOrEqualTo:  //less than or equal to
            bOut = (iInput <= m_IntConstant);
            break;
          case ComparisonOperatorTypeEnum.BeginsWith:  //begins with
            bOut = sK.StartsWith(sI);
            break;
          case ComparisonOperatorTypeEnum.DoesNotBeginsWith:  //does not begin with
            bOut = !sK.StartsWith(sI);
            break;
          case ComparisonOperatorTypeEnum.EndsWith:  //ends with
            bOut = sK.EndsWith(sI);  //Case sensitive
            break;
          case ComparisonOperatorTypeEnum.DoesNotEndWith:  //does not ends with
            bOut = !sK.EndsWith(sI);
            break;
          case ComparisonOperatorTypeEnum.Contains:  //contains
            bOut = (sK.Contains(sI) == true);
            break;
          case ComparisonOperatorTypeEnum.DoesNotContain:  //does not contain
            bOut = (sK.Contains(sI) == false);
            break;
          default:
            // An operator outside the twelve handled cases yields a localized message that
            // includes the operator name, and bOut stays false.
            sErr = string.Format(AOLLocalization.Properties.Resources.UnexpectedComparisonOperatorEncountered, CompOperator.ToString());
            break;
        }
      }
      catch (Exception E)
      {
        // The message and stack trace are kept here; the routine name appended below lets each
        // calling method add its own suffix, building a readable trail.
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

  } //end of class IntegerComparison
}
