using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Common;

namespace WelraRel
{
    public partial class ConfigUtils
    {
        #region ".Methods"

        #region "Public"

        #region "Control Processing"

        /// <summary>
        /// Records every unit and flow under block into the shared table, unit rows first and then
        /// flow rows, and descends into nested unit groups. m_BlockStreamCount is pre-incremented,
        /// so row 0 is never written by this method.
        /// </summary>
        public static void AddHierarchy(dynamic block, string NodeName, string sParentPath)
        {
            string sErr = "";

            try
            {
                // Blocks and Streams are indexed from 1 to Count inclusive, so an empty collection
                // adds no rows.
                var oBlocks = block.Blocks;
                for (int iBlockCount = 1; iBlockCount <= oBlocks.Count; iBlockCount++)
                {
                    //Store Details in arrBlockStreamName                   
                    m_BlockStreamCount++;
                    m_arrBlockStreamName[m_BlockStreamCount, 0] = (string)oBlocks[iBlockCount].Name;                           //Config name
                    m_arrBlockStreamName[m_BlockStreamCount, 1] = (string)oBlocks[iBlockCount].getpath;                        //Path for RunTimeNameSpace access       
                    // Column 2 holds the tree path of the collection, and column 3 adds the unit
                    // name to it. For example, NodeName "Root" and unit "U1" give "Root.Blocks"
                    // and "Root.Blocks.U1".
                    m_arrBlockStreamName[m_BlockStreamCount, 2] = NodeName + ".Blocks";

                    m_arrBlockStreamName[m_BlockStreamCount, 3] = m_arrBlockStreamName[m_BlockStreamCount, 2] + "." + (string)oBlocks[iBlockCount].Name;   //Hierarchy Path           
                    m_arrBlockStreamName[m_BlockStreamCount, 4] = "";

                    // A failed lookup stops this loop, and the row already counted keeps only
                    // columns 0 to 4 filled.
                    sErr = StringUtils.GetNodeText(m_arrBlockStreamName[m_BlockStreamCount, 0], m_arrBlockStreamName[m_BlockStreamCount, 1], out string NameofNode);
                    if (string.IsNullOrEmpty(sErr) == true)
                    {
                        m_arrBlockStreamName[m_BlockStreamCount, 5] = sParentPath + ".Blocks." + NameofNode;    //This sPublicParentPath to get block type (Hierarchy or Color) 
                        m_arrBlockStreamName[m_BlockStreamCount, 6] = NameofNode;   //Keep just the name of node for Config file export

                        // Only unit types starting with AM_HTYPE, matched case-insensitively, get
                        // the "Hierarchy" suffix and the "H" marker, and only they are walked
                        // further. Other units keep the empty column 4 set above, as in
                        // LoadModelNames, so no marker stays from an earlier run's table.
                        if (oBlocks[iBlockCount].TypeName.StartsWith("AM_HTYPE", StringComparison.InvariantCultureIgnoreCase) == true)
                        {
                            m_arrBlockStreamName[m_BlockStreamCount, 3] = m_arrBlockStreamName[m_BlockStreamCount, 3] + "Hierarchy";  //This for Export to Excel and then load the Hierarchy Path in Collect
                            m_arrBlockStreamName[m_BlockStreamCount, 4] = "H";  //This for Hierarchy and "C" for ColorPath in LogicBuilder

                            // The recursion appends its rows right after this one, before the next
                            // sibling, so the table keeps depth-first order.
                            AddHierarchy(oBlocks[iBlockCount], m_arrBlockStreamName[m_BlockStreamCount, 2] + "." + oBlocks[iBlockCount].Name, m_arrBlockStreamName[m_BlockStreamCount, 5]);
                        }
                    }
                    else
                    {
                        break;
                    }
                }

                // Flows are skipped once any unit lookup has failed, so the error is raised
                // without more rows being added.
                if (string.IsNullOrEmpty(sErr) == true)
                {
                    var oStreams = block.Streams;
                    for (int iStreamCount = 1; iStreamCount <= oStreams.Count; iStreamCount++)
                    {
                        //Store Details in arrBlockStreamName                   
                        m_BlockStreamCount++;
                        m_arrBlockStreamName[m_BlockStreamCount, 0] = (string)oStreams[iStreamCount].Name;                      //Config name
                        m_arrBlockStreamName[m_BlockStreamCount, 1] = (string)oStreams[iStreamCount].getpath;                   //Path for RunTimeNameSpace access       
                        m_arrBlockStreamName[m_BlockStreamCount, 2] = NodeName + ".Streams";

                        m_arrBlockStreamName[m_BlockStreamCount, 3] = m_arrBlockStreamName[m_BlockStreamCount, 2] + "." + (string)oStreams[iStreamCount].Name;             //Hierarchy Path

                        sErr = StringUtils.GetNodeText(m_arrBlockStreamName[m_BlockStreamCount, 0], m_arrBlockStreamName[m_BlockStreamCount, 1], out string NameofNode);
                        if (string.IsNullOrEmpty(sErr) == true)
                        {
                            m_arrBlockStreamName[m_BlockStreamCount, 5] = sParentPath + ".Streams." + NameofNode;    //This sPublicParentPath to get block type (Hierarchy or Color)                      
                            m_arrBlockStreamName[m_BlockStreamCount, 6] = NameofNode;   //Keep just the name of node for Config file export                                                
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }

            catch (Exception exH)
            {
                // Exceptions from a nested call arrive here too, so the message can carry the
                // routine line from each level it passes through.
                sErr = exH.Message + "\r\n" + exH.StackTrace;
            }

            if (sErr.Length > 0)
            {
                // A non-empty error, whether returned by the lookup or caught, is always rethrown
                // with the routine name added.
                sErr = sErr + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErr);
            }
        }

        #endregion
        #endregion
        #endregion
    }
}
