/*
 * Extends the standard button with a checked flag and two attached model objects, an official and
 * a player. Each value lives in the BindableObject property store, so it can be set through
 * bindings or in code and raises property-change notifications.
 */
using TelviRa;
using TelviRa.Model;
using Xamarin.Forms;

namespace CustomRenderer
{
    class FlatButton : Xamarin.Forms.Button
    {
        /// <summary>
        /// When the flag was never set, the getter returns the registered default false, so the
        /// cast to bool never meets null.
        /// </summary>
        public bool Checked
        {
            set { SetValue(CheckedProperty, value); }
            get { return (bool)GetValue(CheckedProperty); }
        }

        public OfficialModel official
        {
            set { SetValue(OfficialProperty, value); }
            get { return (OfficialModel)GetValue(OfficialProperty); }
        }

        public PlayerModel player
        {
            set { SetValue(PlayerProperty, value); }
            get { return (PlayerModel)GetValue(PlayerProperty); }
        }


        public static readonly BindableProperty CheckedProperty =
            BindableProperty.Create("Checked", typeof(bool), typeof(FlatButton),
                false, BindingMode.OneWay);

        /// <summary>
        /// Both model properties default to null, so code reading official or player must handle a
        /// button that carries neither.
        /// </summary>
        public static readonly BindableProperty OfficialProperty =
            BindableProperty.Create("official", typeof(OfficialModel), typeof(FlatButton),
                null, BindingMode.OneWay);

        public static readonly BindableProperty PlayerProperty =
            BindableProperty.Create("player", typeof(PlayerModel), typeof(FlatButton),
                null, BindingMode.OneWay);
    }
}
