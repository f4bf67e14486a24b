/*
 * Holds a display name alongside a full name, both freely settable.
 */
namespace WelraRel
{
    public class StringStringPair
    {
        public string DisplayName { get; set; }
        public string FullName { get; set; }
    }
}
