using System;
using System.Data;
using System.IO;
using System.Drawing;
using System.Reflection;

namespace WelraRel
{
    #region Binary Field Utilities
    /// <summary>
    /// Each routine returns an empty string on success, or the exception message, stack trace and
    /// routine name on failure; callers test for an empty result instead of catching.
    /// </summary>
    public class BinaryFieldUtils
    {
        #region String-to-ByteArray
        //
        // In SQL Server's DataBase, a .ADC file stores in binary field. The first 20 bytes are for DevexViewHeader, then, the following are for the pointer to the object (For example, a LookupListItem). In this funciton, we will extract them out and put them into a byte stream. Please note that we have to ensure that the first 20 byte is as shown in the DBase.
        //
        public static string String2ByteArray(object oItem, out byte[] arrByte, out bool bHasRes)
        {
            string sReturn = "";
            bHasRes = false; arrByte = null;

            try
            {
                string sTmp = oItem.ToString();
                // A length of 22 or more leaves at least 2 characters after the 20-character
                // header; a string of exactly 21 is skipped, and bHasRes stays false and arrByte
                // null.
                if (sTmp.Length > 21)   // Only deal with it when it has at least 2 bytes
                {
                    string sDestContent = sTmp.Substring(20);    // Skip the 20-byte header
                    // ASCII turns every character above 127 into '?', so non-ASCII content does
                    // not survive this conversion.
                    arrByte = System.Text.Encoding.ASCII.GetBytes(sDestContent);
                    bHasRes = true;
                }
            }
            catch (Exception ex)
            { sReturn = ex.Message + "\r\n" + ex.StackTrace; }

            if (sReturn.Length > 0)
                sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sReturn;
        }
        #endregion

        #region Field-to-Picture
        public static string FieldToPicture(object oItem, out Image thePic)
        {
            string sReturn = "";
            MemoryStream oMStodisplay = null, oMStodisplayNew = null;
            byte[] oRealItem;
            int nTmp;
            int nEI = 0;
            thePic = null;
            try
            {
                // nEI records the last step reached, so the error text can show where a failure
                // happened.
                nEI = 10;
                // Throws InvalidCastException when oItem is not a byte array, for example a DBNull
                // field; the outer catch turns it into the returned message.
                oRealItem = (byte[])oItem;
                nEI = 20;
                oMStodisplay = new MemoryStream(oRealItem);
                nEI = 30;
                try
                {
                    thePic = Image.FromStream(oMStodisplay);
                    nEI = 40;
                }
                catch (Exception innerEx)
                {
                    nEI = 45;
                    // The test matches the message text, so it only works where GDI+ reports this
                    // error in English.
                    if (innerEx.Message.StartsWith("Parameter is not valid", StringComparison.InvariantCultureIgnoreCase))    // This means that  the image might not be true big image by appending one more byte after the whole true image
                    {
                        nTmp = oRealItem.Length;
                        nEI = 50;
                        // Retries with a copy one byte longer, with a trailing zero, so a decoder
                        // that reads past the stored data still finds a byte there.
                        byte[] arrRealItemNew = new byte[nTmp + 1];
                        nEI = 60;
                        for (long nI = 0; nI < nTmp; nI++)
                            arrRealItemNew[nI] = oRealItem[nI];
                        nEI = 70;
                        arrRealItemNew[nTmp] = 0;
                        nEI = 80;
                        oMStodisplayNew = new MemoryStream(arrRealItemNew);
                        nEI = 90;
                        thePic = Image.FromStream(oMStodisplayNew);
                        nEI = 100;
                    }
                    else
                    {
                        sReturn = innerEx.Message + "\r\n" + innerEx.StackTrace;
                    }
                }
            }
            catch (Exception ex)
            { sReturn = ex.Message + "\r\n" + ex.StackTrace; }

            // Image.FromStream needs its stream open for the life of the image; closing it here
            // can make later drawing or saving of thePic fail.
            if (oMStodisplay != null && (thePic == null || oMStodisplayNew != null))
            {
                oMStodisplay.Close();
                oMStodisplay = null;
            }
            if (oMStodisplayNew != null && thePic == null)
            {
                oMStodisplayNew.Close();
                oMStodisplayNew = null;
            }

            // The step marker helps only with failures; an empty string still means thePic was
            // set.
            if (sReturn != "")
                sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString() + "  EI = " + nEI.ToString();
            return sReturn;
        }
        #endregion

