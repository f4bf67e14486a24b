/*
 * Holds a data type and a tag name together, read and written through two plain properties with no
 * checks.
 */
namespace WelraRel
{
    public class AOLMappingTagsInfo
    {
        private AOLDataTypeEnum realDataType;
        private string realTagName;

        public AOLDataTypeEnum RealDataType
        {
            set { realDataType = value; }
            get { return realDataType; }
        }

        public string RealTagName
        {
            set { realTagName = value; }
            get { return realTagName; }
        }
    }
}
