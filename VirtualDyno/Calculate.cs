using System;

namespace VirtualDyno {
    class Calculate {
        private static string _DebugCalculateHP = "";
        public static string DebugCalculateHP {
            get { return Calculate._DebugCalculateHP; }
         }
        public Calculate() {

        }

        /// <summary>
        /// Calculate an approximate MPH based on tire size, gear ratio and engine rpm
        /// </summary>
        /// <param name="EngineRPM">RPM</param>
        /// <param name="TransmissionRatio">Transmission gear ratio</param>
        /// <param name="FinalDriveRatio">Final drive ratio of the transmission</param>
        /// <param name="TireDiameter">Tire diameter in inches</param>
        /// <returns>MPH</returns>
        public static double MPH(double EngineRPM, double TransmissionRatio, double FinalDriveRatio, double TireDiameter) {
            // 336 is about 63360 inches per mile / 60 / π. Example: 3000 rpm, a 26 inch tire and
            // 1.0 × 3.73 gearing give 78000 / 1253.28 ≈ 62.2 mph. A zero ratio yields Infinity.
            return (EngineRPM * TireDiameter) / (1 * TransmissionRatio * FinalDriveRatio * 336);
        }


        /// <summary>
        /// Calculate HP at the rear wheels based on speed, acceleration and weight
        /// </summary>
        /// <param name="TotalWeight">Total weight of the vehicle in pounds</param>
        /// <param name="CurrentEngineRPM">the current engine rpm</param>
        /// <param name="PrevEngineRPM">the last recorded engine rpm</param>
        /// <param name="CurrentTime">the current amount of time from the begining of the run</param>
        /// <param name="PrevTime">The last recorded time from the begining of the run</param>
        /// <param name="TireDiameter">Tire diamter in inches</param>
        /// <param name="TransmissionRatio">Transmission gear ratio</param>
        /// <param name="FinalGearRatio">The final drive ratio of the transmission</param>
        /// <returns>HP</returns>
        public static double Horsepower(double TotalWeight, double CurrentEngineRPM, double PrevEngineRPM, double CurrentTime, double PrevTime, 
            double TireDiameter, double TransmissionRatio, double FinalGearRatio) { 

            return Calculate.Horsepower(TotalWeight, CurrentEngineRPM, PrevEngineRPM, CurrentTime, PrevTime, TireDiameter, TransmissionRatio, FinalGearRatio, ref _DebugCalculateHP); 
        }
        public static double Horsepower(double TotalWeight, double CurrentEngineRPM, double PrevEngineRPM, double CurrentTime, double PrevTime, 
            double TireDiameter, double TransmissionRatio, double FinalGearRatio, ref string DebugString) {
            // The expression simplifies to 336 * ratio / TireDiameter, the engine rpm per mph
            // implied by MPH. For ratio 3.73 and a 26 inch tire that is about 48.2.
            double speed = 3000 / ((3000 * (TireDiameter/2)) / ((TransmissionRatio * FinalGearRatio) * 168)); // inches per minute
            DebugString = "speed = 3000 / (3000 * (TireDiameter / 2) / (TransmissionRatio * FinalGearRatio * 168))" + Environment.NewLine;
            DebugString = DebugString + "speed = " + speed.ToString() + Environment.NewLine + Environment.NewLine;
            

            // Squares the mph to ft/s factor (5280/3600), so a mph-squared term becomes (ft/s)
            // squared.
            double a = Math.Pow((double)5280/3600, 2.00);
            // Weight in pounds divided by g (32.17 ft/s²) gives mass in slugs.
            double b = (TotalWeight / 32.17);
            double c = Math.Pow(speed, 2.00);
            // This is the rpm rate of change per unit of time. Equal CurrentTime and PrevTime
            // divide by zero and give Infinity or NaN, not an exception.
            double d = (CurrentEngineRPM - PrevEngineRPM) / (CurrentTime - PrevTime);

            // This is the mean engine rpm of the interval, pre-divided by 550 ft·lb/s per
            // horsepower.
            double e = ((CurrentEngineRPM + PrevEngineRPM) / 2.0) / 550;

            DebugString = DebugString + "a = System.Math.Pow(((double)5280 / (double)3600),2.00)" + Environment.NewLine;
            DebugString = DebugString + "a = " + a.ToString() + Environment.NewLine + Environment.NewLine;

            DebugString = DebugString + "b = (TotalWeight / (double)32.17)" + Environment.NewLine;
            DebugString = DebugString + "b = " + b.ToString() + Environment.NewLine + Environment.NewLine;

            DebugString = DebugString + "c = System.Math.Pow(speed,2.00)" + Environment.NewLine;
            DebugString = DebugString + "c = " + c.ToString() + Environment.NewLine + Environment.NewLine;

            DebugString = DebugString + "b/c = " + (b / c).ToString() + Environment.NewLine + Environment.NewLine;   

            DebugString = DebugString + "d = (CurrentEngineRPM - PrevEngineRPM) / (CurrentTime - PrevTime)" + Environment.NewLine;
            DebugString = DebugString + "d = " + d.ToString() + Environment.NewLine + Environment.NewLine;

            DebugString = DebugString + "e = ((CurrentEngineRPM + PrevEngineRPM)/(double)2.0) / (double)550" + Environment.NewLine;
            DebugString = DebugString + "e = " + e.ToString() + Environment.NewLine + Environment.NewLine;

            // The trace text is built from the same terms, so a change to a formula above needs a
            // matching change to its trace line.
            return a * (b / c) * d * e;

        }

