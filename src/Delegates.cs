/*
 * Declares four delegate types, each returning a string: two take one string, one a server name,
 * one an SqlConnection with outputs.
 */
using System.Data.SqlClient;

namespace WelraRel
{
    public delegate string CCDelegate(SqlConnection cn, string sPw, string sClientFolderName, short iCID, bool bDoFix, out int nFound, out string sRpt);

    public delegate string CreateDComDelegate(string sServerName);

    public delegate string GetTIDFromTagNameDelegate(string sTagName);

    public delegate string GetTagNameFromTIDDelegate(string sTID);
}
