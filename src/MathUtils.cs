/*
 * Static numeric helpers over double arrays: exponential and simple moving averages, MACD, RSI,
 * average price moves and true range, running extremes, least-squares line fits and in-place
 * reversal. It also holds two trading simulations driven by a windowed mean, and first-order low-
 * and high-pass filter objects. Most array functions return a new array of the input's length.
 * They fill the leading entries they cannot compute by copying a neighbouring result, so several
 * assume at least two samples or more samples than the period. The only state kept between calls
 * lives inside the filter instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CSampler_Pro
{
    public class MathUtils
    {
        public enum OPERATION
        {
            MOVING_AVERAGE,
            ADDITION,
            SUBTRACTION,
            MULTIPLICATION,
            DIVISION,
            ABS,
            LPF,
            HPF
        }
        /// <summary>
        /// BUY_ORDER is pinned to -3, so the members run -3 to 3 with NONE at 0. Sim_MA_Percentage
        /// writes these numbers into its output when STATE is requested.
        /// </summary>
        public enum STRATEGY_MA_PERCENTAGE_STATE
        {
            BUY_ORDER = -3,
            WAIT_BUY_ORDER,
            ESTIMATING_BUY_PRICE,
            NONE,
            ESTIMATING_SELL_PRICE,
            WAIT_SELL_ORDER,
            SELL_ORDER
        }
        /// <summary>
        /// Chooses which Sim_MA_Percentage series is returned. ORDER_PRICE is handled by the
        /// default branch, which outputs the current order or estimated price.
        /// </summary>
        public enum STRATEGY_MA_PERCENTAGE_OUTPUT
        {
            STATE,
            ORDER_PRICE,
            PERCENTAGE
        }
        public class OperationSetting
        {
            public MathUtils.OPERATION operation;
            public List<string> chList;
            public List<double> value;
            public List<string> filename;
        }
        /// <summary>
        /// Each array has one entry per input price, because every step of CalculateMACD keeps the
        /// input length.
        /// </summary>
        public class MACDResult
        {
            public double[] EMAShort { get; set; }
            public double[] EMALong { get; set; }
            public double[] MACDLine { get; set; }
            public double[] SignalLine { get; set; }
            public double[] Histogram { get; set; }
        }

        /// <summary>
        /// Exponential moving average seeded with the first sample, so element 0 is data[0]. An
        /// empty array throws on that index.
        /// </summary>
        public static double[] CalculateEMA(double[] data, int period)
        {
            double[] ema = new double[data.Length];
            // Weight of each new sample. For example, period 9 gives 2 / 10 = 0.2.
            double smoothing = 2.0 / (period + 1);
            ema[0] = data[0];
            for (int i = 1; i < data.Length; i++)
            {
                ema[i] = ((data[i] - ema[i - 1]) * smoothing) + ema[i - 1];
            }
            return ema;
        }

        /// <summary>
        /// Both EMAs come from the same prices, so the Zip calls pair equal-length arrays and the
        /// results stay aligned index by index.
        /// </summary>
        public static MACDResult CalculateMACD(double[] closingPrices, int shortEMA, int longEMA, int signalEMA)
        {
            // Calculate the short EMA
            double[] emaShort = CalculateEMA(closingPrices, shortEMA);

            // Calculate the long EMA
            double[] emaLong = CalculateEMA(closingPrices, longEMA);

            // Calculate the MACD line
            double[] macdLine = emaShort.Zip(emaLong, (s, l) => s - l).ToArray();

            // Calculate the signal line (EMA of the MACD line)
            double[] signalLine = CalculateEMA(macdLine, signalEMA);

            // Calculate the histogram
            double[] histogram = macdLine.Zip(signalLine, (m, s) => m - s).ToArray();

            return new MACDResult
            {
                EMAShort = emaShort,
                EMALong = emaLong,
                MACDLine = macdLine,
                SignalLine = signalLine,
                Histogram = histogram
            };
        }
        /// <summary>
        /// Sliding-window mean: entry k is the mean of gains[k..k+period-1]. For example, {1, 2, 3,
        /// 4} with period 2 gives {1.5, 2.5, 3.5}. period must not exceed the array length.
        /// </summary>
        public static double[] CalculateAverageGains(double[] gains, int period)
        {
            double[] averageGains = new double[gains.Length - period + 1];
            double sum = 0;
            for (int i = 0; i < period; i++)
            {
                sum += gains[i];
            }
            averageGains[0] = sum / period;

            // The running sum drops the oldest value and adds the newest, so each step costs O(1).
            for (int i = period; i < gains.Length; i++)
            {
                sum -= gains[i - period];
                sum += gains[i];
                averageGains[i - period + 1] = sum / period;
            }

            return averageGains;
        }

        /// <summary>
        /// Same sliding-window mean as CalculateAverageGains, applied to losses.
        /// </summary>
        public static double[] CalculateAverageLosses(double[] losses, int period)
        {
            double[] averageLosses = new double[losses.Length - period + 1];
            double sum = 0;
            for (int i = 0; i < period; i++)
            {
                sum += losses[i];
            }
            averageLosses[0] = sum / period;

            for (int i = period; i < losses.Length; i++)
            {
                sum -= losses[i - period];
                sum += losses[i];
                averageLosses[i - period + 1] = sum / period;
            }

            return averageLosses;
        }

        /// <summary>
        /// RSI with simple (not smoothed) averages. Output index i+period holds the RSI of the
        /// window of changes ending at price i+period, and the first period entries stay 0.
        /// </summary>
        public static double[] CalculateRSI(double[] closingPrices, int period)
        {
            double[] gains = new double[closingPrices.Length - 1];
            double[] losses = new double[closingPrices.Length - 1];
            double[] rsi;

            // Compute gains and losses
            for (int i = 1; i < closingPrices.Length; i++)
            {
                double change = closingPrices[i] - closingPrices[i - 1];
                // Each change goes to only one of the two arrays, and the other keeps 0 at that
                // index. A zero change counts as a gain of 0.
                if (change >= 0)
                {
                    gains[i - 1] = change;
                }
                else
                {
                    losses[i - 1] = Math.Abs(change);
                }
            }

            // Calculate average gains and losses
            var gainsArray = gains.ToArray();
            var lossesArray = losses.ToArray();
            double[] averageGains = CalculateAverageGains(gainsArray, period);
            double[] averageLosses = CalculateAverageLosses(lossesArray, period);

            // Calculate relative strength
            double[] relativeStrength = new double[closingPrices.Length];
            // averageLosses has closingPrices.Length - period entries, which fill indices period
            // to Length-1.
            for (int i = 0; i < averageLosses.Length; i++)
            {
                if (averageLosses[i] != 0)
                {
                    relativeStrength[i + period] = averageGains[i] / averageLosses[i];
                }
                else
                {
                    // No losses in the window gives infinite relative strength, which the formula
                    // below turns into RSI 100.
                    relativeStrength[i + period] = double.PositiveInfinity;
                }
            }

            // Calculate RSI
            rsi = new double[relativeStrength.Length];
            // Example: average gain 2 and average loss 1 give RS 2, so RSI is 100 - 100/3 ≈ 66.7.
            // Entries with RS 0 give 0.
            for (int i = 0; i < rsi.Length; i++)
            {
                rsi[i] = 100 - (100 / (1 + relativeStrength[i]));
            }

            return rsi;
        }

        /// <summary>
        /// For each index, averages the absolute price changes ending at the samples before it.
        /// Index 0 takes index 1's value, so at least two prices are needed.
        /// </summary>
        public static double[] CalculateAverageMoves(double[] closePrices, int period)
        {
            double[] atrRes = new double[closePrices.Length];
            for (int i = 1; i < closePrices.Length; i++)
            {
                double trSum = 0;
                for (int j = i - period; j < i; j++)
                {
                    // j = 0 is skipped because it has no previous sample. At i = 1 nothing
                    // qualifies, so the first two entries are 0.
                    if (j > 0)
                    {
                        double tr = Math.Abs(closePrices[j] - closePrices[j - 1]);
                        trSum += tr;
                    }
                }
                // Before a full window exists, the sum is divided by i instead of period.
                if (i < period)
                    atrRes[i] = trSum / i;
                else
                    atrRes[i] = trSum / period;
            }
            atrRes[0] = atrRes[1];
            return atrRes;
        }
        /// <summary>
        /// Mean absolute change across a lag of period samples. For example, {1, 3, 2, 6} with
        /// period 2 averages |2-1| and |6-3| to get 2.
        /// </summary>
        public static double CalculateAverageMove(double[] closePrices, int period)
        {
            double value = 0;
            for (int i = period; i < closePrices.Length; i++)
            {
                double tr = Math.Abs(closePrices[i] - closePrices[i - period]);
                value += tr;
            }
            return value / (closePrices.Length - period);
        }
        /// <summary>
        /// Average true range over bars 1..period only, each bar measured against the previous
        /// close. The arrays need more than period entries.
        /// </summary>
        public static double CalculateAverageMoveATR(double[] highPrices, double[] lowPrices, double[] closePrices, int period)
        {
            double trSum = 0;
            // Calculate TR for each period
            for (int i = 1; i <= period; i++)
            {
                // True range is the largest of high-low, |high-previous close| and |low-previous
                // close|.
                double tr = Math.Max(highPrices[i] - lowPrices[i], Math.Abs(highPrices[i] - closePrices[i - 1]));
                tr = Math.Max(tr, Math.Abs(lowPrices[i] - closePrices[i - 1]));

                trSum += tr;
            }

            // Calculate the average of TR values
            double averageTR = trSum / period;
            return averageTR;
        }
        /// <summary>
        /// Forward-looking mean: ma[k] averages closingPrices[k .. min(k+period, n)-1]. Near the
        /// end the window shrinks and the divisor shrinks with it. For example, with n = 5 and
        /// period 3, ma[3] is the mean of samples 3 and 4.
        /// </summary>
        public static double[] CalculateMovingAverageInitial(double[] closingPrices, int period)
        {
            double[] ma = new double[closingPrices.Length];

            for (int i = period; i < closingPrices.Length + period; i++)
            {
                double sum = 0;
                for (int j = i - period; j < i; j++)
                {
                    if (j < closingPrices.Length)
                    {
                        sum += closingPrices[j];
                    }
                }
                if (i < closingPrices.Length)
                {
                    ma[i - period] = sum / period;
                }
                else
                {
                    // This divisor equals the number of samples still inside the array for this
                    // window.
                    ma[i - period] = sum / (closingPrices.Length + period - i);
                }
            }

            return ma;
        }
        /// <summary>
        /// Centred mean: ma[k] averages the window that starts period - adjust samples before k and
        /// ends adjust - 1 samples after it. For example, period 4 averages samples k-2 to k+1.
        /// Windows are clipped at both ends.
        /// </summary>
        public static double[] CalculateMovingAverageCenter(double[] closingPrices, int period)
        {
            double[] ma = new double[closingPrices.Length];
            int adjust = period / 2;
            for (int i = adjust; i < closingPrices.Length + adjust; i++)
            {
                double sum = 0;

                for (int j = i - period; j < i; j++)
                {
                    if (j >= 0 && j < closingPrices.Length)
                    {
                        sum += closingPrices[j];
                    }
                }
                // In the leading part, exactly i samples of the window are in range, so i is the
                // divisor.
                if (i < period)
                {
                    ma[i - adjust] = sum / (adjust + (i - adjust));
                }
                else if( i < closingPrices.Length)
                {
                    ma[i - adjust] = sum / period;
                }
                else
                {
                    // In the trailing part, the window runs past the end, and period - (i - n)
                    // samples remain.
                    ma[i - adjust] = sum / (period - (i - closingPrices.Length));
                }
            }

            return ma;
        }
        /// <summary>
        /// Trailing mean of the period samples before i, not including sample i. For example,
        /// period 3 gives ma[4] = (c1+c2+c3)/3. Early entries average the i samples available.
        /// </summary>
        public static double[] CalculateMovingAverage(double[] closingPrices, int period)
        {
            double[] ma = new double[closingPrices.Length];

            for (int i = 1; i < closingPrices.Length; i++)
            {
                double sum = 0;
                for (int j = i - period; j < i; j++)
                {
                    if (j >= 0)
                    {
                        sum += closingPrices[j];
                    }
                }
                if (i >= period)
                    ma[i] = sum / period;
                else
                    ma[i] = sum / i;
            }
            // ma[1] is closingPrices[0], and index 0 copies it, so at least two prices are needed.
            ma[0] = ma[1];
            return ma;
        }
        /// <summary>
        /// Running maximum of everything up to each index. Index 0 copies index 1, which is the
        /// larger of the first two values, so at least two values are needed.
        /// </summary>
        public static double[] CalculateMaximum(double[] values)
        {
            double[] values_max = new double[values.Length];
            double max = values[0];
            for (int i = 1; i < values.Length; i++)
            {
                if (values[i] > max)
                {
                    max = values[i];
                }
                values_max[i] = max;
            }
            values_max[0] = values_max[1];
            return values_max;
        }
        /// <summary>
        /// Running minimum, mirroring CalculateMaximum, including the index 0 copy from index 1.
        /// </summary>
        public static double[] CalculateMinimum(double[] values)
        {
            double[] values_min = new double[values.Length];
            double min = values[0];
            for (int i = 1; i < values.Length; i++)
            {
                if (values[i] < min)
                {
                    min = values[i];
                }
                values_min[i] = min;
            }
            values_min[0] = values_min[1];
            return values_min;
        }

        /// <summary>
        /// Least-squares line through the points (index, value), with x = 0, 1, 2 and so on. For
        /// example, {1, 3, 5} gives slope 2 and intercept 1. With one sample the denominator is 0,
        /// so double division yields NaN or infinity.
        /// </summary>
        public static void CalculateLinearRegression(double[] data, out double slope, out double intercept)
        {
            int n = data.Length;
            double sumX = 0, sumY = 0, sumXY = 0, sumX2 = 0;

            for (int i = 0; i < n; i++)
            {
                sumX += i;
                sumY += data[i];
                sumXY += i * data[i];
                sumX2 += (double)i * i;
            }

            double meanX = sumX / n;
            double meanY = sumY / n;

            // These two expressions are n times the covariance and n times the variance of x,
            // written with sums.
            double slopeNumerator = sumXY - sumX * meanY;
            double slopeDenominator = sumX2 - sumX * meanX;

            slope = slopeNumerator / slopeDenominator;
            intercept = meanY - slope * meanX;
        }

        /// <summary>
        /// Evaluates slope·i + intercept for i = 0..length-1, matching the index-based x of the
        /// regressions.
        /// </summary>
        public static double[] GenerateTrendLine(int length, double slope, double intercept)
        {
            double[] trendLine = new double[length];
            for (int i = 0; i < length; i++)
            {
                trendLine[i] = slope * i + intercept;
            }
            return trendLine;
        }
        /// <summary>
        /// Fits only the inclusive range startIndex..endIndex, but x stays the absolute index. The
        /// intercept therefore refers to index 0, and GenerateTrendLine over the whole array draws
        /// the same line.
        /// </summary>
        public static void CalculateLinearRegression(double[] data, int startIndex, int endIndex, out double slope, out double intercept)
        {
            int n = endIndex - startIndex + 1;
            double sumX = 0, sumY = 0, sumXY = 0, sumX2 = 0;

            for (int i = startIndex; i <= endIndex; i++)
            {
                sumX += i;
                sumY += data[i];
                sumXY += i * data[i];
                sumX2 += (double)i * i;
            }

            double meanX = sumX / n;
            double meanY = sumY / n;

            double slopeNumerator = sumXY - sumX * meanY;
            double slopeDenominator = sumX2 - sumX * meanX;

            slope = slopeNumerator / slopeDenominator;
            intercept = meanY - slope * meanX;
        }
        /// <summary>
        /// Reverses the array in place and returns that same array. An odd-length array keeps its
        /// middle element in place.
        /// </summary>
        public static double[] Swap(double[] data)
        {
            for (int i = 0; i < data.Length / 2; i++)
            {
                double tmp = data[i];
                data[i] = data[data.Length - 1 - i];
                data[data.Length - 1 - i] = tmp;
            }
            return data;
        }
        /// <summary>
        /// Mean of samples[start .. start+period-1], clipped to the array. A negative start
        /// shortens the window, so start -2 with period 5 averages samples 0 to 2. A start past the
        /// end returns 0.
        /// </summary>
        private static double MovingAverage(double[] samples, int start, int period)
        {
            double sum = 0;
            if (start < 0)
            {
                period = period + start;
                start = 0;
            }

            if (start >= samples.Length)
            {
                return 0;
            }
            if (start+period > samples.Length)
            {
                period = samples.Length-start;
            }
            for (int i = start; i < start + period; i++)
            {
                double sample = samples[i];
                sum += sample;
            }
            sum = sum / period;
            return sum;
        }
        /// <summary>
        /// Alternates between two targets: a buy level at the windowed mean times (1 -
        /// percentage/100) and a sell level at the mean times (1 + percentage/100). The mean covers
        /// the period samples before the current bar. Each target is fixed once and held until the
        /// price reaches it. The output is the current target, or the previous output on bars with
        /// no target.
        /// </summary>
        public static double[] SimStrategy1(double[] data, int period, double percentage)
        {
            double[] result = new double[data.Length];
            bool enterSell = true;
            // -1 marks that no target is set yet. The bar after a target is hit computes a new
            // one.
            double enterValue = -1;

            for (int i = period; i < data.Length; i++)
            {
                double DATA = data[i];
                if (enterSell)
                {
                    if (enterValue == -1) // Estimate entering value
                    {
                        enterValue = MovingAverage(data, i - period, period) * ((1 - (percentage / 100))); // Calculate next value after MA
                    }
                    else if (DATA <= enterValue) // Entering when trade occurs
                    {
                        enterSell = false;
                        enterValue = -1;
                    }
                }
                else
                {
                    if (enterValue == -1) // Estimate entering value
                    {
                        enterValue = MovingAverage(data, i - period, period) * ((1 + (percentage / 100))); // Calculate next value after MA
                    }
                    else if (DATA >= enterValue) // Entering when trade occurs
                    {
                        enterSell = true;
                        enterValue = -1;
                    }
                }
                if (enterValue == -1)
                {
                    result[i] = result[i - 1];
                }
                else
                {
                    result[i] = enterValue;
                }
            }
            // The leading period entries copy result[period], so data must be longer than period.
            for (int i = 0; i < period; i++)
            {
                result[i] = result[period];
            }
            return result;
        }
        /// <summary>
        /// Per-bar state machine over a windowed mean MA. In the buy phase, a falling price under
        /// MA·(1-p%) with a rising MA arms a buy limit taken from buyOrder. In the held phase, a
        /// price at or above MA·(1+p%) and above the entry arms a sell limit taken from sellOrder.
        /// A drop below the entry times (1-p%) either cancels a pending limit or exits at that
        /// stop. percentageGain accumulates the percentage result of each exit.
        /// </summary>
        public static double[] Sim_MA_Percentage(double[] data, double[] buyOrder, double[] sellOrder, int period, double percentage, STRATEGY_MA_PERCENTAGE_OUTPUT output)
        {
            double[] result = new double[data.Length];
            bool enterSell = true;
            bool Wait = false;
            double enterValue = data[0];

            // enterSell true means no position is held and the machine is looking for a buy. Wait
            // true means a limit price in enterValue is pending.
            STRATEGY_MA_PERCENTAGE_STATE state = STRATEGY_MA_PERCENTAGE_STATE.NONE;

            double percentageGain = 0;
            double transactionPrice = 0;
            // Starts at 0, so on the first bar any positive MA counts as rising.
            double prevMA = 0;

            for (int i = period; i < data.Length; i++)
            {
                double DATA = data[i];

                double MA = MovingAverage(data, i - period, period); // Calculate MA

                // With percentage 2 and MA 100, minMA is 98 and maxMA is 102. minValue is the stop
                // level below the entry price, and it is 0 until the first buy.
                double minValue = transactionPrice * (1 - (percentage / 100));
                double minMA = MA * (1 - (percentage / 100));
                double maxMA = MA * (1 + (percentage / 100));

                if (enterSell)
                {
                    // A pending buy fills at its limit when the price falls to it, and is
                    // cancelled when the price climbs back above MA.
                    if (Wait)
                    {
                        state = STRATEGY_MA_PERCENTAGE_STATE.WAIT_BUY_ORDER;
                        if (DATA <= enterValue)
                        {
                            transactionPrice = enterValue;
                            enterSell = false;
                            Wait = false;
                            state = STRATEGY_MA_PERCENTAGE_STATE.BUY_ORDER;
                        }
                        else if (DATA > MA)
                        {
                            Wait = false;
                            state = STRATEGY_MA_PERCENTAGE_STATE.ESTIMATING_BUY_PRICE;
                        }
                    }
                    else
                    {
                        if (prevMA < MA && DATA <= minMA)
                        {
                            Wait = true;
                            // The limit sits percentage/200 above the buyOrder value, which is 1%
                            // for percentage 2, but never above the current price.
                            enterValue = (buyOrder[i] * (1 + (percentage / 200)));
                            if (enterValue > DATA)
                            {
                                enterValue = DATA;
                            }
                            state = STRATEGY_MA_PERCENTAGE_STATE.WAIT_BUY_ORDER;
                        }
                        else
                        {
                            enterValue = minMA;
                            state = STRATEGY_MA_PERCENTAGE_STATE.ESTIMATING_BUY_PRICE;
                        }
                    }
                }
                else
                {
                    // Stop branch: the price is below entry × (1 - p%).
                    if (DATA < minValue)
                    {
                        if (Wait)
                        {
                            Wait = false;
                            state = STRATEGY_MA_PERCENTAGE_STATE.ESTIMATING_SELL_PRICE;
                        }
                        else
                        {
                            double tmp = ((DATA - transactionPrice) / transactionPrice) * 100;
                            // The exit is taken only if the loss is at most twice percentage.
                            // Larger drops keep the position and go back to estimating a sell at
                            // maxMA.
                            if (-1 * tmp <= (percentage * 2))
                            {
                                enterValue = minValue;
                                percentageGain += tmp;
                                enterSell = true;
                                state = STRATEGY_MA_PERCENTAGE_STATE.SELL_ORDER;
                            }
                            else
                            {
                                enterValue = maxMA;
                                state = STRATEGY_MA_PERCENTAGE_STATE.ESTIMATING_SELL_PRICE;
                            }
                        }
                    }
                    else
                    {
                        // A pending sell fills at its limit when the price reaches it. For
                        // example, a buy at 100 and a sell at 104 add 4 to percentageGain. The
                        // sell is cancelled when the price falls under MA.
                        if (Wait)
                        {
                            state = STRATEGY_MA_PERCENTAGE_STATE.WAIT_SELL_ORDER;
                            if (DATA >= enterValue)
                            {
                                percentageGain += (enterValue - transactionPrice) / transactionPrice * 100;

                                enterSell = true;
                                Wait = false;
                                state = STRATEGY_MA_PERCENTAGE_STATE.SELL_ORDER;
                            }
                            else if (DATA < MA)
                            {
                                Wait = false;
                                state = STRATEGY_MA_PERCENTAGE_STATE.ESTIMATING_SELL_PRICE;
                            }
                        }
                        else
                        {
                            if (DATA >= maxMA)
                            {
                                if (DATA > transactionPrice)
                                {
                                    Wait = true;
                                    // The limit sits percentage/200 below the sellOrder value, but
                                    // never below the current price.
                                    enterValue = (sellOrder[i] * (1 - (percentage / 200)));
                                    if (enterValue < DATA)
                                    {
                                        enterValue = DATA;
                                    }
                                    state = STRATEGY_MA_PERCENTAGE_STATE.WAIT_SELL_ORDER;
                                }
                                else
                                {
                                    enterValue = maxMA;
                                    state = STRATEGY_MA_PERCENTAGE_STATE.ESTIMATING_SELL_PRICE;
                                }
                            }
                            else
                            {
                                enterValue = maxMA;
                                state = STRATEGY_MA_PERCENTAGE_STATE.ESTIMATING_SELL_PRICE;
                            }
                        }
                    }
                }
                // Only one series is recorded per run, as chosen by output.
                switch (output)
                {
                    case STRATEGY_MA_PERCENTAGE_OUTPUT.STATE:
                        result[i] = (double)state;
                        break;
                    case STRATEGY_MA_PERCENTAGE_OUTPUT.PERCENTAGE:
                        result[i] = percentageGain;
                        break;
                    default:
                        result[i] = enterValue;
                        break;
                }
                prevMA = MA;
            }
            // The leading period entries copy result[period], so data must be longer than period.
            for (int i = 0; i < period; i++)
            {
                result[i] = result[period];
            }
            return result;

        }

        /// <summary>
        /// Exponential smoothing filter. Its state is the last output, seeded from the constructor
        /// value so it does not ramp up from zero.
        /// </summary>
        public class LowPassFilter
        {
            private double alpha;
            private double filteredValue;

            public LowPassFilter(int sampling, int cutoff, double value)
            {
                double samplingPeriod = 1.0 / sampling;
                double cutoffPeriod = 1.0 / cutoff; // Convert cutoff frequency to period

                // With Ts = 1/sampling and Tc = 1/cutoff, alpha = Ts/(Ts+Tc). For example,
                // sampling 100 and cutoff 10 give 0.01/0.11 ≈ 0.091. The cap at 0.5 limits how far
                // one sample can move the output.
                alpha = samplingPeriod / (samplingPeriod + cutoffPeriod);
                if (alpha > 0.5)
                {
                    alpha = 0.5;
                }
                filteredValue = value;
            }

            public void Reset(double value)
            {
                filteredValue = value;
            }

            /// <summary>
            /// Each call moves the output a fraction alpha of the way toward the input and keeps
            /// the result for the next call.
            /// </summary>
            public double Filter(double input)
            {
                filteredValue = alpha * input + (1 - alpha) * filteredValue;
                return filteredValue;
            }
        }

        /// <summary>
        /// First-order high-pass filter built on the same alpha formula and 0.5 cap as
        /// LowPassFilter. Input and output state start at 0.
        /// </summary>
        public class HighPassFilter
        {
            private double alpha;
            private double previousInput;
            private double previousOutput;

            public HighPassFilter(int sampling, int cutoff)
            {
                double samplingPeriod = 1.0 / sampling;
                double cutoffPeriod = 1.0 / cutoff; // Convert cutoff frequency to period

                alpha = samplingPeriod / (samplingPeriod + cutoffPeriod);
                if (alpha > 0.5)
                {
                    alpha = 0.5;
                }
                previousInput = 0;
                previousOutput = 0;
            }

            public void Reset()
            {
                previousInput = 0;
                previousOutput = 0;
            }

            public double Filter(double input)
            {
                // A constant input decays away geometrically. With alpha 0.5 and input 1 every
                // time, the outputs are 0.5, 0.25, 0.125 and so on.
                double output = alpha * (previousOutput + input - previousInput);
                previousInput = input;
                previousOutput = output;
                return output;
            }
        }
    }
}
