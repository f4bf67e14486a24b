/*
 * Holds one similarity-match result and five float similarity scores. The match's position is
 * given either as a start/end index range or as a tag with a start/end time. Both constructors
 * store the scores exactly as passed. They apply no range check and do not derive the overall
 * score from the other four.
 */
using System;

namespace WelraRel {
    /// <summary>
    /// PSResult
    /// </summary>
    public class PSResult {
        /// <summary>
        /// Tag id; it is set only by the tag-and-time constructor or through the property.
        /// </summary>
        private int m_TID;
        private string m_TagName;
        private DateTime m_StartTime;
        private DateTime m_EndTime;

        private int m_StartIdx;
        private int m_EndIdx;
        private float m_HorizontalScaleSimilarity;
        private float m_VerticalScaleSimilarity;
        private float m_QualitativeSimilarity;
        private float m_QuantitativeSimilarity;
        private float m_OverallSimilarity;

        public int TID {
            get { return m_TID; }
            set { m_TID = value; }
        }
        public string TagName {
            get { return m_TagName; }
            set { m_TagName = value; }
        }
        public DateTime StartTime {
            get { return m_StartTime; }
            set { m_StartTime = value; }
        }
        public DateTime EndTime {
            get { return m_EndTime; }
            set { m_EndTime = value; }
        }

        public int StartIdx {
            get { return m_StartIdx; }
            set { m_StartIdx = value; }
        }
        public int EndIdx {
            get { return m_EndIdx; }
            set { m_EndIdx = value; }
        }
        public float HorizontalScaleSimilarity {
            get { return m_HorizontalScaleSimilarity; }
            set { m_HorizontalScaleSimilarity = value; }
        }
        public float VerticalScaleSimilarity {
            get { return m_VerticalScaleSimilarity; }
            set { m_VerticalScaleSimilarity = value; }
        }
        public float QualitativeSimilarity {
            get { return m_QualitativeSimilarity; }
            set { m_QualitativeSimilarity = value; }
        }
        public float QuantitativeSimilarity {
            get { return m_QuantitativeSimilarity; }
            set { m_QuantitativeSimilarity = value; }
        }
        public float OverallSimilarity {
            get { return m_OverallSimilarity; }
            set { m_OverallSimilarity = value; }
        }

        /// <summary>
        /// Index-range form. TID stays 0 and TagName null, and StartTime and EndTime keep
        /// DateTime's default (DateTime.MinValue) until set through the properties.
        /// </summary>
        public PSResult(int iStartIdx, int iEndIdx,
                float fHorizontalScaleSimilarity,
                float fVerticalScaleSimilarity,
                float fQualitativeSimilarity,
                float fQuantitativeSimilarity,
                float fOverallSimilarity) {
            m_StartIdx = iStartIdx;
            m_EndIdx = iEndIdx;
            m_HorizontalScaleSimilarity = fHorizontalScaleSimilarity;
            m_VerticalScaleSimilarity = fVerticalScaleSimilarity;
            m_QualitativeSimilarity = fQualitativeSimilarity;
            m_QuantitativeSimilarity = fQuantitativeSimilarity;
            m_OverallSimilarity = fOverallSimilarity;
        }

        /// <summary>
        /// Tag-and-time form. StartIdx and EndIdx stay 0, so results built this way carry their
        /// location in the times, not the indices.
        /// </summary>
        public PSResult(int iTID, string sTagName, DateTime dtStart, DateTime dtEnd,
                float fHorizontalScaleSimilarity,
                float fVerticalScaleSimilarity,
                float fQualitativeSimilarity,
                float fQuantitativeSimilarity,
                float fOverallSimilarity) {
            m_TID = iTID;
            m_TagName = sTagName;
            m_StartTime = dtStart;
            m_EndTime = dtEnd;
            m_HorizontalScaleSimilarity = fHorizontalScaleSimilarity;
            m_VerticalScaleSimilarity = fVerticalScaleSimilarity;
            m_QualitativeSimilarity = fQualitativeSimilarity;
            m_QuantitativeSimilarity = fQuantitativeSimilarity;
            m_OverallSimilarity = fOverallSimilarity;
        }
    }
}
