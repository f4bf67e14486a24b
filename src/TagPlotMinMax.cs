/*
 * Plain holder pairing a tag and data source with a plot range and scale.
 */
using System.Collections.Generic;

namespace WelraRel
{
    public class TagPlotMinMax
    {
        public KeyValuePair<double, double> PlotMinMax { get; set; }

        public string TagName { get; set; }

        public string DataSourceName { get; set; }

        public string Scale { get; set; }
    }
}
