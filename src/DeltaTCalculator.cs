/*
 * Compares two laps of the same speed data on a common distance axis. Each speed channel is
 * integrated into cumulative distance, and the start and end times are turned into distances. Each
 * run is then trimmed to a strictly increasing distance window. The code then steps one metre at a
 * time over the overlap of the two windows, looks up when each lap reached that distance, and
 * records the reference-minus-main elapsed time. Interpolate does every lookup, both time to
 * distance and distance to time. The result stays empty when either channel is null or the overlap
 * is 1 m or less.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CSampler_Pro
{
    public class DeltaTPoint
    {
        /// <summary>
        /// Metres from the common start of the compared window, stored as the integer step index.
        /// </summary>
        public float Distance { get; set; }
        /// <summary>
        /// Reference elapsed seconds minus main elapsed seconds at this distance, so a positive
        /// value means the main lap got there sooner.
        /// </summary>
        public float TimeDelta { get; set; }
        /// <summary>
        /// Main lap elapsed time in raw channel time units, not divided by timeBase as TimeDelta
        /// is.
        /// </summary>
        public float MainLapTime { get; set; }
    }

    public class DeltaTResult
    {
        public List<DeltaTPoint> Points { get; set; } = new List<DeltaTPoint>();
        /// <summary>
        /// Distance from the main lap's unscrolled start point to the first compared metre, so
        /// scroll and trimming can be mapped back to the main lap.
        /// </summary>
        public double GridOffsetFromBeacon { get; set; }
    }

    public static class DeltaTCalculator
    {
        /// <summary>
        /// The time arguments are in each channel's raw time units, and timeBase converts those
        /// units to seconds. xMode decides whether scrollP and scrollRef are read as distance
        /// offsets or time offsets.
        /// </summary>
        public static DeltaTResult CalculateDeltaT(
            Canal speedChannelP, Canal speedChannelRef,
            float startTimeP, float endTimeP,
            float startTimeRef, float endTimeRef,
            float timeBaseP, float timeBaseRef,
            float scrollP, float scrollRef, int xMode)
        {
            DeltaTResult result = new DeltaTResult();
            if (speedChannelP == null || speedChannelRef == null)
                return result;

            double[] distP = IntegrateSpeed(speedChannelP, timeBaseP);
            double[] distRef = IntegrateSpeed(speedChannelRef, timeBaseRef);

            double[] timeP = speedChannelP.getTiempos().Select(t => (double)t).ToArray();
            double[] timeRef = speedChannelRef.getTiempos().Select(t => (double)t).ToArray();

            double d0P = Interpolate(startTimeP, timeP, distP);
            double d0Ref = Interpolate(startTimeRef, timeRef, distRef);

            double dStartP, dStartRef;

            // In distance mode the scroll shifts the start along the integrated distance.
            // Otherwise it shifts the start time, which is then converted to a distance.
            if (xMode == ixlefenPlot.MODO_EN_DISTANCIAS)
            {
                dStartP = d0P + scrollP;
                dStartRef = d0Ref + scrollRef;
            }
            else
            {
                double tStartP = startTimeP + scrollP;
                double tStartRef = startTimeRef + scrollRef;
                dStartP = Interpolate(tStartP, timeP, distP);
                dStartRef = Interpolate(tStartRef, timeRef, distRef);
            }

            // End distances ignore the scroll, so scrolling forward shortens the compared window.
            double dEndP = Interpolate(endTimeP, timeP, distP);
            double dEndRef = Interpolate(endTimeRef, timeRef, distRef);

            // Extract strictly monotonic arrays for interpolation
            var lapP = ExtractMonotonicLap(distP, timeP, dStartP, dEndP);
            var lapRef = ExtractMonotonicLap(distRef, timeRef, dStartRef, dEndRef);

            // Interpolation over a trimmed lap needs at least two points to form a segment.
            if (lapP.dists.Length < 2 || lapRef.dists.Length < 2)
                return result;

            // Calculate Grid Offset (The Beacon Gap)
            double gStartP_rel = lapP.dists[0] - dStartP;
            double gEndP_rel = lapP.dists[lapP.dists.Length - 1] - dStartP;
            double gStartRef_rel = lapRef.dists[0] - dStartRef;
            double gEndRef_rel = lapRef.dists[lapRef.dists.Length - 1] - dStartRef;

            // The overlap is measured relative to each lap's own scrolled start. For example,
            // relative ranges 0.4–3500.7 and 1.2–3480.3 give 1.2–3480.3.
            double commonStart = Math.Max(gStartP_rel, gStartRef_rel);
            double commonEnd = Math.Min(gEndP_rel, gEndRef_rel);

            // The clamp only matters if a trimmed lap starts before its scrolled start. An overlap
            // of 1 m or less yields no points.
            if (commonStart < 0) commonStart = 0;
            if (commonEnd - commonStart <= 1.0)
                return result;

            result.GridOffsetFromBeacon = dStartP - d0P + commonStart;

            // Truncation drops the final fractional metre. In the example above, 3479.1 gives 3479
            // points.
            int numPoints = (int)(commonEnd - commonStart);
            // These base times make both laps' elapsed time read zero at the first compared metre.
            double baseTimeP = Interpolate(dStartP + commonStart, lapP.dists, lapP.times);
            double baseTimeRef = Interpolate(dStartRef + commonStart, lapRef.dists, lapRef.times);

            for (int i = 0; i < numPoints; i++)
            {
                // The same relative distance r is added to each lap's own start, so both laps are
                // sampled at matching distances.
                double r = commonStart + i;
                double d_abs_P = dStartP + r;
                double d_abs_Ref = dStartRef + r;

                double timeAtPointP = Interpolate(d_abs_P, lapP.dists, lapP.times);
                double timeAtPointRef = Interpolate(d_abs_Ref, lapRef.dists, lapRef.times);

                // Only the time difference is cast to float before dividing by timeBase, which
                // gives seconds.
                float mainLap = (float)(timeAtPointP - baseTimeP) / timeBaseP;
                float refLap = (float)(timeAtPointRef - baseTimeRef) / timeBaseRef;
                float delta = refLap - mainLap;

                result.Points.Add(new DeltaTPoint
                {
                    Distance = i,
                    TimeDelta = delta,
                    MainLapTime = (float)(timeAtPointP - baseTimeP)
                });
            }

            return result;
        }

        /// <summary>
        /// Trapezoidal integration: each step adds the mean of two adjacent speeds times the
        /// elapsed seconds, with distance 0 at the first sample. Fewer than two samples returns an
        /// all-zero array of that length.
        /// </summary>
        public static double[] IntegrateSpeed(Canal vCh, float timeBase)
        {
            int numPoints = (int)vCh.getCantMuestras();
            double[] dist = new double[numPoints];
            if (numPoints < 2) return dist;

            float[] velocidades = vCh.getMuestras();
            float[] tiempos = vCh.getTiempos();
            dist[0] = 0;
            for (int i = 0; i < numPoints - 1; i++)
            {
                // Raw time difference divided by timeBase gives seconds.
                double dt = (tiempos[i + 1] - tiempos[i]) / timeBase;
                // Dividing by 3.6 converts km/h to m/s, so the distances come out in metres.
                double avgVel = (velocidades[i] + velocidades[i + 1]) / 2.0 / 3.6;
                dist[i + 1] = dist[i] + (avgVel * dt);
            }
            return dist;
        }

        /// <summary>
        /// Keeps the samples whose distance lies inside [dStart, dEnd] and is strictly greater than
        /// the last kept distance. This drops samples taken while standing still, such as 10, 10,
        /// 11 becoming 10, 11. The result is therefore strictly ascending, as Array.BinarySearch in
        /// Interpolate requires.
        /// </summary>
        public static (double[] dists, double[] times) ExtractMonotonicLap(double[] allDists, double[] allTimes, double dStart, double dEnd)
        {
            var dList = new List<double>();
            var tList = new List<double>();
            double lastDist = double.MinValue;

            for (int i = 0; i < allDists.Length; i++)
            {
                double d = allDists[i];
                if (d >= dStart && d <= dEnd)
                {
                    if (d > lastDist)
                    {
                        dList.Add(d);
                        tList.Add(allTimes[i]);
                        lastDist = d;
                    }
                }
            }
            return (dList.ToArray(), tList.ToArray());
        }

        /// <summary>
        /// Linear lookup of y at x. xArray must be ascending and the same length as yArray. An
        /// empty table returns 0, and x outside the table is clamped to the first or last y.
        /// </summary>
        public static double Interpolate(double x, double[] xArray, double[] yArray)
        {
            int n = xArray.Length;
            if (n == 0) return 0;
            if (x <= xArray[0]) return yArray[0];
            if (x >= xArray[n - 1]) return yArray[n - 1];

            // A miss returns the complement of the next larger index, so ~idx - 1 is the segment
            // start. For xArray {0,10,20} and x = 15, the search gives ~2, so idx becomes 1, and
            // the result is halfway between y[1] and y[2].
            int idx = Array.BinarySearch(xArray, x);
            if (idx < 0) idx = ~idx - 1;

            if (idx < 0) return yArray[0];
            if (idx >= n - 1) return yArray[n - 1];

            double x1 = xArray[idx];
            double x2 = xArray[idx + 1];
            double y1 = yArray[idx];
            double y2 = yArray[idx + 1];

            // Guards against dividing by a zero-width segment when two x values are almost equal.
            if (Math.Abs(x2 - x1) < 1e-9) return y1;
            return y1 + (y2 - y1) * (x - x1) / (x2 - x1);
        }
    }
}
