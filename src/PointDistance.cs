namespace WelraRel
{    
    /// <summary>
    /// Point Distance
    /// </summary>
    public class PointDistance
    {
        /// <summary>
        /// Id 
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// PrimaryPoint
        /// </summary>
        public string PrimaryPoint { get; set; }
        /// <summary>
        /// SecondaryPoint
        /// </summary>
        public string SecondaryPoint { get; set; }
        /// <summary>
        /// Distance
        /// </summary>
        public double Distance { get; set; }

        /// <summary>
        /// PointType
        /// </summary>
        public int PointType { get; set; }
        
        /// <summary>
        /// Cluster
        /// </summary>
        public int Cluster { get; set; }
        
        /// <summary>
        /// PointDistance Class
        /// </summary>
        public PointDistance()
        {
        }
    }
}
