// Stand-in for the Accord core and Accord.Video types the program uses, which the package registry does not serve.
using System;
using System.Drawing;

namespace Accord
{
    public struct Rational
    {
        public Rational(int numerator) : this(numerator, 1) { }
        public Rational(int numerator, int denominator) { Numerator = numerator; Denominator = denominator; }
        public int Numerator { get; }
        public int Denominator { get; }
    }
}

namespace Accord.Video
{
    public delegate void NewFrameEventHandler(object sender, NewFrameEventArgs eventArgs);

    public class NewFrameEventArgs : EventArgs
    {
        public NewFrameEventArgs(Bitmap frame) { Frame = frame; }
        public Bitmap Frame { get; }
    }
}
