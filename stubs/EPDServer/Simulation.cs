// Stand-in for the EPD service's device: each channel's spectrum, regions, formulas and recipes
// are computed from the clock, with no spectrometer behind them.
using System;
using System.Collections.Generic;
using System.Linq;
using EPInterface.Data;

namespace EPDServer
{
    public static class Simulation
    {
        public const int ChannelCount = 2;
        /// <summary>
        /// A new recipe starts every three minutes; its steps start at these offsets.
        /// </summary>
        public const long RecipeLength = 180000;
        static readonly long[] StepOffsets = { 0, 30000, 70000, 120000 };

        /// <summary>
        /// The end point: Ratio falls through this level as the first peak fades.
        /// </summary>
        public const double EndPointLevel = 1.0;

        public static readonly float[] Wave = Enumerable.Range(0, 1024).Select(i => 200f + 800f * i / 1023).ToArray();

        /// <summary>
        /// Each region is the mean of the spectrum over its band (nm).
        /// </summary>
        public static readonly string[] RegionNames = { "R1", "R2" };
        static readonly double[][] RegionBands = { new[] { 380.0, 420.0 }, new[] { 640.0, 680.0 } };

        public static readonly string[] FormulaNames = { "Ratio", "Diff" };

        public static long Now => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        /// <summary>
        /// Channels run their recipes 45 s apart.
        /// </summary>
        public static long RecipeStart(int channel, long now)
        {
            return now - (now + channel * 45000) % RecipeLength;
        }

        public static List<long> StepTimes(int channel, long now)
        {
            var start = RecipeStart(channel, now);
            return StepOffsets.Select(x => start + x).Where(x => x <= now).ToList();
        }

        public static CRawDataItem Read(int channel, long now)
        {
            // Over a recipe the peak at 400 nm fades and the one at 660 nm grows.
            var phase = (now - RecipeStart(channel, now)) / (double)RecipeLength;
            var raw = Wave.Select(w => 100
                + 1000 * (1 - phase) * Peak(w, 400)
                + (300 + 400 * phase) * Peak(w, 660)
                + 10 * Math.Sin(now / 300.0 + w)).ToArray();

            var regions = RegionBands.Select(band => Enumerable.Range(0, Wave.Length)
                .Where(i => Wave[i] >= band[0] && Wave[i] <= band[1])
                .Average(i => raw[i])).ToArray();
            var trends = new[] { regions[0] / regions[1], regions[0] - regions[1] };

            return new CRawDataItem
            {
                Ticket = now,
                RawData = raw,
                RegionNum = regions.Length,
                RegionData = regions,
                TrendNum = trends.Length,
                TrendData = trends
            };
        }

        static double Peak(double wave, double centre)
        {
            return Math.Exp(-Math.Pow((wave - centre) / 15, 2));
        }
    }
}
