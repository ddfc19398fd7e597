/*
 * Pairs a quantity with a coefficient; equality compares just those two fields and ignores price.
 */
namespace IxnoZa.Structures
{
    public struct ExecCoef
    {
        public int Quant;
        public float price;
        public float Coef;

        /// <summary>
        /// Builds an instance from quantity and coefficient, leaving price at its default of zero.
        /// </summary>
        public static ExecCoef Make(int quant, float coef)
        {
            var exec = new ExecCoef();
            exec.Quant = quant;
            exec.Coef = coef;
            return exec;
        }

        public override bool Equals(object obj)
        {
            var to = (ExecCoef)obj;
            return ((Quant == to.Quant) && (Coef == to.Coef));
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
