/*
 * Holds two float values, a pattern value and a match value, set together by the constructor and
 * readable or replaceable through plain properties.
 */
namespace WelraRel
{
    public class FloatValuePair
    {
        private float m_ValuePattern;
        private float m_ValueMatch;
        public float ValuePattern
        {
            get { return m_ValuePattern; }
            set { m_ValuePattern = value; }
        }
        public float ValueMatch
        {
            get { return m_ValueMatch; }
            set { m_ValueMatch = value; }
        }

        public FloatValuePair(float fValuePattern,
							  float fValueMatch)
        {
            m_ValuePattern = fValuePattern;
            m_ValueMatch = fValueMatch;
        }
    }
}
