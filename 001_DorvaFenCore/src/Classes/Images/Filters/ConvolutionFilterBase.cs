namespace DorvaFen.Core.Classes.Images.Filters
{
    /// <summary>
    /// A convolution kernel: each pixel becomes the sum of kernel times neighbours, times Factor,
    /// plus Bias.
    /// </summary>
    public abstract class ConvolutionFilterBase
    {
        public abstract string FilterName { get; }

        public abstract double Factor { get; }

        public abstract double Bias { get; }

        public abstract double[,] FilterMatrix { get; }
    }
}
