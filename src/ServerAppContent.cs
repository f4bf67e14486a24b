namespace WelraRel
{
    /// <summary>
    /// ServerAppContent Summary description.
    /// </summary> 
    public class ServerAppContent : AppContentBase
    {

        /// <summary>
        /// Adds nothing to AppContentBase; all server state and behaviour come from the base class.
        /// </summary>
        public ServerAppContent()
        {
        }

    } // END ServerAppContent Class

} // END WelraRel NameSpace
