/*
 * Holds one tag's settings and latest reading behind the ITagInfo interface. Every property is a
 * plain get/set over a private field, with no validation. The constructor and ReInit both set the
 * reading to -9999 with quality 1 and SsdQual "1". ReInit lets one instance be reused for another
 * tag id while keeping its other settings. Because the class derives from MarshalByRefObject, a
 * caller in another application domain works through a proxy to this one instance rather than a
 * copy, so its writes land here.
 */
namespace WelraRel
{
    using System;
    public class TagInfo : MarshalByRefObject, ITagInfo
    {
        /// <summary>
        /// Average and AvgQual are never set by the constructor or ReInit, so both start at 0,
        /// unlike the current-value quality, which starts at 1.
        /// </summary>
        private float m_Average;
        private int m_AveragePeriod;
        private short m_AvgQual;
        /// <summary>
        /// String fields other than m_DataSource and m_SsdQual start as null and stay null until a
        /// caller assigns them.
        /// </summary>
        private string m_CharVal;
        private string m_CIMIODevice;
        private string m_CIMIOFormat;
        private string m_CIMIOSource;
        private string m_CIMIOUnit;
        private string m_DataSource;
        private string m_Description;
        private float m_FValue;
        /// <summary>
        /// The clamp flags are shorts rather than bools and are stored exactly as given; nothing
        /// here reads them.
        /// </summary>
        private short m_LLimitClampFlag;
        private double m_LowLimit;
        private short m_Qual;
        private bool m_RequireCfgInfo;
        private float m_SSDev;
        private short m_SSDevStatFlag;
        private float m_SsdIndicator;
        private string m_SsdQual;
        private int m_SSTimeSpan;
        private short m_SSType;
        private string m_TID;
        private short m_TagType;
        private short m_ULimitClampFlag;
        private double m_UpperLimit;
        private bool m_UseDSForOnline;
        private short m_ValueDataType;

        /// <summary>
        /// Only the reading, its qualities, the config flag, the data source and the online flag
        /// get explicit starting values; limits, clamp flags, tag type and the spread fields keep
        /// their zero defaults.
        /// </summary>
        public TagInfo()
        {
            this.m_FValue = -9999f;
            this.m_Qual = 1;
            // SsdQual is a string, so the starting quality is stored as the text form of 1,
            // alongside the numeric 1 in m_Qual.
            this.m_SsdQual = 1.ToString();
            this.m_RequireCfgInfo = false;
            // DataSource starts as an empty string rather than null, so callers reading it before
            // any set get "".
            this.m_DataSource = "";
            this.m_UseDSForOnline = false;
        }

        /// <summary>
        /// Resets only the id, the value and the two qualities. DataSource, UseDSForOnline,
        /// RequireCfgInfo, the limits, the averages and the CIMIO strings keep whatever the
        /// previous tag left in them. Example: after ReInit("B") on an instance that held tag "A"
        /// with LowLimit 5, TID is "B", FValue is -9999 and LowLimit is still 5.
        /// </summary>
        public void ReInit(string sTid)
        {
            this.m_TID = sTid;
            this.m_FValue = -9999f;
            this.m_Qual = 1;
            this.m_SsdQual = 1.ToString();
        }

        public string CIMIODevice
        {
            get
            {
                return this.m_CIMIODevice;
            }
            set
            {
                this.m_CIMIODevice = value;
            }
        }

        public string CIMIOFormat
        {
            get
            {
                return this.m_CIMIOFormat;
            }
            set
            {
                this.m_CIMIOFormat = value;
            }
        }

        public string CIMIOSource
        {
            get
            {
                return this.m_CIMIOSource;
            }
            set
            {
                this.m_CIMIOSource = value;
            }
        }

        public string CIMIOUnit
        {
            get
            {
                return this.m_CIMIOUnit;
            }
            set
            {
                this.m_CIMIOUnit = value;
            }
        }

        public string DataSource
        {
            get
            {
                return this.m_DataSource;
            }
            set
            {
                this.m_DataSource = value;
            }
        }

        public bool UseDSForOnline
        {
            get
            {
                return this.m_UseDSForOnline;
            }
            set
            {
                this.m_UseDSForOnline = value;
            }
        }

