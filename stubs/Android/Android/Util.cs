// Stand-in for Mono.Android's Android.Util: DisplayMetrics (host-settable density and screen) and
// TypedValue.ApplyDimension.
namespace Android.Util
{
    public class DisplayMetrics
    {
        public float Density { get; set; } = 2f;
        public float ScaledDensity { get; set; } = 2f;
        public int DensityDpi { get; set; } = 320;
        /// <summary>A landscape tablet: 1280x800 dp at density 2.</summary>
        public int WidthPixels { get; set; } = 2560;
        public int HeightPixels { get; set; } = 1600;
        public float Xdpi { get; set; } = 320f;
        public float Ydpi { get; set; } = 320f;
    }

    public enum ComplexUnitType
    {
        Px = 0, Dip = 1, Sp = 2, Pt = 3, In = 4, Mm = 5,
    }

    public class TypedValue
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            switch (unit)
            {
                case ComplexUnitType.Dip: return value * metrics.Density;
                case ComplexUnitType.Sp: return value * metrics.ScaledDensity;
                case ComplexUnitType.Pt: return value * metrics.Xdpi / 72f;
                case ComplexUnitType.In: return value * metrics.Xdpi;
                case ComplexUnitType.Mm: return value * metrics.Xdpi / 25.4f;
                // A unit outside the enum gives the value unchanged in this stub, whereas Android
                // returns 0 for it.
                default: return value;
            }
        }
    }
}
