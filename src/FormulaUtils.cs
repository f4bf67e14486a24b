using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace WelraRel
{
    /// <summary>
    /// Evaluates the plain formula of a formula tag after FormulaTag.CalcFormula has put each
    /// input tag's value in place of its [TID]: numbers written with the en-US culture and text
    /// values as double-quoted literals. The expression follows spreadsheet formula rules:
    /// + - * / ^, &amp; joins text, = &lt;&gt; &lt; &lt;= &gt; &gt;= compare, parentheses, TRUE/FALSE, and
    /// the functions IF, AND, OR, NOT, ABS, SQRT, EXP, LN, LOG10, MIN, MAX, ROUND, INT, MOD.
    /// A leading "=" is allowed. Every method returns "" or an error text.
    /// </summary>
    public static class FormulaUtils
    {
        public static string EvaluateFormulaToDouble(string sFormula, out double dValue)
        {
            string sMsg = "";
            dValue = 0;
            try
            {
                dValue = ToDouble(new Parser(sFormula).Evaluate());
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMsg.Length > 0)
            {
                sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        public static string EvaluateFormulaToString(string sFormula, out string sValue)
        {
            string sMsg = "";
            sValue = "";
            try
            {
                sValue = ToText(new Parser(sFormula).Evaluate());
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMsg.Length > 0)
            {
                sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        private static double ToDouble(object o)
        {
            if (o is double) return (double)o;
            if (o is bool) return ((bool)o) ? 1.0 : 0.0;
            double d;
            if (double.TryParse((string)o, NumberStyles.Any, AOLConstants.Culture_enUS, out d)) return d;
            throw new FormatException("Value \"" + o + "\" of the formula is not a number");
        }

        private static string ToText(object o)
        {
            if (o is double) return ((double)o).ToString(AOLConstants.Culture_enUS);
            if (o is bool) return ((bool)o) ? "TRUE" : "FALSE";
            return (string)o;
        }

        private static bool ToBool(object o)
        {
            if (o is bool) return (bool)o;
            if (o is double) return (double)o != 0;
            string s = (string)o;
            if (s.Equals("TRUE", StringComparison.InvariantCultureIgnoreCase)) return true;
            if (s.Equals("FALSE", StringComparison.InvariantCultureIgnoreCase)) return false;
            return ToDouble(o) != 0;
        }

        /// <summary>
        /// Recursive-descent evaluation, lowest precedence first: comparison, &amp;, + -, * /, ^,
        /// unary sign, operand.
        /// </summary>
        private class Parser
        {
            private readonly string m_s;
            private int m_i;

            public Parser(string s)
            {
                m_s = (s ?? "").Trim();
                if (m_s.StartsWith("=")) m_s = m_s.Substring(1);
            }

            public object Evaluate()
            {
                object o = Comparison();
                SkipBlanks();
                if (m_i < m_s.Length)
                    throw new FormatException("Unexpected \"" + m_s.Substring(m_i) + "\" in formula " + m_s);
                return o;
            }

            private void SkipBlanks()
            {
                while (m_i < m_s.Length && char.IsWhiteSpace(m_s[m_i])) m_i++;
            }

            private bool Take(string sToken)
            {
                SkipBlanks();
                if (string.CompareOrdinal(m_s, m_i, sToken, 0, sToken.Length) == 0)
                {
                    m_i += sToken.Length;
                    return true;
                }
                return false;
            }

            private object Comparison()
            {
                object a = Concatenation();
                while (true)
                {
                    string op = Take("<>") ? "<>" : Take("<=") ? "<=" : Take(">=") ? ">=" :
                                Take("=") ? "=" : Take("<") ? "<" : Take(">") ? ">" : null;
                    if (op == null) return a;
                    object b = Concatenation();
                    int c;
                    if (a is string || b is string)
                        c = string.Compare(ToText(a), ToText(b), StringComparison.InvariantCultureIgnoreCase);
                    else
                        c = ToDouble(a).CompareTo(ToDouble(b));
                    switch (op)
                    {
                        case "=": a = c == 0; break;
                        case "<>": a = c != 0; break;
                        case "<": a = c < 0; break;
                        case "<=": a = c <= 0; break;
                        case ">": a = c > 0; break;
                        default: a = c >= 0; break;
                    }
                }
            }

            private object Concatenation()
            {
                object a = Additive();
                while (Take("&"))
                {
                    a = ToText(a) + ToText(Additive());
                }
                return a;
            }

            private object Additive()
            {
                object a = Term();
                while (true)
                {
                    if (Take("+")) a = ToDouble(a) + ToDouble(Term());
                    else if (Take("-")) a = ToDouble(a) - ToDouble(Term());
                    else return a;
                }
            }

            private object Term()
            {
                object a = Power();
                while (true)
                {
                    if (Take("*")) a = ToDouble(a) * ToDouble(Power());
                    else if (Take("/"))
                    {
                        double d = ToDouble(Power());
                        if (d == 0) throw new DivideByZeroException("Division by zero in formula " + m_s);
                        a = ToDouble(a) / d;
                    }
                    else return a;
                }
            }

            private object Power()
            {
                object a = Unary();
                while (Take("^"))
                {
                    a = Math.Pow(ToDouble(a), ToDouble(Unary()));
                }
                return a;
            }

            private object Unary()
            {
                if (Take("-")) return -ToDouble(Unary());
                if (Take("+")) return ToDouble(Unary());
                return Operand();
            }

            private object Operand()
            {
                SkipBlanks();
                if (m_i >= m_s.Length) throw new FormatException("Formula ends unexpectedly: " + m_s);
                char ch = m_s[m_i];
                if (ch == '(')
                {
                    m_i++;
                    object o = Comparison();
                    if (!Take(")")) throw new FormatException("Missing \")\" in formula " + m_s);
                    return o;
                }
                if (ch == '"')
                {
                    StringBuilder sb = new StringBuilder();
                    m_i++;
                    while (true)
                    {
                        if (m_i >= m_s.Length) throw new FormatException("Missing closing quote in formula " + m_s);
                        if (m_s[m_i] == '"')
                        {
                            // A doubled quote stands for one quote character inside the text.
                            if (m_i + 1 < m_s.Length && m_s[m_i + 1] == '"') { sb.Append('"'); m_i += 2; continue; }
                            m_i++;
                            return sb.ToString();
                        }
                        sb.Append(m_s[m_i++]);
                    }
                }
                if (char.IsDigit(ch) || ch == '.')
                {
                    int iStart = m_i;
                    while (m_i < m_s.Length && (char.IsDigit(m_s[m_i]) || m_s[m_i] == '.')) m_i++;
                    if (m_i < m_s.Length && (m_s[m_i] == 'E' || m_s[m_i] == 'e'))
                    {
                        int iSave = m_i++;
                        if (m_i < m_s.Length && (m_s[m_i] == '+' || m_s[m_i] == '-')) m_i++;
                        if (m_i < m_s.Length && char.IsDigit(m_s[m_i]))
                            while (m_i < m_s.Length && char.IsDigit(m_s[m_i])) m_i++;
                        else
                            m_i = iSave;
                    }
                    return double.Parse(m_s.Substring(iStart, m_i - iStart), NumberStyles.Float, CultureInfo.InvariantCulture);
                }
                if (char.IsLetter(ch))
                {
                    int iStart = m_i;
                    while (m_i < m_s.Length && (char.IsLetterOrDigit(m_s[m_i]) || m_s[m_i] == '_')) m_i++;
                    string sName = m_s.Substring(iStart, m_i - iStart).ToUpperInvariant();
                    if (!Take("("))
                    {
                        if (sName == "TRUE") return true;
                        if (sName == "FALSE") return false;
                        throw new FormatException("Unknown name \"" + sName + "\" in formula " + m_s);
                    }
                    List<object> lstArg = new List<object>();
                    if (!Take(")"))
                    {
                        do { lstArg.Add(Comparison()); } while (Take(","));
                        if (!Take(")")) throw new FormatException("Missing \")\" after the arguments of " + sName);
                    }
                    return CallFunction(sName, lstArg);
                }
                throw new FormatException("Unexpected \"" + m_s.Substring(m_i) + "\" in formula " + m_s);
            }

            private object CallFunction(string sName, List<object> lstArg)
            {
                switch (sName)
                {
                    case "IF":
                        ArgCount(sName, lstArg, 2, 3);
                        return ToBool(lstArg[0]) ? lstArg[1] : (lstArg.Count > 2 ? lstArg[2] : (object)false);
                    case "AND":
                        ArgCount(sName, lstArg, 1, int.MaxValue);
                        return lstArg.TrueForAll(o => ToBool(o));
                    case "OR":
                        ArgCount(sName, lstArg, 1, int.MaxValue);
                        return lstArg.Exists(o => ToBool(o));
                    case "NOT":
                        ArgCount(sName, lstArg, 1, 1);
                        return !ToBool(lstArg[0]);
                    case "ABS": ArgCount(sName, lstArg, 1, 1); return Math.Abs(ToDouble(lstArg[0]));
                    case "SQRT": ArgCount(sName, lstArg, 1, 1); return Math.Sqrt(ToDouble(lstArg[0]));
                    case "EXP": ArgCount(sName, lstArg, 1, 1); return Math.Exp(ToDouble(lstArg[0]));
                    case "LN": ArgCount(sName, lstArg, 1, 1); return Math.Log(ToDouble(lstArg[0]));
                    case "LOG10": ArgCount(sName, lstArg, 1, 1); return Math.Log10(ToDouble(lstArg[0]));
                    case "INT": ArgCount(sName, lstArg, 1, 1); return Math.Floor(ToDouble(lstArg[0]));
                    case "MOD":
                        {
                            ArgCount(sName, lstArg, 2, 2);
                            double n = ToDouble(lstArg[0]), d = ToDouble(lstArg[1]);
                            if (d == 0) throw new DivideByZeroException("MOD by zero in formula " + m_s);
                            return n - d * Math.Floor(n / d);
                        }
                    case "ROUND":
                        ArgCount(sName, lstArg, 1, 2);
                        return Math.Round(ToDouble(lstArg[0]), lstArg.Count > 1 ? (int)ToDouble(lstArg[1]) : 0, MidpointRounding.AwayFromZero);
                    case "MIN":
                    case "MAX":
                        {
                            ArgCount(sName, lstArg, 1, int.MaxValue);
                            double r = ToDouble(lstArg[0]);
                            foreach (object o in lstArg)
                                r = (sName == "MIN") ? Math.Min(r, ToDouble(o)) : Math.Max(r, ToDouble(o));
                            return r;
                        }
                }
                throw new FormatException("Unknown function \"" + sName + "\" in formula " + m_s);
            }

            private static void ArgCount(string sName, List<object> lstArg, int iMin, int iMax)
            {
                if (lstArg.Count < iMin || lstArg.Count > iMax)
                    throw new FormatException("Wrong number of arguments for " + sName);
            }
        }
    }
}
