/*
 * Supplies a cross-shaped 3x3 blur to ConvolutionFilterBase through read-only property overrides;
 * each property returns the instance's own field, so FilterMatrix hands out the filter's array
 * itself rather than a copy.
 */
namespace DorvaFen.Core.Classes.Images.Filters
{
    /// <summary>
    /// Kernel weights add up to 1 and Factor is 1, so the result keeps the source's brightness.
    /// </summary>
    public class Blur3x3Filter : ConvolutionFilterBase
    {
        private double factor = 1.0;
        private double bias = 0;
        /// <summary>
        /// Only the centre and its four edge neighbours carry weight, 0.2 each, and the corners are
        /// ignored; as a weighted sum, a pixel of 100 with neighbours 50, 50, 150 and 150 stays
        /// 100.
        /// </summary>
        private double[,] filterMatrix = new double[,]
        {
                { 0, 0.2, 0 },
                { 0.2, 0.2, 0.2 },
                { 0, 0.2, 0 }
        };

        public override string FilterName
        {
            get
            {
                return "Blur3x3Filter";
            }
        }

        public override double Factor
        {
            get
            {
                return this.factor;
            }
        }

        public override double Bias
        {
            get
            {
                return this.bias;
            }
        }

        public override double[,] FilterMatrix
        {
            get
            {
                return this.filterMatrix;
            }
        }
    }
}
