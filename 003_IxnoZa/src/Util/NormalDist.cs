using MathNet.Numerics.Distributions;

namespace IxnoZa.Util
{
    /// <summary>
    /// Normal distribution of a given mean and standard deviation, as EFBlackScholes uses it:
    /// CDF gives N(x), PDF the density n(x).
    /// </summary>
    public class NormalDist
    {
        private readonly Normal normal;

        public NormalDist(double mean, double standardDeviation)
        {
            this.normal = new Normal(mean, standardDeviation);
        }

        public double CDF(double x)
        {
            return this.normal.CumulativeDistribution(x);
        }

        public double PDF(double x)
        {
            return this.normal.Density(x);
        }
    }
}
