/*
 * Pulls nodes, inner texts and attribute texts out of XML documents and messages. Most methods
 * return an empty string on success and, on failure, the exception or resource message followed by
 * a "Routine=" line naming the method, while the wanted value travels back through an out or ref
 * parameter. The two GetAttributeTextByName overloads instead return the text itself and never
 * report errors. The string overload of GetInnerTextByPath parses the content and hands its root
 * to the element overload, GetXMLNodeByNameAttribute filters with GetAttributeTextByName, and the
 * node overload of that method defers to the collection overload.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using AOLLocalization;
using System.Reflection;

namespace WelraRel
{
    /// <summary>
    /// Every member is static and no field is kept, so the methods can be called in any order and
    /// from separate callers without shared state.
    /// </summary>
    public class XMLUtils
    {     
        // The input --- sXMLContent can be an XML content, including the first line: e.g. <?xml version="1.0" encoding="utf-16"?>
        public static string GetInnerTextByPath(string sXMLContent, string[] arrPath, ref string sInnerText)
        {
            // Parses sXMLContent and runs the path lookup on its root element; on a parse failure,
            // such as malformed or empty content, the catch takes over and sInnerText keeps
            // whatever the caller passed in, since only the inner overload clears it.
            string        sRet = "";

            try
            {
                XmlDocument xXMLDoc = new XmlDocument();
                // With no resolver, external DTDs or entities named in the content are not fetched
                // while parsing.
                xXMLDoc.XmlResolver = null;
                xXMLDoc.InnerXml    = sXMLContent;

                // The inner overload already appends its own Routine line to any error, so the
                // check below adds a second one for this overload, giving a two-line trail.
                sRet       = GetInnerTextByPath(xXMLDoc.DocumentElement, arrPath, ref sInnerText);
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRet != "")
                sRet += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sRet;
        }

        // The input --- xXMLRoot must be an XML root, starting from <AOLMessage>. If xXMLRoot is not an XML root, then set xXMLRoot to xXMLRoot.DocumentElement.  The same is to 
        // GetInnerTextOfAChildNode.
        // e.g. If xXMLRoot is <Boundry><Path1><b1/><b2/></Path1><Path2><b1/></Path2></Boundry>
        //      arrPath[0]="Path1";arrPath[1]="b1" --- it will return the InnerText of <b1/> enclosed in <Path1></Path1>
        public static string GetInnerTextByPath(XmlElement xXMLRoot, string[] arrPath, ref string sInnerText)
        {
            string              sRet       = "";
            XmlNode             xNode;
            XmlNodeList         xNodeList;
            string              sHasPassedPath = "";


            try
            {
                // Cleared first, so on every failure path, including a null or empty arrPath or a
                // null root, the caller gets an empty text alongside the message.
                sInnerText      = "";
                if (arrPath == null)
                {
                    sRet = AOLLocalization.Properties.Resources.ArrPathIsNull;
                    goto Label_Exit;
                }
                else
                {
                    if (arrPath.Length == 0)
                    {
                        sRet = AOLLocalization.Properties.Resources.TheLengthOfArrPathIs0;
                        goto Label_Exit;
                    }
                }

                // The first step is searched among all descendants of the root at any depth, in
                // document order, and the first match is taken; the root element itself is not a
                // candidate. A null xXMLRoot throws here and comes back as an exception message.
                xNodeList       = xXMLRoot.GetElementsByTagName(arrPath[0]);           
                if (xNodeList.Count == 0)
                {
                    sRet = string.Format(AOLLocalization.Properties.Resources.ElementDoesNotExist,arrPath[0]);
                    goto Label_Exit;
                }

                xNode           = xNodeList[0];
                // Later steps go only one level down: each entry is used as an XPath expression
                // relative to the current node, so a plain name selects direct children, and the
                // first match wins even when siblings share the name. Example: on
                // <R><A><B>x</B><B>y</B></A></R> with {"A","B"} the result is "x".
                for (int i = 1; i < arrPath.Length; i++)
                {
                    xNodeList   = xNode.SelectNodes(arrPath[i]);
                    if (xNodeList.Count == 0)
                    {
                        // ArrayUtils.ArrayToString builds the text of the entries already matched,
                        // with "." between them, for the not-found message; an error returned by
                        // it is passed on in place of that message.
                        sRet = ArrayUtils.ArrayToString(arrPath, 0, i, ".", ref sHasPassedPath);
                        if (sRet.Length > 0)
                            goto Label_Exit;
                        sRet = string.Format(AOLLocalization.Properties.Resources.ElementCorrespondingToDoesNotExist,sHasPassedPath);
                        goto Label_Exit;
                    }

                    xNode       = xNodeList[0];
                }

                // The text of the final node is trimmed; for an element with children it is the
                // concatenated text of all its descendants.
                sInnerText      = xNode.InnerText;
                if (sInnerText == null)
                    sInnerText  = "";
                else
                    sInnerText  = sInnerText.Trim();

            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Exit:
            if (sRet != "")
                sRet += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sRet;
        }

        public static string GetInnerTextOfAChildNode(XmlNode xXMLNode, string sChildNodeName, out string sInnerText)
        {
            string               sRet       = "";
            XmlNode              xNode;
            XmlNodeList          xNodeList;
            // The name is trimmed before the try, so a null sChildNodeName throws to the caller
            // rather than coming back as a message.
            string               sChildNodeName1 = sChildNodeName.Trim();

            sInnerText              = "";

            try
            {
                if (sChildNodeName1.Length == 0)
                {
                    sRet = AOLLocalization.Properties.Resources.ChildNodeNameIsBlank;
                    goto Label_Exit;
                }

                // The trimmed name is an XPath expression relative to xXMLNode, so a plain name
                // matches direct children only; unlike GetXMLNodeByName, a missing child is
                // reported as an error.
                xNodeList               = xXMLNode.SelectNodes(sChildNodeName1);
                if (xNodeList.Count == 0)
                {
                    sRet = string.Format(AOLLocalization.Properties.Resources.ElementDoesNotExist,sChildNodeName1);
                    goto Label_Exit;
                }

                xNode = xNodeList[0];
                sInnerText              = xNode.InnerText;
                if (sInnerText == null)
                    sInnerText          = "";
                else
                    sInnerText          = sInnerText.Trim();
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Exit:
            if (sRet != "")
                sRet += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sRet;
        }

        // The input --- xXMLRoot must be an XML root, starting from <AOLMessage>. If xXMLRoot is not an XML root, then set xXMLRoot to xXMLRoot.DocumentElement.
        public static string GetXMLNodeByName(XmlElement xXMLRoot, string sName, out XmlNode xNodeOut)
        {
            string              sRet        = "";
            XmlNodeList         xNodeList;

            // xNodeOut stays null on every path except a found match.
            xNodeOut                        = null;

            try
            {
                if (xXMLRoot == null)
                {
                    sRet = string.Format(AOLLocalization.Properties.Resources.XXMLRootIsNull);
                    goto Label_Exit;
                }

                // A null sName throws inside the try and comes back as the exception message.
                string          sName1      = sName.Trim();
                if (sName1.Length == 0)
                {
                    sRet = AOLLocalization.Properties.Resources.SNameIsBlank;
                    goto Label_Exit;
                }

                // Searches all descendants like the first step of GetInnerTextByPath; no match is
                // not an error here, so it returns an empty message with xNodeOut null, and
                // callers must test the node.
                xNodeList                  = xXMLRoot.GetElementsByTagName(sName1);
                if (xNodeList == null)
                    goto Label_Exit;
                if (xNodeList.Count == 0)
                    goto Label_Exit;
                
                xNodeOut                    = xNodeList[0];
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Exit:
            if (sRet != "")
                sRet += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sRet;
        }

        public static string GetXMLNodeByName(XmlNode xNodeIn, string sName, ref XmlNode xNodeOut)
        {
            string          sRet            = "";
           
            try
            {
                // The ref node is cleared first, so a node passed in never survives a failed
                // search.
                xNodeOut = null;

                // sName is used untrimmed as an XPath expression relative to xNodeIn; a null
                // xNodeIn or an invalid expression throws, and the exception text comes back with
                // xNodeOut null. No match returns an empty message.
                XmlNodeList xNodeList       = xNodeIn.SelectNodes(sName);
                if (xNodeList.Count == 0)
                    goto Label_Exit;

                xNodeOut                    = xNodeList[0];
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Exit:
            if (sRet != "")
                sRet += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sRet;
        }
        
        public static string GetXMLNodeByNameAttribute(XmlNode xNodeIn, string sNodeName, string sAttributeName, string sAttributeValueIn, out XmlNode xNodeOut)
        {
            string          sRet            = "";
            xNodeOut = null;                    

            try
            {
                XmlNodeList xNodeList       = xNodeIn.SelectNodes(sNodeName);
                if (xNodeList.Count == 0)
                    goto Label_Exit;

                XmlNode     xNode;
                // Returns the first node whose attribute, trimmed and with absence read as empty,
                // equals sAttributeValueIn ignoring case under the invariant culture. An empty
                // sAttributeValueIn therefore matches the first node lacking the attribute, and a
                // null one matches none. Example: "pump" matches name=" PUMP ". With no match the
                // return is empty and xNodeOut stays null.
                for (int i = 0; i < xNodeList.Count; i++)
                {
                    xNode   = xNodeList[i];
                    if (GetAttributeTextByName(xNode, sAttributeName).Equals(sAttributeValueIn, StringComparison.InvariantCultureIgnoreCase))
                    {
                        xNodeOut = xNode;
                        goto Label_Exit;
                    }
                }
                
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Exit:
            if (sRet != "")
                sRet += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sRet;
        }

        public static string GetInnerText(XmlNode xNodeIn, out string sRet)
        {
            // The return value is the error text; the node's trimmed inner text goes out through
            // the parameter named sRet, which stays empty for a null node.
            string          sRetError        = string.Empty;
            sRet                    = "";

            try
            {
                if (xNodeIn == null)
                    goto Label_Exit;

                string          sTmp        = xNodeIn.InnerText;
                if (sTmp == null)
                    goto Label_Exit;

                sRet                        = sTmp.Trim();
            }
            catch (Exception ex)
            {
                sRetError = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Exit:
            if (sRetError.Length > 0)
                sRetError += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sRetError;
        }

        public static string GetAttributeTextByName(XmlNode xNodeIn, string sAttrName)
        {
            string          sRet            = string.Empty;
            string          sRetTmp          = "";

            try
            {
                if (xNodeIn == null)
                    goto Label_Exit;

                // Reads the attribute through the collection overload, which already trims and
                // gives empty on any problem; the text is what this method returns, so a null node
                // or an exception also yields an empty string.
                sRetTmp                     = GetAttributeTextByName(xNodeIn.Attributes,sAttrName).Trim();                                        
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Exit:
            if (sRet.Length > 0)
                sRet += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sRetTmp;
        }

        //Use this function instead of xAttrs.GetNamedItem(sAttrName).InnerText, since when the attribute does not exist, the latter fails. However,
        // this function returns ""
        public static string GetAttributeTextByName(XmlAttributeCollection xAttrs, string sAttrName)
        {
            string              sRetTmp     = "";
            string              sAttrText   = "";
            XmlNode             xNode;
            string              sRet        = string.Empty;

            try
            {
                if (xAttrs == null)
                    goto Label_Exit;
                xNode                       = xAttrs.GetNamedItem(sAttrName);
                if (xNode != null)
                {
                    // Whitespace-only values are treated like a missing attribute; a null
                    // collection, as non-element nodes have, also gives an empty string, and any
                    // exception leaves the result empty.
                    if (!string.IsNullOrWhiteSpace(xNode.InnerText))
                        sAttrText           = xNode.InnerText;                                          //If the attribute does not exist, then node can be NULL
                }

                sRetTmp                     = sAttrText.Trim();
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Exit:
            if (sRet.Length > 0)
                sRet += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sRetTmp;
        }


        // This function parses sMessage to check whether it contains <ErrInfo> at the end. This is for ORION.
        public static string DoesMessageContainXML(string sMessage, out bool bIsMessageMainXMLDoc, out List<Tuple<string, string>> lstXMLPathAndContent, out string sErrStr)
        {
            string          sRet              = "";
            // Every output is set before the try, so the list is never null and all outputs read
            // as "no XML" unless the main branch below fills them.
            bIsMessageMainXMLDoc = false;
            lstXMLPathAndContent = new List<Tuple<string, string>>();
            sErrStr = "";

            try
            {
                // The marker must be found past index 0; one at index 0 is treated as absent. A
                // null sMessage throws here and returns as the error message.
                if (sMessage.IndexOf("</XMLContent></ErrInfo>", StringComparison.InvariantCultureIgnoreCase) > 0)                          //This may contain ORION message
                {
                    string          sOrionMessage;
                    // 23 is the length of "</XMLContent></ErrInfo>" (13 + 10), so i is the index
                    // just past the first marker and the prefix sent to the parser ends with
                    // </ErrInfo>.
                    int i           = sMessage.IndexOf("</XMLContent></ErrInfo>", StringComparison.InvariantCultureIgnoreCase) + 23;
                    // The prefix starts at index 0, so the message must begin with the <ErrInfo>
                    // element; leading non-XML text makes LoadXml fail and the message is treated
                    // as plain.
                    sOrionMessage   = sMessage.Substring(0, i);
                    XmlDocument     xDoc = new XmlDocument();
                    xDoc.XmlResolver = null;
                    try
                    {
                        xDoc.LoadXml(sOrionMessage);
                        XmlElement cOrionMsgRoot = xDoc.DocumentElement;                                   //OrionMessageRoot is <ErrInfo>
                        // Only ShowXMLContent="Y" (any case) on <ErrInfo> turns on the outputs;
                        // when the attribute is missing or holds anything else, the parsed content
                        // is dropped.
                        if (cOrionMsgRoot.HasAttribute("ShowXMLContent"))
                        {
                            if (cOrionMsgRoot.GetAttribute("ShowXMLContent").Equals("Y", StringComparison.InvariantCultureIgnoreCase))
                            {
                                bIsMessageMainXMLDoc = true;
                                //This is the main part of the ORION message
                                foreach (XmlNode cNode1 in cOrionMsgRoot.ChildNodes)
                                {
                                    // The inner XML of <ErrStr>, markup included, is followed by
                                    // everything after the marker; a later <ErrStr> overwrites an
                                    // earlier one. Example: <ErrInfo
                                    // ShowXMLContent="Y"><ErrStr>Bad</ErrStr><XMLContent><A>1</A></XMLContent></ErrInfo>
                                    // tail gives sErrStr "Bad tail" and one pair ("A", "1").
                                    if (cNode1.Name.Equals("ErrStr", StringComparison.InvariantCultureIgnoreCase))
                                        sErrStr = cNode1.InnerXml + sMessage.Substring(i);
                                    else if (cNode1.Name.Equals("XMLContent", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        foreach (XmlNode cNode in cNode1.ChildNodes)        // e.g. <OrionXMLContent>...</OrionXMLContent>
                                        {
                                            // Each child of every <XMLContent> element becomes a
                                            // pair of its name and inner XML, in document order;
                                            // text children are added too, under the name #text.
                                            lstXMLPathAndContent.Add(new Tuple<string, string>(cNode.Name, cNode.InnerXml));
                                        }
                                    }
                                }
                            }
                            else
                                bIsMessageMainXMLDoc = false;
                        }
                        else
                            bIsMessageMainXMLDoc = false;
                    }
                    catch (Exception)
                    {
                        // Parse errors are swallowed here, so a message that only looks like XML
                        // still returns no error; the outer catch is left for failures such as a
                        // null message.
                        bIsMessageMainXMLDoc = false;
                    }
                }
                else
                    bIsMessageMainXMLDoc    = false;
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRet != "")
                sRet += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sRet;
        }

    }
}
