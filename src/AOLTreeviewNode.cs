/*
 * Plain record for one tree-view node: public fields filled once by the constructor, linked to its
 * parent only by the ParentName string, not by reference.
 */
namespace WelraRel
{
	public class AOLTreeviewNode
	{
		public int  ID;
		public string Name;
		public string ParentName;
		public string UCtrlName1;
		public string UCtrlName2;
		public int TheIndex;
		public bool IsDynamic;

		public AOLTreeviewNode(int iID, string sName, string sParentName, string sUCtrlName1, string sUCtrlName2, int iIndex, bool bIsDynamic)
		{
			ID = iID;
			Name = sName;
			ParentName = sParentName;
			UCtrlName1 = sUCtrlName1;
			UCtrlName2 = sUCtrlName2;
			TheIndex = iIndex;
			IsDynamic = bIsDynamic;
		}
	}
}
