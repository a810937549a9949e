using System;
using System.Collections.Generic;
using Torvomex.SIDataTypes;

namespace Torvomex.Library
{
    //    ReSharper disable LocalizableElement

    /// <summary>
    /// Class for Least Squares fitting of a linear function to consumed data sets
    /// and some of its characteristics which can be determined. Base class for
    /// more specific linear fit (y = ax + b) class.
    /// </summary>
    public abstract class aLSQfit
    {
        protected List<double>  _X;
        protected List<double>  _Y;
        /// <summary>
        /// Cache flag: Add and Clear reset it so the next property read refits the line.
        /// </summary>
        protected bool          _isCalculated;
        protected ulong         _count;

        protected abstract void ClearResults();
        protected abstract void DoCalculation();

        /// <summary>
        /// Least squares on straight lines base constructor
        /// </summary>
        protected aLSQfit()
        {
            _X = new List<double>();
            _Y = new List<double>();
            _isCalculated = false;
            _count = 0;
        }

        /// <summary>
        /// Number of ordered pairs in the fit
        /// </summary>
        public ulong Count => _count;

        /// <summary>
        /// Add a single ordered pair to the current data
        /// </summary>
        /// <param name="x">the independent, or exposure variable</param>
        /// <param name="y">the dependent, or response variable</param>
        public void Add(double x, double y)
        {
            _isCalculated = false;

            _X.Add(x);
            _Y.Add(y);
            _count = (ulong)_X.Count;
        }

        /// <summary>
        /// Add arrays of ordered pairs to current data
        /// </summary>
        /// <param name="x">the independent, or exposure variable</param>
        /// <param name="y">the dependent, or response variable</param>
        public void Add( double[] x, double[] y)
        {
            _isCalculated = false;

            // Lengths are checked before anything is added, so a mismatch leaves the data
            // unchanged.
            if (x.Length == y.Length)
            {
                for (int i = 0; i < x.Length; i++)
                {
                    _X.Add(x[i]);
                    _Y.Add(y[i]);
                }
                _count = (ulong)_X.Count;
            }
            else
                throw new ArgumentException("X and Y data arrays have different lengths.");
        }

        /// <summary>
        /// Clear the current data sets
        /// </summary>
        public void Clear()
        {
            _isCalculated = false;
            _X.Clear();
            _Y.Clear();
            _count = 0;
        }
    }

    /// <summary>
    /// Least Squares fit of straight line y=ax + b - pure double values
    /// </summary>
    public class LSQfitLinear : aLSQfit
    {
        private double m_slope;
        private double m_offset;
        private double m_slopeErr;
        private double m_offsetErr;
        private bool m_zeroOffset;


        /// <summary>
        /// Basic constructor zeros any previously calculated values
        /// </summary>
        public LSQfitLinear()
        {
            m_slope = 0.0;
            m_offset = 0.0;
        }

        /// <summary>
        /// The slope of the best fit line.
        /// </summary>
        public double Slope
        {
            get
            {
                DoCalculation();
                return m_slope;
            }
        }

        /// <summary>
        /// The y-axis offset of the best fit line (y-intercept).
        /// </summary>
        public double Offset
        {
            get
            {
                DoCalculation();
                return m_offset;
            }
        }

        /// <summary>
        /// The uncertainty associated with the slope of the best fit line.
        /// </summary>
        public double SlopeUncertainty
        {
            get
            {
                DoCalculation();
                return m_slopeErr;
            }
        }

        /// <summary>
        /// The uncertainty associated with the offset of the best fit line.
        /// </summary>
        public double OffsetUncertainty
        {
            get
            {
                DoCalculation();
                return m_offsetErr;
            }
        }

        /// <summary>
        /// Flag possibility that the linear fit should pass through the origin
        /// </summary>
        public bool ZeroOffset
        {
            get => m_zeroOffset;
            set { m_zeroOffset = value; _isCalculated = false; }
        }

        /// <summary>
        /// Evaluates an expression to find a y value corresponding to a given x value for the line of best fit.
        /// </summary>
        public double Yfrom(double x)
        {
            DoCalculation();
            return m_slope * x + m_offset;
        }

        /// <summary>
        /// Evaluates an expression to find an x value corresponding to a given y value for the line of best fit.
        /// </summary>
        public double Xfrom(double y)
        {
            DoCalculation();
            // A zero slope gives infinity or NaN.
            return (y - m_offset) / m_slope;
        }

        protected override void ClearResults()
        {
            m_slope  = 0.0;
            m_offset = 0.0;
            m_slopeErr  = 0.0;
            m_offsetErr = 0.0;
        }

        protected override void DoCalculation()
        {
            // Results are recalculated only after the data has changed since the last fit.
            if (_isCalculated) return;

            ClearResults();

            if (_X.Count > 0)
            {
                double    sum_X;
                double    sum_Y;
                double    sum_XY;
                double    sum_X2;
                ulong   count;
                double[] _x = _X.ToArray();
                double[] _y = _Y.ToArray();

                sum_X = 0.0;
                sum_Y = 0.0;
                sum_XY = 0.0;
                sum_X2 = 0.0;

                count = (ulong)_X.Count;
                _count = count;

                for (ulong i = 0; i != _count; i++)
                {
                    sum_X += _x[i];
                    sum_Y += _y[i];
                    sum_XY += _x[i] * _y[i];
                    sum_X2 += _x[i] * _x[i];
                }

                if (m_zeroOffset)
                {
                    // Through the origin: slope = Σxy/Σx², and the offset stays 0.
                    m_slope = sum_XY / sum_X2;
                }
                else
                {
                    // Closed-form least squares: slope = (nΣxy − ΣxΣy)/(nΣx² − (Σx)²). If all x
                    // are equal the denominator is zero and the result is NaN or infinity.
                    m_slope = (count * sum_XY - sum_X * sum_Y) / (count * sum_X2 - sum_X * sum_X);
                    // Offset = mean(y) − slope·mean(x). For points (0,1),(1,3) the slope is 2 and
                    // the offset is 1.
                    m_offset = sum_Y / count - m_slope * sum_X / count;
                }

                double reside = 0.0;
                double sumSqr = 0.0;
                // Uncertainties need n−2 degrees of freedom, so with two or fewer points they stay
                // at zero.
                if (count > 2)
                {
                    for (ulong i = 0; i < _count; i++)
                    {
                        reside = _y[i] - m_slope * _x[i] - m_offset;
                        sumSqr += reside * reside;
                    }

                    // Residual standard error: the square root of the sum of squared residuals
                    // divided by (n−2), or by (n−1) through the origin, where only the slope is
                    // fitted.
                    reside = Math.Sqrt(sumSqr / (double)(count - (m_zeroOffset ? 1UL : 2UL)));

                    double Delta = m_zeroOffset ? count * sum_X2 : (count * sum_X2 - sum_X * sum_X);

                    // σ_slope = s·√(n/Δ) and σ_offset = s·√(Σx²/Δ), where Δ is the slope
                    // denominator; through the origin σ_slope = s/√Σx² and the offset has none.
                    m_slopeErr = reside * Math.Sqrt(count / Delta);
                    if (!m_zeroOffset)
                        m_offsetErr = reside * Math.Sqrt(sum_X2 / Delta);
                }
            }

            _isCalculated = true;
        }
    }
}