        public static double Horsepower2(double TotalWeight, double CurrentEngineRPM, double PrevEngineRPM, double CurrentTime, double PrevTime,
            double TireDiameter, double TransmissionRatio, double FinalGearRatio, double AtmosphereTemp, double Barometer,
            double DragCoefficient, double FrontalAreaSQFT, ref string DebugString) {


            double SaeCorrectionFactor = (1.18 * ((29.235/Barometer) * Math.Sqrt((AtmosphereTemp + 459.67) / 536.67))) - 0.18;
            SaeCorrectionFactor = 1.18 * (990 /(Barometer * 33.86) * Math.Sqrt((5.0/9 * (AtmosphereTemp-32) + 273)/298)) - 0.18;

            // Adding 459.67 converts Fahrenheit to Rankine, so AtmosphereTemp is taken in °F and
            // Barometer in the unit the 0.0412236 factor expects.
            double density = 0.0412236 * Barometer / (AtmosphereTemp + 459.67);
            // Divides by 24 to turn the diameter in inches into a radius in feet.
            double R = TireDiameter / 24;
            double a = (CurrentEngineRPM - PrevEngineRPM) * Math.PI * TireDiameter * 4.3153245 * Math.Pow(10,-5)/ (TransmissionRatio * FinalGearRatio * (CurrentTime - PrevTime));
            // rpm * π / 30 is rad/s. Times the radius in feet and divided by total gearing, it
            // gives wheel speed in ft/s.
            double v = (CurrentEngineRPM * R * Math.PI) / (TransmissionRatio * FinalGearRatio * 30);
            double Fa = (0.5 * density * Math.Pow(v, 2) * FrontalAreaSQFT * DragCoefficient); // drag force(lbs?)

            double F = (TotalWeight * a) + Fa; // Force needed to accelerate the vehicle + drag
            // Dividing by total gearing refers wheel torque back to the engine.
            double trq = (F * R * SaeCorrectionFactor) / (TransmissionRatio * FinalGearRatio);
            // 5252 is about 33000 / 2π, which converts lb·ft and rpm to horsepower.
            double hp = trq * CurrentEngineRPM / 5252;

            DebugString = "SAE Correction Factor = " + SaeCorrectionFactor.ToString() + Environment.NewLine;
            DebugString = DebugString + "density = " + density.ToString() + Environment.NewLine;
            DebugString = DebugString + "R = " + R.ToString() + Environment.NewLine;
            DebugString = DebugString + "a = " + a.ToString() + Environment.NewLine;
            DebugString = DebugString + "v = " + v.ToString() + Environment.NewLine;
            DebugString = DebugString + "Fa = " + Fa.ToString() + Environment.NewLine;
            DebugString = DebugString + "F = " + F.ToString() + Environment.NewLine;
            DebugString = DebugString + "trq = " + trq.ToString() + Environment.NewLine;
            return hp;
        }

        /// <summary>
        /// Calculate horsepower required to overcome aerodynamic drag given DragCofficient and frontal-area (ignores engine friction)
        /// </summary>
        /// <param name="MPH">Miles per hour</param>
        /// <param name="DragCoefficient">Coefficient of drag</param>
        /// <param name="FrontalAreaFTSQ">Frontal drag area in square feet</param>
        /// <returns></returns>
        public static double DragHorsepower(double MPH, double DragCoefficient, double FrontalAreaFTSQ) {
            // Drag power grows with the cube of speed. Example: Cd 0.3, 20 sq ft and 60 mph give
            // 0.3 × 20 × 216000 / 150000 = 8.64 hp.
            return DragCoefficient * FrontalAreaFTSQ * (Math.Pow(MPH, 3) / 150000);
        }
        
        /// <summary>
        /// A zero multiple returns 0 rather than dividing by zero. Example: RoundUp(17, 5) = 20.
        /// </summary>
        public static double RoundUp(double num, double multiple){
        if(multiple == 0)
            return 0;

            // The C# % keeps the sign of num, so a negative num gives a negative remainder.
            double remainder = num % Math.Abs (multiple);            

            return remainder == 0 ? num : (num + multiple) - remainder;
        }
        public static double RoundDown(double num, double multiple) {
            if (multiple == 0)
                return 0;

            // Example: RoundDown(17, 5) = 15. A negative num moves toward zero because the
            // remainder keeps num's sign.
            double remainder = num % Math.Abs(multiple);
            return num - remainder;
        }
    }
}
