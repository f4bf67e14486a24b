namespace WelraRel
{
    /// <summary>
    /// A structure used to record the info of a block in the grid
    /// </summary>
    public class UnitsInfo
    {
        /// <summary>
        /// row number
        /// </summary>
        public int UnitRow;

        /// <summary>
        /// column number
        /// </summary>
        public int UnitCol;

        /// <summary>
        /// name
        /// </summary>
        public string Name;

        /// <summary>
        /// Name with the embedded double prime (i.e. " ) symbol
        /// This will be used for messages and chat
        /// </summary>
        public string NameWithDoublePrime;

        /// <summary>
        /// The name string without the embedded double prime symbol such that
        /// this string can be used as the output folder name, database file name
        /// or tag name
        /// </summary>
        public string NameWithoutPrime;
    }
}