        public short LLimitClampFlag
        {
            get
            {
                return this.m_LLimitClampFlag;
            }
            set
            {
                this.m_LLimitClampFlag = value;
            }
        }

        /// <summary>
        /// LowLimit and UpperLimit are set independently, so nothing here keeps LowLimit at or
        /// below UpperLimit.
        /// </summary>
        public double LowLimit
        {
            get
            {
                return this.m_LowLimit;
            }
            set
            {
                this.m_LowLimit = value;
            }
        }

        public short Qual
        {
            get
            {
                return this.m_Qual;
            }
            set
            {
                this.m_Qual = value;
            }
        }

        public bool RequireCfgInfo
        {
            get
            {
                return this.m_RequireCfgInfo;
            }
            set
            {
                this.m_RequireCfgInfo = value;
            }
        }

        /// <summary>
        /// Kept as free text; the setter accepts any string, including null.
        /// </summary>
        public string SsdQual
        {
            get
            {
                return this.m_SsdQual;
            }
            set
            {
                this.m_SsdQual = value;
            }
        }

        /// <summary>
        /// The tag type is stored as a short and cast to and from TagTypeConst. An enum cast does
        /// not check membership, so a stored number with no named member still comes back as a
        /// TagTypeConst value.
        /// </summary>
        public TagTypeConst TagType
        {
            get
            {
                return (TagTypeConst)this.m_TagType;
            }
            set
            {
                this.m_TagType = (short)value;
            }
        }

        public string TID
        {
            get
            {
                return this.m_TID;
            }
            set
            {
                this.m_TID = value;
            }
        }

        public short ULimitClampFlag
        {
            get
            {
                return this.m_ULimitClampFlag;
            }
            set
            {
                this.m_ULimitClampFlag = value;
            }
        }

        public double UpperLimit
        {
            get
            {
                return this.m_UpperLimit;
            }
            set
            {
                this.m_UpperLimit = value;
            }
        }

        /// <summary>
        /// FValue holds -9999 until a caller sets it after construction or after ReInit.
        /// </summary>
        public float FValue
        {
            get
            {
                return this.m_FValue;
            }
            set
            {
                this.m_FValue = value;
            }
        }

        public float Average
        {
            get
            {
                return this.m_Average;
            }
            set
            {
                this.m_Average = value;
            }
        }

        public int AveragePeriod
        {
            get
            {
                return this.m_AveragePeriod;
            }
            set
            {
                this.m_AveragePeriod = value;
            }
        }

        public short AvgQual
        {
            get
            {
                return this.m_AvgQual;
            }
            set
            {
                this.m_AvgQual = value;
            }
        }

        public string CharVal
        {
            get
            {
                return this.m_CharVal;
            }
            set
            {
                this.m_CharVal = value;
            }
        }

        public string Description
        {
            get
            {
                return this.m_Description;
            }
            set
            {
                this.m_Description = value;
            }
        }

        public short SSType
        {
            get
            {
                return this.m_SSType;
            }
            set
            {
                this.m_SSType = value;
            }
        }

        /// <summary>
        /// SSDev, SsdIndicator and SSTimeSpan are only stored and returned here; no member of this
        /// class uses them in any calculation.
        /// </summary>
        public float SSDev
        {
            get
            {
                return this.m_SSDev;
            }
            set
            {
                this.m_SSDev = value;
            }
        }

        public short SSDevStatFlag
        {
            get
            {
                return this.m_SSDevStatFlag;
            }
            set
            {
                this.m_SSDevStatFlag = value;
            }
        }

        public float SsdIndicator
        {
            get
            {
                return this.m_SsdIndicator;
            }
            set
            {
                this.m_SsdIndicator = value;
            }
        }

        public int SSTimeSpan
        {
            get
            {
                return this.m_SSTimeSpan;
            }
            set
            {
                this.m_SSTimeSpan = value;
            }
        }

        /// <summary>
        /// ValueDataType is a raw short with no link to TagType; the two are set separately.
        /// </summary>
        public short ValueDataType
        {
            get
            {
                return this.m_ValueDataType;
            }
            set
            {
                this.m_ValueDataType = value;
            }
        }
    }
}
