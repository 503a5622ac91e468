/*
 * Builds an amplitude envelope of filterLen points. It rises along a half cosine over the first
 * filterMarginLen points, stays at 1, and falls back symmetrically at the end.
 */
using System;

namespace Acoustic.Core.BusinessLayer.ToneGeneration
{
    public class LowPassFilterGenerator
    {
        public double[] CreateLowPassFilter2(int filterLen, int filterMarginLen)
        {
            var filter = new double[filterLen];
            var hammingWindow = new double[filterMarginLen * 2];

            // For example, with a margin of 50, point 25 is 0.5 − 0.5·cos(π/2) = 0.5.
            for (var i = 0; i < filterMarginLen; i++)
                hammingWindow[i] = 0.5 - 1.0/2.0 *Math.Cos(Math.PI * ((i/(double) filterMarginLen)));
            for (var i = 0; i < filterMarginLen; i++)
                hammingWindow[filterMarginLen + i] = hammingWindow[filterMarginLen - i - 1];

            for (var i = 0; i < filter.Length; i++) filter[i] = 1;
            Array.ConstrainedCopy(hammingWindow, 0, filter, 0, filterMarginLen);
            Array.ConstrainedCopy(hammingWindow, filterMarginLen, filter, filter.Length - filterMarginLen,
                filterMarginLen);

            return filter;
        }
    }
}
