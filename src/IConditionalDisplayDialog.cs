/*
 * Single query returning a non-generic sequence of options for a column index and a list of
 * values.
 */
using System.Collections;
using System.Collections.Generic;

namespace WelraRel
{
	public interface IConditionalDisplayDialog
	{
		IEnumerable GetOptionList(int iCol, List<string> lstValue);
	}
}
