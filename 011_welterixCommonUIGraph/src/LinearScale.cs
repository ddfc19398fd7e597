/*
 * Maps a source interval [SrcMin, SrcMax] linearly onto a destination interval that starts at
 * DstMin and has width DstSpan. SrcToDst and DstToSrc are inverses of each other while both spans
 * are nonzero. DstMax is derived and cannot be assigned.
 */
using System;
namespace welterix.Common.UI.Graph
{
    public class LinearScale : IScale
    {
        double _dstMin;
        double _dstSpan;
        double _srcMin;
        double _srcMax;
        double _srcSpan;

        public LinearScale()
        {
        }

        public double SrcMin
        {
            get { return _srcMin; }
            set
            {
                _srcMin = value;
                UpdateSpanY();
            }
        }

        public double SrcMax
        {
            get { return _srcMax; }
            set
            {
                _srcMax = value;
                UpdateSpanY();
            }
        }

        public double DstMin
        {
            get { return _dstMin; }
            set { _dstMin = value; }
        }

        public double DstSpan
        {
            get { return _dstSpan; }
            set { _dstSpan = value; }
        }

        public double DstMax
        {
            get { return _dstMin + _dstSpan; }
            // Setting DstMax always throws; set DstMin and DstSpan instead.
            set { throw new InvalidOperationException("Can't call LinearScale.CanvasMax.set. Assign to IScale.DstSpan instead."); }
        }

        public double SrcToDst(double value)
        {
            // Example: source 0..100 onto DstMin 10 and DstSpan 200 maps value 25 to 25/100*200+10
            // = 60. If SrcMin equals SrcMax, this divides by zero and yields infinity or NaN.
            return (value - _srcMin) / (_srcMax - _srcMin) * _dstSpan + _dstMin;
        }

        public double DstToSrc(double value)
        {
            return (value - _dstMin) * (_srcMax - _srcMin) / _dstSpan + _srcMin;
        }

        public override string ToString()
        {
            System.Text.StringBuilder b = new System.Text.StringBuilder();
            b.AppendFormat("SrcMin={0} SrcMax={1} DstMin={2} DstMax={3} DstSpan={4}",
                SrcMin, SrcMax, DstMin, DstMax, DstSpan);
            return b.ToString();
        }

        private void UpdateSpanY()
        {
            _srcSpan = _srcMax - _srcMin;
        }
    }

}
