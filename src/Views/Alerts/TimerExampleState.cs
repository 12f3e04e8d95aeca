/*
 * Holds a counter starting at zero and an unassigned System.Threading.Timer reference.
 */
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace TelviRa.Views.Alerts
{
    internal class TimerExampleState
    {
        public int counter = 0;
        public System.Threading.Timer tmr;
    }
}
