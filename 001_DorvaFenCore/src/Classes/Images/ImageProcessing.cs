/*
 * Finds the upper and lower row of a band in a camera image from how brightness changes between
 * rows, records them in a CropResults and copies that band out as a new 24bpp bitmap. CropImage
 * picks one of three detectors: MP (coarse then fine row correlation), YP (median-smoothed row
 * similarity scanned from both ends) or YP2 (a row brightness profile whose windowed differences
 * are grouped into pulses). Each detector analyses only when the passed bounds are not yet set,
 * then calls SetRecordBounds and CreateCrop. The other helpers draw rectangles, cut regions and
 * resize images.
 */
namespace DorvaFen.Core.Classes.Images
{
    using DorvaFen.Core.Interfaces;
    using DorvaFen.Core.Utilities;
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using System.Collections.Generic;

    public static class ImageProcessing
    {
        /// <summary>
        /// Shared by all calls; in the shown code only CheckIfCameraCaptureValid writes to it.
        /// </summary>
        private static ILogger _logger = new NLogLogger(typeof(ImageProcessing).ToString());

        /// <summary>
        /// Draws straight onto bmp, changing it in place; each rectangle gets a 2-pixel red
        /// outline.
        /// </summary>
        public static void DrawRectanglesOnBitmap(this Bitmap bmp, List<Rectangle> rectangles)
        {
            using (var g = Graphics.FromImage(bmp))
            {
                using (Pen redPen = new Pen(Color.Red, 2))
                {
                    foreach (var rect in rectangles)
                    {
                        g.DrawRectangle(redPen, rect);
                    }
                }
            }
        }

        /// <summary>
        /// The outcome is results.IsSet after a YP2 crop, so if results is already set on entry no
        /// new detection runs. On failure reason holds a message for the user; on success it is
        /// empty.
        /// </summary>
        public static bool CheckIfCameraCaptureValid(string imagePath, ref CropResults results, out string reason)
        {
            if (String.IsNullOrEmpty(imagePath))
            {
                reason = "Отсутствует изображение";
                return false;
            }
            // Only the effect on results matters, so the crop is disposed at once; the
            // null-conditional covers the string overload returning null when loading or cropping
            // throws.
            CropImage(imagePath, ref results, CropAlgo.YP2)?.Dispose();
            bool res = results.IsSet;
            _logger.Trace($"Result: {res}, Begin: {results.CropBegin}, End: {results.CropEnd}");
            reason = !res ? "Не удалось определить границы днища" : string.Empty;
            return res;
        }

