using Microsoft.Expression.Shapes;

namespace Galvonia.Controls
{
    /// <summary>
    /// One piece of a radial pie chart: the arc of its share of the circle.
    /// </summary>
    public class SimplePieChartPiece : Arc
    {
        private double _value;

        /// <summary>
        /// The piece's share of the chart, in percent; setting it sizes SegmentAngle to match.
        /// </summary>
        public double Value
        {
            get { return _value; }
            set
            {
                _value = value;
                SegmentAngle = GetPieShare();
            }
        }

        /// <summary>
        /// The angle the piece covers, in degrees.
        /// </summary>
        public double SegmentAngle { get; set; }

        /// <summary>
        /// Returns the angle of the piece's share of the circle, in degrees.
        /// </summary>
        public double GetPieShare()
        {
            return Value * 3.6;
        }

        /// <summary>
        /// Places the piece from the given angle over SegmentAngle; EndAngle is where the next piece starts.
        /// </summary>
        public void UpdatePiecePosition(double i_startAngle)
        {
            StartAngle = i_startAngle;
            EndAngle = i_startAngle + SegmentAngle;
        }
    }
}
