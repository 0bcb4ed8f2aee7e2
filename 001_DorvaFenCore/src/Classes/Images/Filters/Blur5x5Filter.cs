/*
 * Supplies a diamond-shaped 5x5 blur to ConvolutionFilterBase through property overrides that
 * return the instance's own fields.
 */
namespace DorvaFen.Core.Classes.Images.Filters
{
    public class Blur5x5Filter : ConvolutionFilterBase
    {
        /// <summary>
        /// The kernel holds 13 ones (rows of 1, 3, 5, 3 and 1), so scaling the weighted sum by 1/13
        /// gives a plain mean of those 13 pixels and keeps overall brightness.
        /// </summary>
        private double factor = 1.0 / 13;
        private double bias = 0;
        private double[,] filterMatrix = new double[,]
        {
                    { 0, 0, 1, 0, 0 },
                    { 0, 1, 1, 1, 0 },
                    { 1, 1, 1, 1, 1 },
                    { 0, 1, 1, 1, 0 },
                    { 0, 0, 1, 0, 0 }
        };

        public override string FilterName
        {
            get
            {
                return "Blur5x5Filter";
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