        /// <summary>
        /// Copies full-width rows CropBegin to CropEnd - 1 of src into a new 24bpp bitmap, or the
        /// whole image when crop is not set; bounds 100 and 400 give a 300-row image starting at
        /// source row 100. The caller owns the result.
        /// </summary>
        private static Image CreateCrop(Image src, ref CropResults crop)
        {
            Image bmp = new Bitmap(src.Width, crop.IsSet ? crop.CropEnd - crop.CropBegin : src.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            Rectangle destRect = new Rectangle();
            destRect.Width = bmp.Width;
            destRect.Height = bmp.Height;
            destRect.X = 0;
            destRect.Y = crop.IsSet ? crop.CropBegin : 0;
            using (var g = Graphics.FromImage(bmp))
            {
                // The rectangle is the source region: its content is drawn at (0,0), so rows above
                // CropBegin are left out.
                g.DrawImage(src, 0, 0, destRect, GraphicsUnit.Pixel);
            }
            return bmp;
        }

        /// <summary>
        /// A custom delegate is needed because the crop methods take CropResults by ref, which Func
        /// cannot express.
        /// </summary>
        private delegate Image CropImageDelegate(Image src, ref CropResults results);

        /// <summary>
        /// Runs FirstPass over the whole height, then SecondPass around its result, and stores the
        /// clamped edges as the crop.
        /// </summary>
        private static Image CropImageMP(Image src, ref CropResults crop)
        {
            if (!crop.IsSet)
            {
                crop.CropBegin = 0;
                crop.CropEnd = src.Height - 1;
                // Analysis reads a 24bpp copy that is disposed at the end of the block, so src is
                // only drawn from.
                Bitmap im = new Bitmap(src.Width, src.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                using (var g = Graphics.FromImage(im))
                {
                    g.DrawImage(src, new Point(0, 0));
                }
                // Edges start as the full height; each pass overwrites an entry only where it
                // finds an edge, so an entry with no match keeps its earlier value.
                var nn = new List<int>() { 0, im.Height };

                FirstPass(im, nn);
                SecondPass(im, nn);
                if (nn.Count > 0)
                {
                    // Clamped into the image because edges are placed a margin before the trigger
                    // row: a drop found at row 8 in FirstPass gives 8 - 12 = -4.
                    int nTop = nn[0];
                    if (nTop < 0)
                        nTop = 0;
                    int nBottom = im.Height;
                    if (nn.Count == 2)
                        nBottom = nn[1];
                    if (nBottom > im.Height)
                        nBottom = im.Height;
                    crop.CropBegin = nTop;
                    crop.CropEnd = nBottom;
                }
                im.Dispose();
            }
            // Called whether or not detection ran, before the crop is cut.
            crop.SetRecordBounds(src.Height);

            return CreateCrop(src, ref crop);
        }

        /// <summary>
        /// Метод расчет кореляции между двумя линиями горизонтально проходящими через все изображение
        /// </summary>
        /// <param name="bmp">Изображение</param>
        /// <param name="idx1">Строка №1</param>
        /// <param name="idx2">Строка №2</param>
        /// <param name="step">Шаг пробега по строкам</param>
        /// <param name="x1">X начало пробега</param>
        /// <param name="x2">X конец пробега</param>
        /// <returns>Кореляйция: 0%…100%</returns>
        private static double CalculateLineCorrelation(Bitmap bmp, int idx1, int idx2, int step, int x1, int x2)
        {
            // Correlates brightness of rows idx1 and idx2 sampled at columns x1, x1 + step, …
            // below x2; FirstPass's 600-column window with step 16 gives 38 samples. Identical
            // rows give exactly 1, so a lower value marks a change between the two rows.
            double avg1 = 0; double avg2 = 0;
            for (int i = x1; i < x2; i += step)
            {
                avg1 += bmp.GetPixel(i, idx1).GetBrightness();
                avg2 += bmp.GetPixel(i, idx2).GetBrightness();
            }
            avg1 /= (bmp.Width / step);
            avg2 /= (bmp.Width / step);
            double average = 0;
            double powX = 0;
            double powY = 0;
            for (int i = x1; i < x2; i += step)
            {
                double xi = bmp.GetPixel(i, idx1).GetBrightness() - avg1;
                double yi = bmp.GetPixel(i, idx2).GetBrightness() - avg2;
                average += xi * yi;
                powX += Math.Pow(xi, 2);
                powY += Math.Pow(yi, 2);
            }
            return average / Math.Sqrt(powX) / Math.Sqrt(powY);
        }

        /// <summary>
        /// Первый проход - поиск начала нижней полосы
        /// </summary>
        private static void FirstPass(Bitmap bmp, List<int> edges)
        {
            // Параметры
            int heightStep = 4; // шаг проверки высоты
            double th_bottom = 0.9;
            double th_top = 0.95;
            double th_end = 0.98;
            int vPass = 3;
            int trueEndCount = 0;
            bool findBottom = true;
            bool trueBottom = false;
            int trueEndPass = 10;
            int trueEndStatus = 0;
            // Only the central 600 columns are compared; the image must be at least 600 pixels
            // wide, or xStart is negative and GetPixel throws.
            int xStart = bmp.Width / 2 - 300;
            int xStop = bmp.Width / 2 + 300;
            // Compares each row with the one heightStep above, sampling every 16th column. While
            // findBottom is true it looks for edges[0]; once that is found, trueBottom switches it
            // to looking for edges[1].
            for (int i = heightStep; i < bmp.Height; i += heightStep)
            {
                double corr = CalculateLineCorrelation(bmp, i - heightStep, i, heightStep * 4, xStart, xStop);
                if (findBottom)
                {
                    if (corr < th_bottom)
                    {
                        // A drop at the very first comparison is only counted as a weak drop, so
                        // an image that starts inside a changing area does not put the edge at row
                        // 4 - 12.
                        if (i == heightStep)
                            trueEndCount++;
                        else
                        {
                            // The edge is placed vPass steps (12 rows) before the row where
                            // correlation fell below 0.9, leaving a margin.
                            int bottom = i - heightStep * vPass;
                            findBottom = false;
                            trueBottom = true;
                            edges[0] = bottom;
                        }
                    }
                    else if (corr < th_top)
                        trueEndCount++;
                    else
                        trueEndCount = 0;

                    // Three weak drops in a row (correlation between 0.9 and 0.95) also mark the
                    // edge, 12 rows back; any strong match resets the count.
                    if (trueEndCount == vPass)
                    {
                        findBottom = false;
                        trueBottom = true;
                        edges[0] = i - heightStep * trueEndCount;
                    }
                }
                else if (trueBottom)
                {
                    // A run of nearly identical rows (above 0.98) marks the end. Its needed length
                    // is fixed when the run starts, as half the steps left to the bottom, so the
                    // run must fill half the remaining image.
                    if (corr > th_end)
                    {
                        if (trueEndStatus == 0)
                            trueEndPass = (bmp.Height - i) / heightStep / 2;
                        trueEndStatus++;
                    }
                    else
                        trueEndStatus = 0;
                    if (trueEndStatus == trueEndPass)
                    {
                        // With height 1000 and a run starting at row 600, trueEndPass is (1000 -
                        // 600) / 4 / 2 = 50; the run completes at row 796 and edges[1] = 796 - 4 *
                        // 47 = 608, two steps past the run's start.
                        int top = i - heightStep * (trueEndStatus - vPass);
                        trueBottom = false;
                        edges[1] = top;
                    }
                }
            }
        }

        /// <summary>
        /// Второй проход. Уточнение положение краев днища
        /// </summary>
        private static void SecondPass(Bitmap bmp, List<int> edges)
        {
            // Параметры
            int heightStep = 1; // шаг прохода по высоте
            double th_bottom = 0.9; // граница появления днища
            double th_top = 0.95;
            double th_end = 0.98; // граница появления крыши
            int vPass = 3; // Сколько кадров в потенциальных краях находится: чтобы нельзя было выделить слишком малую зону
            int xStart = 300; // смещение по краю для поиска начала (слева), чтобы не смущали граниы электродов
            int xStop = bmp.Width - 300; // смещение по краю для поиска начала (справа)
            int findEndCounter = 0;
            int findEndPass = 10;
            int findEndStatus = 0;
            // Поиск точки начала
            int offset = (edges[1] - edges[0]) / 4;
            // Kept at least heightStep so the first compared row, i - 1, is never negative.
            int top = edges[0] - offset < heightStep ? heightStep : edges[0] - offset;
            int bottom = edges[1] + offset <= bmp.Height ? edges[1] + offset : bmp.Height; // высчитыем смещение и выбираем минимальное между смещением и самим изображением
            // Same rules as FirstPass at single-row resolution, sampling every 4th column; if
            // nothing triggers, edges[0] keeps the coarse value, and the width must exceed 600 for
            // the column range to be valid.
            for (int i=top; i < top + offset * 2; i+= heightStep)
            {
                var corr = CalculateLineCorrelation(bmp, i - heightStep, i, heightStep * 4, xStart, xStop);
                if (corr < th_bottom )
                {
                    if (i == heightStep)
                        findEndCounter++;
                    else
                    {
                        int res = i - heightStep * vPass;
                        edges[0] = res;
                        break;
                    }
                }
                else if (corr < th_top)
                    findEndCounter++;
                else
                    findEndCounter = 0;
                if (findEndCounter == vPass)
                {
                    int res = i - heightStep * findEndCounter;
                    edges[0] = res;
                    break;
                }
            }

            // Поиск конца
            for (int i = bottom - offset*2; i < bottom; i += heightStep)
            {
                double corr = CalculateLineCorrelation(bmp, i - heightStep, i, heightStep * 4, xStart, xStop);
                if (corr > th_end)
                {
                    // As in FirstPass, the run length is fixed at half the rows left to bottom
                    // when the run starts, and the edge lands two rows past the run's start;
                    // without a completed run edges[1] keeps the coarse value.
                    if (findEndStatus == 0)
                        findEndPass = (bottom - i) / heightStep / 2;
                    findEndStatus++;
                }
                else
                    findEndStatus = 0;
                if (findEndStatus == findEndPass)
                {
                    int res = i - heightStep * (findEndStatus - vPass);
                    edges[1] = res;
                    break;
                }
            }
        }

        private static Image CropImageYP(Image src, ref CropResults crop)
        {
            if (!crop.IsSet)
            {
                Bitmap im = new Bitmap(src.Width, src.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                using (Graphics g = Graphics.FromImage(im))
                {
                    g.DrawImage(src, new Point(0, 0));
                }
                // off is the row distance compared, heightStep the number of columns summed per
                // group, and heightCheckStep a margin kept at both ends; comparisons use the 200
                // columns around the centre.
                int off = 4;
                int heightStep = 8;

                double th_bottom = 0.8;

                int row = off;
                int heightCheckStep = 25;
                int cropStart = 0;
                int cropStop = im.Height;
                int offX = 100;
                int startX = im.Width / 2 - offX;
                int stopX = im.Width / 2 + offX;
                // Scans down; the start is the first row where both row and row + 1 compare below
                // 0.8 with the row 4 above, so one odd row does not trigger. cropStart = row - 3
                // is at least 1 when found, so 0 means none.
                for (; row < src.Height - heightCheckStep; row++)
                {
                    if (CalculateLineCorrelationYP(im, row - off, row, heightStep, startX, stopX) < th_bottom
                        && CalculateLineCorrelationYP(im, row - off, row+1, heightStep, startX, stopX) < th_bottom)
                    {
                        cropStart = row - off + 1;
                        break;
                    }
                }
                // The bottom is searched only when a top was found; otherwise the bounds stay 0
                // and the full height.
                if (cropStart > 0)
                {
                    // Scans up from near the bottom with the mirrored pair test, stopping 25 rows
                    // below cropStart, and sets cropStop = row + 3.
                    row = im.Height - 2 * off - 1;
                    for (; row > cropStart + heightCheckStep; row--)
                    {
                        if (CalculateLineCorrelationYP(im, row, row + off, heightStep, startX, stopX) < th_bottom
                            && CalculateLineCorrelationYP(im, row - 1, row + off + 1, heightStep, startX, stopX) < th_bottom)
                        {
                            cropStop = row + off - 1;
                            break;
                        }
                    }
                }
                crop.CropBegin = cropStart;
                crop.CropEnd = cropStop;
                im.Dispose();
            }
            crop.SetRecordBounds(src.Height);

            return CreateCrop(src, ref crop);
        }

        /// <summary>
        /// Similarity of two rows: columns are summed in groups of step, smoothed with a 3-point
        /// median, compared by the cosine of the two profiles (no mean removed) and scaled by the
        /// ratio of the smaller to the larger total. Identical profiles give 1; a row twice as
        /// bright with the same shape gives 1 x 0.5 = 0.5. With both smoothed profiles nonzero the
        /// result lies between 0 and 1.
        /// </summary>
        static double CalculateLineCorrelationYP(Bitmap bmp, int idx1, int idx2, int step, int x1, int x2)
        {
            // Sized at half the window width, enough for groups of at least two columns; cnt
            // counts the groups actually filled, 25 for YP's 200 columns and step 8.
            var arr1 = new double[Math.Abs(x2 - x1) / 2];
            var arr2 = new double[arr1.Length];
            int cnt = 0;
            for (int i = x1; i < x2; i += step)
            {
                arr1[cnt] = 0;
                arr2[cnt] = 0;
                for (int j = 0; j < step; j++)
                {
                    arr1[cnt] += bmp.GetPixel(i + j, idx1).GetBrightness();
                    arr2[cnt] += bmp.GetPixel(i + j, idx2).GetBrightness();
                }
                cnt++;
            }
            double powX = 0;
            double powY = 0;
            double average = 0;
            double avgX = 0;
            double avgY = 0;
            // Each value is the median of a group and its two neighbours; the end groups only
            // serve as neighbours, so cnt - 2 values are compared.
            for (int i = 1; i < cnt - 1; i++)
            {
                double xi = mediana(arr1[i - 1], arr1[i], arr1[i + 1]);
                double yi = mediana(arr2[i - 1], arr2[i], arr2[i + 1]);
                avgX += xi;
                avgY += yi;
                average += xi * yi;
                powX += Math.Pow(xi, 2);
                powY += Math.Pow(yi, 2);
            }
            // Zero guards avoid division by zero: with fewer than three groups or two all-black
            // rows every sum stays 0, each becomes 1 and the result is 1, so such rows never read
            // as an edge.
            if (average == 0)
                average = 1;
            if (powX == 0)
                powX = 1;
            if (powY == 0)
                powY = 1;
            double corr = average / Math.Sqrt(powX) / Math.Sqrt(powY);
            if (avgX == 0)
                avgX = 1;
            if (avgY == 0)
                avgY = 1;
            double avgDiff = avgX / avgY;
            if (avgDiff > 1)
                avgDiff = 1 / avgDiff;

            return corr * avgDiff;
        }

        /// <summary>
        /// Returns the middle of three values; (3, 1, 2) gives 2, and equal values come back
        /// unchanged.
        /// </summary>
        static double mediana(double val1, double val2, double val3)
        {
            if (val1 > val2)
            {
                if (val3 > val1)
                    return val1;
                else if (val3 > val2)
                    return val3;
                else return val2;
            }
            else
            {
                if (val3 > val2)
                    return val2;
                else if (val3 > val1)
                    return val3;
                else return val1;
            }
        }

        /// <summary>
        /// Builds a brightness level per row, turns it into windowed level differences and groups
        /// strong stretches into pulses whose outer ends become the crop; bounds are written only
        /// when pulses survive filtering.
        /// </summary>
        private static Image CropImageYP2(Image src, ref CropResults crop)
        {
            if (!crop.IsSet)
            {
                Bitmap im = new Bitmap(src.Width, src.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                using (Graphics g = Graphics.FromImage(im))
                {
                    g.DrawImage(src, new Point(0, 0));
                }
                int sz = im.Height;

                // ps gets one level per row, except the last 3, averaged over the central 16
                // columns; the returned average is not used here.
                CalculateRowLevels(im, 16, 3, out var ps);
                // dlvl covers sz - 64 rows so that ps[i + 32] stays inside ps; its first 32
                // entries are 0.
                int avg = CalculateLevelDiffs(ps, sz - 64, 32, out var dlvl, out var maxdiff);
                // Goes on only if the strongest difference beats the mean by more than 20% in
                // integer math: a mean of 50 needs a maximum above 60.
                if (maxdiff > avg*12/10)
                {
                    // Pulses are stretches where dlvl exceeds 40; those of 5 rows or fewer are
                    // ignored unless they start at the first row checked.
                    int bound_errors = FindBrightPulses(dlvl, ps, 32, sz - 64, 40, 5, out var bp);

                    if (bound_errors > 0)
                        bound_errors = borderCheck(bp, 32, 300, 100);
                    if (bound_errors > 0)
                        CalculateCropBounds(bp, 32, dlvl, 300, 100, 7, 40, ref crop);
                }
                im.Dispose();
            }
            crop.SetRecordBounds(src.Height);

            return CreateCrop(src, ref crop);
        }

        /// <summary>
        /// Cleans the pulse list in place and returns how many remain. First, a pulse starting less
        /// than addRow rows after the previous one is merged into it: a pulse at 100..150 and one
        /// 20 rows later of size 40 become one pulse 100..210 of size 110. Then a pulse smaller
        /// than minAutoSize is dropped when the next starts more than minAutoInterval rows later;
        /// the last pulse is never dropped by this rule.
        /// </summary>
        private static int borderCheck(List<(int a, int b, int d_up, int size, int peak, int correlation, int max_diff)> bp, int addRow, int minAutoInterval, int minAutoSize)
        {
            for (int i = 1; i < bp.Count; )
            {
                if (bp[i].d_up < addRow)
                {
                    bp[i - 1] = (bp[i - 1].a, bp[i].b, bp[i - 1].d_up, bp[i - 1].size + bp[i].d_up + bp[i].size, bp[i - 1].peak, bp[i - 1].correlation, bp[i - 1].max_diff);
                    bp.RemoveAt(i);
                }
                else i++;
            }
            for (int i = 0; i < bp.Count - 1; )
            {
                if (bp[i + 1].d_up > minAutoInterval && bp[i].size < minAutoSize)
                    bp.RemoveAt(i);
                else i++;
            }
            return bp.Count;
        }

        /// <summary>
        /// Fills pd with each row's R+G+B summed over the sz central columns and divided by sz, for
        /// all rows but the last offRow. Any value higher than both of the next two is then lowered
        /// to the larger of them, flattening one-row bright spikes: 100, 200, 100, 100 becomes 100,
        /// 100, 100, 100.
        /// </summary>
        private static int CalculateRowLevels(Bitmap bmp, int sz, int offRow, out List<int> pd)
        {
            pd = new List<int>();
            int itop = bmp.Height - offRow;
            int width = bmp.Width;
            int ADC = 0;

            for (int i = 0; i < itop; i++)
            {
                int sum = 0;
                for (int j = (width - sz) / 2; j < (width + sz) / 2; j++)
                {
                    Color col = bmp.GetPixel(j, i);
                    sum += col.R + col.G + col.B;
                }
                sum /= sz;
                pd.Add(sum);
            }
            for (int i = 0; i < pd.Count - 2; i++)
            {
                if (pd[i] > pd[i + 1] && pd[i] > pd[i + 2])
                    if (pd[i + 1] > pd[i + 2]) pd[i] = pd[i + 1];
                    else pd[i] = pd[i + 2];
                ADC += pd[i];
            }
            return ADC / itop - 2;
        }

        /// <summary>
        /// For i &gt;= addRow, pd[i] is the sum of |ps[k + addRow] - ps[k]| over k = i - addRow …
        /// i, divided by addRow: how much brightness changes across addRow rows near row i. Earlier
        /// entries are 0. Returns the mean of pd[0 … sz - addRow - 1] and puts its maximum in
        /// maxDiff; ps needs at least sz + addRow entries.
        /// </summary>
        private static int CalculateLevelDiffs(List<int> ps, int sz, int addRow, out List<int> pd, out int maxDiff)
        {
            int avg = 0;
            int sum = 0;
            int start = 0;
            pd = new List<int>();
            maxDiff = 0;
            for (int i = 0; i < sz; i++)
            {
                sum += System.Math.Abs(ps[i + addRow] - ps[i]);
                if (i >= addRow)
                {
                    pd.Add(sum / addRow);
                    maxDiff = System.Math.Max(maxDiff, pd[start]);
                    // Removes the term added when i equalled start, keeping addRow terms in the
                    // window between iterations.
                    sum -= System.Math.Abs(ps[i] - ps[start]);
                    avg += pd[start++];
                }
                else pd.Add(0);
            }
            return avg / (sz - addRow);
        }

        /// <summary>
        /// Walks dlvl from addRow to sz and records each stretch above thCompare as a = first row,
        /// b = first row back at or below the threshold, d_up = rows since the previous recorded
        /// end, size = b - a, peak = plvl at a, correlation = plvl at b + addRow and max_diff = 0.
        /// Values above 40 on rows 100 to 109 give a = 100, b = 110 and size 10.
        /// </summary>
        private static int FindBrightPulses(List<int> dlvl, List<int> plvl, int addRow, int sz, int thCompare, int minPulse,
                out List<(int a, int b, int d_up, int size, int peak, int correlation, int max_diff)> bp)
        {
            int start = addRow;
            int rise,peak;
            int rowEnd = 0;
            bp = new List<(int a, int b, int d_up, int size, int peak, int correlation, int max_diff)>();

            do
            {
                for (; start < sz; start++) { if (dlvl[start] > thCompare) break; }
                if (start == sz) return bp.Count;
                rise = start;
                peak = plvl[start];
                start++;
                // b never exceeds sz - 1.
                for (; start < sz-1; start++) { if (dlvl[start] <= thCompare) break; }
                // A stretch starting at the first checked row is kept at any length and recorded
                // from row 0; other stretches need more than minPulse rows.
                if (rise == addRow)
                {
                    bp.Add((0, start, 0, start, peak, plvl[start + addRow], 0));
                    rowEnd = start;
                }
                else if (start - rise > minPulse)
                {
                    bp.Add((rise, start, rise - rowEnd, start - rise, peak, plvl[start + addRow], 0));
                    rowEnd = start;
                }
                start++;
            } while (start < sz);
            return bp.Count;
        }

        /// <summary>
        /// Moves start forward while pd keeps rising, for at most addRow - 1 rows and never past
        /// stop, then steps 5 rows back as a margin. With start 100, stop 140 and addRow 32 the
        /// walk may reach row 131; if pd rises until row 110 the result is 105.
        /// </summary>
        static int FindRiseStart(List<int> pd, int start, int stop, int addRow)
        {
            int maxStop = start + addRow - 1;
            if (stop < maxStop)
                maxStop = stop;
            while (pd[start] < pd[start + 1] && start < maxStop) start++;
            start -= 5;
            return start;
        }

        /// <summary>
        /// Moves finish backward while pd grows in that direction, back up the falling slope toward
        /// its peak, for at most addRow - 1 rows and never before stop, then adds fallingSave rows.
        /// With finish 200, stop 150 and addRow 32 the walk stops by row 169; stopping at 190 with
        /// fallingSave 7 gives 197.
        /// </summary>
        private static int FindFallEnd(List<int> pd, int finish, int stop, int addRow, int fallingSave)
        {
            int minStart = finish - addRow + 1;
            if (stop > minStart)
                minStart = stop;
            while (pd[finish] < pd[finish - 1] && finish > minStart) finish--;
            finish += fallingSave;
            return finish;
        }

        /// <summary>
        /// Refines pulse ends with FindRiseStart and FindFallEnd, merges or drops pulses by gap,
        /// size and edge strength, and writes the span from the first pulse's start to the last
        /// pulse's end into ca when it exceeds minAutoSize rows. Returns 1 when bounds were
        /// accepted that way, otherwise 0, and expects at least one pulse.
        /// </summary>
        private static int CalculateCropBounds(List<(int a, int b, int d_up, int size, int peak, int correlation, int max_diff)> bp, int addRow, List<int> pd
                , int minAutoInterval, int minAutoSize, int fallingSave, int thCompare, ref CropResults ca)
        {
            int j = bp.Count;
            bool bstart = false;
            int i = 0;
            int ret = 0;
            // A first pulse under 4 rows followed by a gap over addRow is dropped before anything
            // else.
            if (j > 1 && bp[0].size < 4 && bp[1].d_up > addRow)
            {
                bp.RemoveAt(0);
                j--;
            }
            if (j > 1)
            {
                // bstart keeps each pulse from being refined twice: after the first pair only bp[i
                // + 1] is refined, since bp[i] is either the merged pulse or the former bp[i + 1].
                for (; i < j - 1; )
                {
                    if (!bstart)
                    {
                        if (i == 0 && bp[0].a < 4)
                            bp[0] = (0, bp[0].b, bp[0].d_up, bp[0].size, bp[0].peak, bp[0].correlation, 0);
                        else
                        {
                            // max_diff is the absolute change in pd from addRow/2 rows before to
                            // addRow/2 rows after the original start, used below as edge strength;
                            // the start itself moves to the top of the rise minus 5.
                            bp[i] = (FindRiseStart(pd, bp[i].a, bp[i].b - 1, addRow), bp[i].b, bp[i].d_up, bp[i].size, bp[i].peak, bp[i].correlation, pd[bp[i].a - addRow/2] - pd[bp[i].a + addRow/2]);
                            if (bp[i].max_diff < 0)
                                bp[i] = (bp[i].a, bp[i].b, bp[i].d_up, bp[i].size, bp[i].peak, bp[i].correlation, -bp[i].max_diff);
                        }
                        // A pulse reaching the end of pd is stretched to pd.Count + 2 * addRow -
                        // 1; with pd covering sz - 64 rows and addRow 32 that is the image's last
                        // row.
                        if (bp[i].b >= pd.Count() - 1)
                            bp[i] = (bp[i].a, pd.Count() + addRow * 2 - 1, bp[i].d_up, bp[i].size, bp[i].peak, bp[i].correlation, bp[i].max_diff);
                        else
                            bp[i] = (bp[i].a, FindFallEnd(pd, bp[i].b, bp[i].a + 1, addRow, fallingSave), bp[i].d_up, bp[i].size, bp[i].peak, bp[i].correlation, bp[i].max_diff);
                        bp[i] = (bp[i].a, bp[i].b, bp[i].d_up, bp[i].b - bp[i].a, bp[i].peak, bp[i].correlation, bp[i].max_diff);
                        bstart = true;
                    }
                    bp[i + 1] = (FindRiseStart(pd, bp[i + 1].a, bp[i + 1].b - 1, addRow), bp[i + 1].b, bp[i + 1].d_up, bp[i + 1].size, bp[i + 1].peak, bp[i + 1].correlation, bp[i + 1].max_diff);
                    // Clamped so the lookup after the start stays inside pd.
                    int fallIndex = bp[i + 1].a + addRow/2;
                    if (fallIndex >= pd.Count())
                        fallIndex = pd.Count() - 1;
                    bp[i + 1] = (bp[i + 1].a, bp[i + 1].b, bp[i + 1].d_up, bp[i + 1].size, bp[i + 1].peak, bp[i + 1].correlation, pd[bp[i + 1].a - addRow/2] - pd[fallIndex]);
                    if (bp[i + 1].max_diff < 0)
                        bp[i + 1] = (bp[i + 1].a, bp[i + 1].b, bp[i + 1].d_up, bp[i + 1].size, bp[i + 1].peak, bp[i + 1].correlation, -bp[i + 1].max_diff);
                    if (bp[i + 1].b >= pd.Count() - 1)
                        bp[i + 1] = (bp[i + 1].a, pd.Count + addRow * 2 - 1, bp[i + 1].d_up, bp[i + 1].size, bp[i + 1].peak, bp[i + 1].correlation, bp[i + 1].max_diff);
                    else
                        bp[i + 1] = (bp[i + 1].a, FindFallEnd(pd, bp[i + 1].b, bp[i + 1].a + 1, addRow, fallingSave), bp[i + 1].d_up, bp[i + 1].size, bp[i + 1].peak, bp[i + 1].correlation, bp[i + 1].max_diff);
                    // d_up becomes the gap between the refined pulses, and size is taken from the
                    // refined ends.
                    bp[i + 1] = (bp[i + 1].a, bp[i + 1].b, bp[i + 1].a - bp[i].b, bp[i + 1].b - bp[i + 1].a, bp[i + 1].peak, bp[i + 1].correlation, bp[i + 1].max_diff);
                    // Far apart (gap over minAutoInterval): pulse i is dropped only if it is both
                    // small and weak, otherwise kept while the next pulse becomes current; the
                    // final span still runs from the first to the last survivor.
                    if (bp[i + 1].d_up > minAutoInterval)
                    {
                        if (bp[i].size < minAutoSize && bp[i].max_diff < thCompare)
                        {
                            bp.RemoveAt(i);
                            j--;
                        }
                        else i++;
                    }
                    else
                    {
                        // Close together: a very short pulse (under 5 rows with a gap over addRow,
                        // or under addRow rows with a gap over 2 * addRow) with weak max_diff is
                        // dropped; otherwise the pair merges into one pulse ending at bp[i + 1].b.
                        if ((bp[i].size < 5 && bp[i + 1].d_up > addRow) || (bp[i].size < addRow && bp[i + 1].d_up > addRow * 2))
                            if (bp[i].max_diff < thCompare)
                            {
                                bp.RemoveAt(i);
                                j--;
                                continue;
                            }
                        bp[i] = (bp[i].a, bp[i + 1].b, bp[i].d_up, bp[i + 1].b - bp[i].a, bp[i].peak, bp[i].correlation, bp[i].max_diff);
                        bp.RemoveAt(i + 1);
                        j--;
                    }
                }
                // Only a span longer than minAutoSize rows is accepted; otherwise both bounds are
                // written as 0.
                if (bp[bp.Count - 1].b - bp[0].a > minAutoSize)
                {
                    ret++;
                    ca.CropBegin = bp[0].a;
                    ca.CropEnd = bp[bp.Count - 1].b;
                }
                else
                {
                    ca.CropBegin = 0;
                    ca.CropEnd = 0;
                }
            }
            else
            {
                // Single pulse: its start is snapped to 0 or refined, and bounds are written only
                // when it spans more than addRow rows; otherwise ca is left as it came in.
                if (bp[0].a < 4)
                    bp[0] = (0, bp[0].b, bp[0].d_up, bp[0].size, bp[0].peak, bp[0].correlation, bp[0].max_diff);
                else
                    bp[0] = (FindRiseStart(pd, bp[0].a, bp[0].b - 1, addRow), bp[0].b, bp[0].d_up, bp[0].size, bp[0].peak, bp[0].correlation, bp[0].max_diff);
                if (bp[0].b - bp[0].a > addRow)
                {
                    if (bp[0].b >= pd.Count() - 1)
                        bp[0] = (bp[0].a, pd.Count() + addRow * 2 - 1, bp[0].d_up, bp[0].size, bp[0].peak, bp[0].correlation, bp[0].max_diff);
                    else
                        bp[0] = (bp[0].a, FindFallEnd(pd, bp[0].b, bp[0].a + 1, addRow, fallingSave), bp[0].d_up, bp[0].size, bp[0].peak, bp[0].correlation, bp[0].max_diff);
                    if (bp[bp.Count - 1].b - bp[0].a > minAutoSize)
                    {
                        ret++;
                        ca.CropBegin = bp[0].a;
                        ca.CropEnd = bp[bp.Count - 1].b;
                    }
                    else
                    {
                        ca.CropBegin = 0;
                        ca.CropEnd = 0;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// CropAlgo values other than YP and YP2 reach the default label and use MP.
        /// </summary>
        public static Image CropImage(this Image src, ref CropResults crop, CropAlgo algo = CropAlgo.YP2)
        {
            CropImageDelegate func;
            switch (algo)
            {
                case CropAlgo.MP:
                default:
                    func = CropImageMP;
                    break;
                case CropAlgo.YP:
                    func = CropImageYP;
                    break;
                case CropAlgo.YP2:
                    func = CropImageYP2;
                    break;
            }
            return func(src, ref crop);
        }

        /// <summary>
        /// Loads the file with ImageReader, crops it and disposes the loaded image; the returned
        /// crop is a separate bitmap. Any exception from loading or cropping is swallowed and null
        /// is returned, so callers must check for null.
        /// </summary>
        public static Image CropImage(string imagePath, ref CropResults crop, CropAlgo algo = CropAlgo.YP2)
        {
            try
            {
                using (var src = ImageReader.FromFile(imagePath, 1))
                    return CropImage(src, ref crop, algo);
            }
            catch (Exception)
            {
                // ignore
            }
            return null; // return invalid
        }

        /// <summary>
        /// Возвращает новый объект битмапа программно-вырезанной области из исходного битмапа
        /// </summary>
        /// <param name="src">объект исходного битмапа</param>
        /// <param name="roiRect">прямоугольник области интереса</param>
        public static Image CreateRoi(Image src, Rectangle roiRect)
        {
            // Returns null for a null src; an empty rectangle gives a full copy, any other a 24bpp
            // bitmap of the rectangle's size holding that region of src drawn at (0,0). The caller
            // owns the result.
            Image bmp = null;
            if (src != null)
            {
                if (roiRect.IsEmpty)
                {
                    bmp = new Bitmap(src);
                }
                else
                {
                    bmp = new Bitmap(roiRect.Width, roiRect.Height,
                                     System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                    using (var g = Graphics.FromImage(bmp))
                    {
                        g.DrawImage(src, 0, 0, roiRect, GraphicsUnit.Pixel);
                    }
                }
            }
            return bmp;
        }

        /// <summary>
        /// A new bitmap of the image stretched to the size of <paramref name="reference"/>.
        /// </summary>
        public static Bitmap ScaleTo(this Bitmap image, Bitmap reference)
        {
            return new Bitmap(image, reference.Size);
        }

        /// <summary>
        /// Простая растяжка изображения
        /// </summary>
        public static void Resize(ref Image img, Size size)
        {
            // Replaces img with a stretched copy and disposes the old image, so other references
            // to it become unusable; when the size already matches, img is left as it is.
            if (img.Width != size.Width || img.Height != size.Height)
            {
                var temp = new Bitmap(img, new Size(size.Width, size.Height));
                img.Dispose();
                img = temp;
            }
        }

        /// <summary>
        /// Рисуем в нужном формате размере
        /// </summary>
        public static void DrawInSize(ref Image img, Size size, DrawMode drawMode = DrawMode.DrawCentered)
        {
            // Nothing happens when img already has the target size.
            if (img.Width != size.Width || img.Height != size.Height)
            {
                switch (drawMode)
                {
                    case DrawMode.DrawCentered:
                        // Centering only pads: an image that fits in both dimensions is drawn at
                        // an offset on an empty canvas of the target size, so 100x50 into 200x200
                        // lands at (50, 75). One larger in either dimension is stretched instead,
                        // as in Stretch mode.
                        if (img.Width <= size.Width && img.Height <= size.Height)
                        {
                            Bitmap temp = new Bitmap(size.Width, size.Height);
                            Point point = new Point()
                            {
                                X = img.Width < size.Width ? (size.Width - img.Width) / 2 : 0,
                                Y = img.Height < size.Height ? (size.Height - img.Height) / 2 : 0
                            };
                            Graphics graph = Graphics.FromImage(temp);
                            graph.DrawImage(img, point);
                            // The original is disposed and img now refers to the new canvas.
                            img.Dispose();
                            img = temp;
                        }
                        else
                            Resize(ref img, size);
                        break;
                    case DrawMode.Stretch:
                    default:
                        Resize(ref img, size);
                        break;
                }
            }
        }
    }
}
