/*
 * Three fixed codes; Wrong is 0, so it is the default value.
 */
using System.Windows.Forms;

namespace WelraRel
{
    public enum HistDataExcelTypeEnum { Wrong = 0, Normal = 1, Transpose = 2 };
}
