/*
 * Holds three pairs of integer row and column positions, for the cell itself, a tag and a dataset,
 * with no logic of its own; callers own any range or ordering rule.
 */
namespace WelraRel
{
    public class ExcelRange
    {
        int row;
        int col;
        int tagRow;
        int tagCol;
        int datasetRow;
        int datasetCol;

        /// <summary>
        /// Only Row and Col are zeroed here; the other four fields are zero by C# field defaults,
        /// so every new instance starts at all zeros.
        /// </summary>
        public ExcelRange()
        {
            row = 0;
            col = 0;
        }

        public int Row
        {
            get
            {
                return row;
            }
            // No bounds check, so negative values are stored as given.
            set
            {
                row = value;
            }
        }

        public int Col
        {
            get
            {
                return col;
            }
            set
            {
                col = value;
            }
        }

        public int TagRow
        {
            get
            {
                return tagRow;
            }
            set
            {
                tagRow = value;
            }
        }

        public int TagCol
        {
            get
            {
                return tagCol;
            }
            set
            {
                tagCol = value;
            }
        }

        public int DatasetRow
        {
            get
            {
                return datasetRow;
            }
            set
            {
                datasetRow = value;
            }
        }

        public int DatasetCol
        {
            get
            {
                return datasetCol;
            }
            set
            {
                datasetCol = value;
            }
        }

    }
}