        #region Field-to-File,  File-to-Field, 
        //-----------------------------------------------------------------------
        // The following function is used to dump a Database Field of binary type to a file
        //-----------------------------------------------------------------------
        public static string FieldToFile(object oItem, string sFileName)
        {
            string sReturn = "";
            try
            {
                byte[] oRealItem = (byte[])oItem;
                // Overwrites any existing file at sFileName.
                System.IO.File.WriteAllBytes(sFileName, oRealItem);
            }
            catch (Exception ex)
            { sReturn = ex.Message + "\r\n" + ex.StackTrace; }

            if (sReturn != "")
                sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sReturn;
        }


        //-----------------------------------------------------------------------
        // The following function is used to create a Database Field of binary type from a file
        //-----------------------------------------------------------------------
        public static string FileToField(string sFileName, out object oItem)
        {

            string sReturn = "";
            oItem = null;

            try
            {
                byte[] oPattern = File.ReadAllBytes(sFileName);
                oItem = oPattern;
            }
            catch (Exception ex)
            { sReturn = ex.Message + "\r\n" + ex.StackTrace; }

            if (sReturn != "")
                sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sReturn;
        }


        //-----------------------------------------------------------------------
        // The following function is used to save a picture to a temporary file and return the file name
        //-----------------------------------------------------------------------
        public static string PictureToField(Image thePic, out object oItem)
        {
            string sReturn = "", sFileName = "";
            oItem = null;

            try
            {
                // GetTempPathName returns an error string as well; the image is saved only when
                // that string is empty.
                sReturn = FileFolderUtils.GetTempPathName(out sFileName);
                if (sReturn.Length == 0)
                {
                    // oItem receives the temporary file name, not the image bytes, so a caller
                    // needs FileToField to get the bytes.
                    oItem = sFileName;
                    // Image.Save with no format argument picks the encoder from the image itself,
                    // not from the file extension.
                    thePic.Save(sFileName);
                }
            }
            catch (Exception ex)
            { sReturn = ex.Message + "\r\n" + ex.StackTrace; }

            if (sReturn.Length > 0)
                sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sReturn;
        }


        //------------------------------------------------------   
        // Convert a byte array to an image.
        //------------------------------------------------------           
        public static Image bytetoImage(byte[] arrbyte)
        {
            string sReturn = "";
            Image oPic = null;
            try
            {
                // A null array gives a null image with no error; a decoding failure also gives
                // null, because the error text is built but never returned.
                if (arrbyte == null)
                    return oPic;
                // The stream is not closed because the image needs it for its whole lifetime.
                oPic = Image.FromStream(new MemoryStream(arrbyte));
            }
            catch (Exception ex)
            { sReturn = ex.Message + "\r\n" + ex.StackTrace; }

            if (sReturn.Length > 0)
                sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return oPic;
        }


        //-----------------------------------------------     
        // Parameter -> FileStream object for the image file      
        // Convert it into byte array.     
        // ---------------------------------------------      
        public static byte[] FileStreamtoByte(System.IO.FileStream stream)
        {
            // stream.Length is a long, so a file over int.MaxValue bytes fails when the array is
            // allocated.
            byte[] bret = new byte[stream.Length];

            stream.Position = 0;
            // A single Read call may return fewer bytes than asked for; the rest of the array then
            // stays zero.
            stream.Read(bret, 0, System.Convert.ToInt32(bret.Length));
            return bret;

        }


        //-------------------------------------------      
        // Parameter -> Bitmap object that contains the image     
        // return -> byte[] of the image in its raw format.     
        // -------------------------------------------     
        public static byte[] BitmaptoByte(System.Drawing.Bitmap bitmap)
        {
            MemoryStream stream = new MemoryStream();
            // RawFormat keeps the format the bitmap was loaded in; a bitmap created in memory has
            // no encoder for it, so it is saved as PNG instead.
            bitmap.Save(stream, bitmap.RawFormat.Guid == System.Drawing.Imaging.ImageFormat.MemoryBmp.Guid ? System.Drawing.Imaging.ImageFormat.Png : bitmap.RawFormat);
            return stream.ToArray();

        }
        #endregion


        #region Others
        //-------------------------------------------      
        // Parameter -> MemoryStream object     
        // return -> byte[] with the content of the stream.     
        // -------------------------------------------     
        public static byte[] MemorystreamtoByte(MemoryStream ms)
        {
            // ToArray copies only the written bytes, whatever the current Position is.
            return ms.ToArray();

        }

        #endregion
    }
    #endregion
}
