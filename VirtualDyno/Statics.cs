/*
 * Static helpers for dyno figures and images. They compute road speed from rpm and gearing,
 * horsepower from the rate of rpm change between two samples, and drag horsepower from speed. They
 * also round to multiples, build thumbnails, resize and convert bitmaps to and from byte arrays,
 * and show error boxes. The methods share no state, and the private constructor keeps the class
 * from being instantiated. Horsepower has an overload that also returns a text trace of each
 * intermediate term.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace VirtualDyno
{
    class Statics
    {
        /// <summary>
        /// Normal fits the image inside the box, keeping its aspect ratio, on a bitmap of the
        /// scaled size. Stretch fills the box and ignores the aspect ratio. Crop scales to cover
        /// the box and trims the overflow evenly. Fill fits the image and centres it on a canvas of
        /// the box's size. Values start at 1, so a zero value falls to the default case, which is
        /// Normal.
        /// </summary>
        public enum ResizeMode
        {
            Normal = 1,
            Stretch,
            Crop,
            Fill
        }

        private Statics()
        {
        }

        public static double MPH(double EngineRPM, double TransmissionRatio, double FinalDriveRatio, double TireDiameter)
        {
            // Example: 3000 rpm, tire 26, ratios 1.0 and 3.73 gives 78000 / (3.73 * 336) = 78000 /
            // 1253.28 ≈ 62.2.
            return (EngineRPM * TireDiameter) / (1 * TransmissionRatio * FinalDriveRatio * 336);
        }

        public static double Horsepower(double TotalWeight, double CurrentEngineRPM, double PrevEngineRPM, double CurrentTime, double PrevTime, double TireDiameter, double TransmissionRatio, double FinalGearRatio)
        {
            // The trace from the full overload is discarded here.
            string debug = "";

            return Horsepower(TotalWeight, CurrentEngineRPM, PrevEngineRPM, CurrentTime, PrevTime, TireDiameter, TransmissionRatio, FinalGearRatio, ref debug);
        }

        public static double Horsepower(double TotalWeight, double CurrentEngineRPM, double PrevEngineRPM, double CurrentTime, double PrevTime, double TireDiameter, double TransmissionRatio, double FinalGearRatio, ref string DebugString)
        {
            // Simplifies to 336 * TransmissionRatio * FinalGearRatio / TireDiameter, which is rpm
            // per unit of MPH and the inverse of MPH(1, ...). It does not depend on rpm. Example:
            // ratios 1.0 and 3.73 with tire 26 gives 1253.28 / 26 ≈ 48.2.
            double speed = (3000/(3000 * ((TireDiameter/2)) / (TransmissionRatio * FinalGearRatio * 168)));

            DebugString = "speed = 3000 / (3000 * (TireDiameter / 2) / (TransmissionRatio * FinalGearRatio * 168))" + Environment.NewLine;
            DebugString += "speed = " + speed + Environment.NewLine + Environment.NewLine;

            double a = System.Math.Pow(((double)5280 / 3600),2.0);
            double b = (TotalWeight / 32.17);
            double c = System.Math.Pow(speed,2.0);
            // Rate of rpm change between the two samples. Equal times divide by zero, which gives
            // infinity or NaN rather than an exception.
            double d = ((CurrentEngineRPM - PrevEngineRPM) / (CurrentTime - PrevTime));
            // Mean rpm of the two samples, divided by 550.
            double e = ((CurrentEngineRPM + PrevEngineRPM)/2.0) / 550;

            DebugString += "a = System.Math.Pow(((double)5280 / (double)3600),2.00)" + Environment.NewLine;
            DebugString += "a = " + a + Environment.NewLine + Environment.NewLine;

            DebugString += "b = (TotalWeight / (double)32.17)" + Environment.NewLine;
            DebugString += "b = " + b + Environment.NewLine + Environment.NewLine;

            DebugString += "c = System.Math.Pow(speed,2.00)" + Environment.NewLine;
            DebugString += "c = " + c + Environment.NewLine + Environment.NewLine;

            DebugString += "b/c = " + (b / c) + Environment.NewLine + Environment.NewLine;

            DebugString += "d = (CurrentEngineRPM - PrevEngineRPM) / (CurrentTime - PrevTime)" + Environment.NewLine;
            DebugString += "d = " + d + Environment.NewLine + Environment.NewLine;

            DebugString += "e = ((CurrentEngineRPM + PrevEngineRPM)/(double)2.0) / (double)550" + Environment.NewLine;
            DebugString += "e = " + e + Environment.NewLine + Environment.NewLine;

            // Example: weight 3300, rpm 3000 then 3100 over times 0 to 0.5, speed 48.2. This gives
            // a ≈ 2.151, b ≈ 102.58, c ≈ 2323.2, d = 200 and e ≈ 5.545, so 2.151 * 0.04416 * 200 *
            // 5.545 ≈ 105.
            return (a * (b / c) * d * e);
        }
        
        public static double DragHorsepower(double MPH, double DragCoefficient, double FrontalAreaFTSQ)
        {
            // Grows with the cube of MPH. Example: coefficient 0.3, area 20 and 60 MPH gives 0.3 *
            // 20 * 216000 / 150000 = 8.64.
            return DragCoefficient * FrontalAreaFTSQ * (System.Math.Pow(MPH, 3.00) / 150000);
        }

        public static double RoundUp(double num, double multiple)
        {
            // A zero multiple returns 0 whatever num is, which avoids a modulo by zero.
            if (multiple == 0.0)
            {
                return 0;
            }

            // Uses the magnitude of multiple for the remainder, but adds multiple as it was given.
            // A num that is already a multiple stays as it is: RoundUp(20, 10) is 20,
            // RoundUp(23, 10) is 30.
            double leftOver = num % Math.Abs(multiple);

            return leftOver == 0 ? num : num + multiple - leftOver;
        }

        public static double RoundDown(double num, double multiple)
        {
            if (multiple == 0.0)
            {
                return 0;
            }
            // C# % keeps the sign of num, so this truncates toward zero: RoundDown(23, 10) is 20
            // and RoundDown(-23, 10) is -20.
            double leftOver = num % Math.Abs(multiple);
            return num - leftOver;
        }


        public static Bitmap CreateThumbnail(Image img, int lnWidth, int lnHeight)
        {
            try
            {
                // Works on a copy of img that is disposed when the block ends. For that reason the
                // early return below copies it again instead of returning it.
                using (Bitmap bmpOut = new Bitmap(img))
                {
                    decimal lnRatio;
                    int lnNewWidth = 0;
                    int lnNewHeight = 0;

                    //*** If the image is smaller than a thumbnail just return it
                    if (bmpOut.Width < lnWidth && bmpOut.Height < lnHeight)
                        return new Bitmap(bmpOut);

                    // The longer side is scaled to its limit and the other side follows the same
                    // ratio. For example, 800x600 with limits 100x100 gives a ratio of 0.125 and a
                    // 100x75 result.
                    if (bmpOut.Width > bmpOut.Height) 
                    {
                        lnRatio = (decimal) lnWidth/bmpOut.Width;
                        lnNewWidth = lnWidth;
                        lnNewHeight = (int) (bmpOut.Height*lnRatio);
                    }
                    else
                    {
                        lnRatio = (decimal) lnHeight/bmpOut.Height;
                        lnNewHeight = lnHeight;
                        lnNewWidth = (int) (bmpOut.Width*lnRatio);
                    }

                    // *** Create the new image
                    Bitmap bmpResult = new Bitmap(lnNewWidth,lnNewHeight);
                                        
                    Graphics g = Graphics.FromImage(bmpResult);
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    // Fills with white first so any transparent areas of the source come out white
                    // in the thumbnail.
                    g.FillRectangle(Brushes.White,0,0,lnNewWidth,lnNewHeight);

                    g.DrawImage(bmpOut,0,0,lnNewWidth,lnNewHeight);
                    g.Dispose();

                    return bmpResult;
                }
            }                                
            catch
            {
                return null;
            }
        }



        //convert Image to byte[]
        public static byte[] imageToByteArray(System.Drawing.Image imageIn)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // Always saves as BMP, whatever the image's original format.
                imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                return ms.ToArray();
            }
        }

        //convert byte[] to Image
        public static System.Drawing.Image byteArrayToImage(byte[] byteArrayIn)
        {
            // The stream is not disposed, since Image.FromStream needs its stream open for the
            // life of the returned image.
            MemoryStream ms = new MemoryStream(byteArrayIn);
            return System.Drawing.Image.FromStream(ms);
        }

        public static Image ResizeImage(Image image, int newWidth, int newHeight, ResizeMode resizeMode)
        {
            // Just ensure correct values.
            int w = image.Width;
            int h = image.Height;
            int nw = newWidth;
            int nh = newHeight;

            // If we expect a portrait output, but have the landscape value...
            if (w > h && nw < nh || w < h && nw > nh)
            {
                // ...then switch the values,eg.: use width value for height value.
                nw = newHeight;
                nh = newWidth;
            }

            float factor = 0;
            float wFactor = (float)nw / w;
            float hFactor = (float)nh / h;
            // The smaller factor makes the whole image fit inside the box. For 800x600 into
            // 200x100, wFactor is 0.25 and hFactor is about 0.167, so the factor is about 0.167.
            if (hFactor < wFactor)
            {
                factor = hFactor;
            }
            else
            {
                factor = wFactor;
            }

            switch (resizeMode)
            {
                case ResizeMode.Normal:
                default:
                    // With the example above this gives 133x100. The bitmap takes the scaled size,
                    // not the requested box size.
                    int wTemp = (int)(w * factor);
                    int hTemp = (int)(h * factor);
                    Bitmap bmpN = new Bitmap(wTemp, hTemp);

                    Graphics grN = Graphics.FromImage(bmpN);
                    try
                    {
                        grN.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        grN.DrawImage(image, 0, 0, wTemp, hTemp);
                        return bmpN;
                    }
                    finally
                    {
                        if (grN != null)
                            grN.Dispose();
                    }
                case ResizeMode.Crop:
                    // Crop uses the larger factor so the image covers the box. In the example the
                    // factor is 0.25, giving 200x150.
                    if (hFactor > wFactor)
                    {
                        factor = hFactor;
                    }
                    else
                    {
                        factor = wFactor;
                    }

                    int wTempC = (int)(w * factor);
                    int hTempC = (int)(h * factor);
                    Bitmap bmpC = new Bitmap(nw, nh);
                    int cropX = 0;
                    int cropY = 0;

                    // If cropping to left and right of the image
                    if (wTempC > nw)
                    {
                        cropX = -((wTempC - nw) / 2);
                    }
                    // If cropping to top and bottom of the image
                    if (hTempC > nh)
                    {
                        // Negative offsets centre the overflow, so the excess is cut equally from
                        // both sides. In the example, (150 - 100) / 2 makes cropY -25, trimming 25
                        // rows at the top and 25 at the bottom.
                        cropY = -((hTempC - nh) / 2);
                    }

                    Graphics grC = Graphics.FromImage(bmpC);
                    try
                    {
                        grC.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        grC.DrawImage(image, cropX, cropY, wTempC, hTempC);
                        return bmpC;
                    }
                    finally
                    {
                        if (grC != null)
                            grC.Dispose();
                    }
                case ResizeMode.Stretch:
                    Bitmap bmpST = new Bitmap(nw, nh);
                    Graphics grST = Graphics.FromImage(bmpST);
                    try
                    {
                        grST.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        // Draws to exactly nw by nh, so the image is distorted when the aspect
                        // ratios differ.
                        grST.DrawImage(image, 0, 0, nw, nh);
                        return bmpST;
                    }
                    finally
                    {
                        if (grST != null)
                            grST.Dispose();
                    }
                case ResizeMode.Fill:
                    int wTempF = (int)(w * factor);
                    int hTempF = (int)(h * factor);
                    int fillX = 0;
                    int fillY = 0;

                    if (wTempF < nw)
                    {
                        // Fill keeps the smaller fitting factor and centres the image on the full
                        // box, leaving the margins transparent. In the example, a 133x100 image on
                        // a 200x100 canvas gives fillX = (200 - 133) / 2 = 33.
                        fillX = (nw - wTempF) / 2;
                    }

                    if (hTempF < nh)
                    {
                        fillY = (nh - hTempF) / 2;
                    }

                    Bitmap bmpF = new Bitmap(nw, nh);
                    Graphics grF = Graphics.FromImage(bmpF);
                    try
                    {
                        grF.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        grF.DrawImage(image, fillX, fillY, wTempF, hTempF);
                        return bmpF;
                    }
                    finally
                    {
                        if (grF != null)
                            grF.Dispose();
                    }
            }
        }

        public static void Error(Exception ex)
        {
            // Shows only the exception's message, not its type or stack trace, in a modal error
            // box.
            MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1); 
        }
    }
}
