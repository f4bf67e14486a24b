/*
 * Defines what a bindable control must expose: a table name, a field name and two ID-field names,
 * plus BindCtrl overloads that take an IPChangeGroup with either a DataRow or an arbitrary object.
 */
using System.Data;
using System.Drawing.Printing;
using System.Security.Cryptography.X509Certificates;
using AOLLocalization;
using System.Windows.Forms;
using Microsoft.Win32;
using WinApp = System.Windows.Forms;

namespace WelraRel
{
	public interface IAOLControl
	{
		string TableName { get; set; }
		string FieldName { get; set; }
		string ID1FieldName { get; set; }
		string ID2FieldName { get; set; }
		void BindCtrl(IPChangeGroup xPChangeGroup, DataRow dr);
		void BindCtrl(IPChangeGroup xPChangeGroup, object xObj);
	}
}
