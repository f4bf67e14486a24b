using System;

namespace WelraRel
{
    /// <summary>
    /// This class represents the display formats for a single attribute.
    /// </summary>
    public class TagDisplay : IDisposable
    {
        // Table name.
        private static string m_TableNameU = "TAGDISPLAY";

        /// <summary>
        /// Field names match the TAGDISPLAY columns read by TagDisplayGroup.SetTagDisplay, except
        /// Format_Renamed, which holds the Format column.
        /// </summary>
        public int TID;
        public int FID;
        public string Format_Renamed;
        public bool Locked;
        public bool Freeze;
        public int txtLeft;
        public int txtTop;
        public int txtWidth;
        public int txtHeight;
        public int lbLeft;
        public int lbTop;
        public int lbWidth;
        public int lbHeight;
        public int unLeft;
        public int unTop;
        public int unWidth;
        public int unHeight;
        public int txtBColor;
        public int txtFColor;
        public string txtFontName;
        /// <summary>
        /// txtFontSize and unFontSize are short, but lbFontSize is int, and the loader parses each
        /// one with the matching type.
        /// </summary>
        public short txtFontSize;
        public bool txtFontItalic;
        public bool txtFontBold;
        public int lbFColor;
        public string lbFontName;
        public int lbFontSize;
        public bool lbFontItalic;
        public bool lbFontBold;
        public int unFColor;
        public string unFontName;
        public short unFontSize;
        public bool unFontItalic;
        public bool unFontBold;
        public bool lbInvisible;
        public bool unInvisible;
        public int txtZ_Order;
        public int lbZ_Order;
        public int unZ_Order;
        public short TabOrder;
        /// <summary>
        /// Holds the same value as this entry's dictionary key in TagDisplayGroup, kept as a number
        /// so the IDs sort numerically.
        /// </summary>
        public int ID;

        // Internal flag to indicate if Dispose() has executed.
        private bool m_Disposed;

        /// <summary>
        /// This is public implementation of Dispose pattern callable by consumers.
        /// </summary>
        public void Dispose()
        {
            string xsMessage = "";

            try
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                xsMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (xsMessage.Length > 0)
            {
                xsMessage = xsMessage + "\r\nRoutine=" +
                     System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
        }

        /// <summary>
        /// Dispose(bool disposing) executes in two distinct scenarios.
        /// </summary>
        /// <param name="bIsdisposing">If disposing equals true, the method has been called directly or indirectly by 
        /// a user's code. Managed and unmanaged resources can be disposed.
        /// If disposing equals false, the method has been called by the runtime from inside the finalizer and you 
        /// should not reference other objects. Only unmanaged resources can be disposed.</param>
        protected virtual void Dispose(bool bIsdisposing)
        {
            //If you need thread safety, use a lock around this check and the assignment of Disposed=true.
            if (m_Disposed)
            {
                return;
            }

            // No resources are held; the flag only makes a second Dispose return early.
            m_Disposed = true;
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~TagDisplay()
        {
            Dispose(false);
        }

    }
}
