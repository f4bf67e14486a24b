/*
 * Fills the shared block and stream name table from the simulation flowsheet, appending one row
 * per block and then one per stream. Each row holds the name, the path, a parent node, a tree key,
 * a hierarchy flag and node text from StringUtils.GetNodeText, and AddHierarchy expands hierarchy
 * blocks further. The first non-empty message from GetNodeText, or any exception, stops the fill
 * and is returned with the routine name appended. An empty string means success.
 */
using System;
using System.Reflection;
using AspenCustomModelerLibrary;
using WelraRel;

namespace WelraRel
{
  public partial class ConfigUtils
  {
    /// <summary>
    /// Existing rows are kept because m_BlockStreamCount is incremented before each write, so the
    /// array must have room for the current count plus every block and stream.
    /// </summary>
    public static string LoadModelNames()
    {
      string empty = "";
      try
      {
        string nodeText;
        dynamic blocks = ((IAspenModelerDocument) m_AMApp.Simulation).Flowsheet.Blocks;
        // Flowsheet collections are indexed from 1 here.
        for (int index = 1; index <= blocks.Count; ++index)
        {
          ++m_BlockStreamCount;
          m_arrBlockStreamName[m_BlockStreamCount, 0] = (string) blocks[index].Name;
          m_arrBlockStreamName[m_BlockStreamCount, 1] = (string) blocks[index].getpath;
          m_arrBlockStreamName[m_BlockStreamCount, 2] = "Root.Blocks";
          m_arrBlockStreamName[m_BlockStreamCount, 3] = (string) ("Root.Blocks." + blocks.Item(index).Name);
          m_arrBlockStreamName[m_BlockStreamCount, 4] = "";
          empty = StringUtils.GetNodeText(m_arrBlockStreamName[m_BlockStreamCount, 0], m_arrBlockStreamName[m_BlockStreamCount, 1], out nodeText);
          // The count has already been advanced at this point, so the partly filled row stays
          // counted.
          if (empty != "")
            break;
          m_arrBlockStreamName[m_BlockStreamCount, 5] = "Root.Blocks." + nodeText;
          m_arrBlockStreamName[m_BlockStreamCount, 6] = nodeText;
          // For a type name starting with AM_HTYPE in any case, the key Root.Blocks.B1 becomes
          // Root.Blocks.B1Hierarchy and column 4 becomes "H".
          if (blocks[index].TypeName.StartsWith("AM_HTYPE", StringComparison.InvariantCultureIgnoreCase) == true)
          {
            m_arrBlockStreamName[m_BlockStreamCount, 3] = m_arrBlockStreamName[m_BlockStreamCount, 3] + "Hierarchy";
            m_arrBlockStreamName[m_BlockStreamCount, 4] = "H";
            AddHierarchy(blocks[index], "Root.Blocks." + blocks[index].Name, m_arrBlockStreamName[m_BlockStreamCount, 5]);
          }
        }
        // Streams are read only if every block succeeded.
        if (empty == "")
        {
          dynamic streams = ((IAspenModelerDocument) m_AMApp.Simulation).Flowsheet.Streams;
          for (int index = 1; index <= streams.Count; ++index)
          {
            ++m_BlockStreamCount;
            m_arrBlockStreamName[m_BlockStreamCount, 0] = (string) streams[index].Name;
            m_arrBlockStreamName[m_BlockStreamCount, 1] = (string) streams[index].getpath;
            // Stream rows leave column 4 unwritten.
            m_arrBlockStreamName[m_BlockStreamCount, 2] = "Root.Streams";
            m_arrBlockStreamName[m_BlockStreamCount, 3] = (string) ("Root.Streams." + streams[index].Name);
            empty = StringUtils.GetNodeText(m_arrBlockStreamName[m_BlockStreamCount, 0], m_arrBlockStreamName[m_BlockStreamCount, 1], out nodeText);
            if (empty != "")
              break;
            m_arrBlockStreamName[m_BlockStreamCount, 5] = "Root.Streams." + nodeText;
            m_arrBlockStreamName[m_BlockStreamCount, 6] = nodeText;
          }
        }
      }
      catch (Exception ex)
      {
        empty = ex.Message + "\r\n" + ex.StackTrace;
      }
      // For example, "msg" becomes "msg", then a line break, then "Routine=ConfigUtils." followed
      // by the method signature.
      if (empty.Length > 0)
        empty = empty + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
      return empty;
    }
  }
}
