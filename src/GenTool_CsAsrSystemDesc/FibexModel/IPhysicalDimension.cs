/*
 * A physical dimension given as optional exponents of the seven SI base quantities.
 */
using System;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
        public interface IPhysicalDimension : INamedElement
        {
            /// <summary>
            /// Worked example: velocity has LengthExp 1 and TimeExp -1, with every other exponent 0
            /// or null.
            /// </summary>
            System.Nullable<Double> LengthExp
            {
                get;
                set;
            }

            /// <summary>
            /// Doubles rather than integers, so fractional exponents can be stored.
            /// </summary>
            System.Nullable<Double> MassExp
            {
                get;
                set;
            }

            System.Nullable<Double> TimeExp
            {
                get;
                set;
            }

            System.Nullable<Double> CurrentExp
            {
                get;
                set;
            }

            System.Nullable<Double> TemperatureExp
            {
                get;
                set;
            }

            System.Nullable<Double> MolarAmountExp
            {
                get;
                set;
            }

            System.Nullable<Double> LuminousIntensityExp
            {
                get;
                set;
            }
        }
}
