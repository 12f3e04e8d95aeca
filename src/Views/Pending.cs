// Pages whose code is not in the build yet: each entry goes when its issue brings the page in.
using System;
using System.Threading.Tasks;
using TelviRa.Model;
using TelviRa.Validation;
using Xamarin.Forms;
using static TelviRa.Model.Enums.enums;

namespace TelviRa.Views
{
    public partial class Sanctions : ContentPage { public Sanctions() { } }
}

namespace TelviRa.Views.Reports
{
}

namespace TelviRa.Views.Alerts
{
}
