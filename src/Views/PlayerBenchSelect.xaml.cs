/*
 * Shows a modal page where the user picks one player from a list of up to twelve, placed into
 * fixed slots bench_1 to bench_12. The constructor fills the title and team labels from the
 * current match and optionally sorts the list by shirt number. It also writes the given side onto
 * every player before filling the slots. Tapping a filled slot stores that player in
 * selected_player and pops the modal, while cancel pops it and leaves selected_player unchanged.
 * One shared timestamp throttles every button, and the appear and disappear overrides send
 * orientation messages through MessagingCenter.
 */
using Plugin.Settings;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using TelviRa.Model;
using TelviRa.Model.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviRa.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class PlayerBenchSelect : ContentPage
  {

    /// <summary>
    /// Holds either the caller's collection itself or a sorted copy of the same player objects, so
    /// the side assignment below changes the caller's players either way.
    /// </summary>
    ObservableCollection<PlayerModel> bench_players;

    public PlayerModel selected_player { get; set; }

    public MatchModel mm;

    /// <summary>
    /// A default DateTime is DateTime.MinValue, so the first press always passes the throttle.
    /// </summary>
    DateTime button_delay = new DateTime();
    const int BUTTON_WAIT = 1;
    /// <summary>
    /// A press passes only once Variables.BUTTON_WAIT milliseconds have gone by since the last
    /// accepted press. Only accepted presses restart the window. For example, with a 500 ms wait,
    /// presses at 0, 300 and 600 ms give true, false and true.
    /// </summary>
    bool Button_Press_Delay()
    {
      if(button_delay.AddMilliseconds(Variables.BUTTON_WAIT) < DateTime.Now)
      {
        button_delay = DateTime.Now;
        return true;
      }
      return false;
    }

    bool landscape = true;

    public PlayerBenchSelect(enums.Home_Away side, ObservableCollection<PlayerModel> bench_players, bool exceptional_swap = false, string Title = "", bool landscape = true, bool captain_select = false)
    {
      this.landscape = landscape;
      InitializeComponent();

      // mm is captured once at construction, but the team labels below read
      // Variables.gm.current_match directly.
      mm = Variables.gm.current_match;

      // A null or empty Title keeps whatever title text the XAML sets.
      if(!string.IsNullOrEmpty(Title))
      {
        lblTitle.Text = Title;
      }

      if (side == enums.Home_Away.Home)
      {
        lblTeam.Text = Variables.gm.current_match.match_information.home_team.ToString();
      }
      else
      {
        lblTeam.Text = Variables.gm.current_match.match_information.away_team.ToString();
      }
      if(!captain_select)
      {
        this.bench_players = bench_players;
      }
      else
      {
        // Captain selection builds a new collection sorted by ascending shirt_number, so the order
        // of the caller's collection is left as it was. OrderBy is stable, so players with equal
        // numbers keep their input order.
        this.bench_players = new ObservableCollection<PlayerModel>(from n in bench_players.Cast<PlayerModel>() orderby n.shirt_number select n);
      }
      // Players past index 11 still get their side set but have no slot, because the switch has no
      // default. Slots beyond the list count are not touched here.
      for (int i = 0; i < this.bench_players.Count; i++)
      {
        this.bench_players[i].side = side;
        switch (i)
        {
          case 0:
            bench_1.Player = this.bench_players[i];
            bench_1.IsVisible = true;
            // continue behaves like break here, since nothing follows the switch inside the loop.
            continue;
          case 1:
            bench_2.Player = this.bench_players[i];
            bench_2.IsVisible = true;
            continue;
          case 2:
            bench_3.Player = this.bench_players[i];
            bench_3.IsVisible = true;
            continue;
          case 3:
            bench_4.Player = this.bench_players[i];
            bench_4.IsVisible = true;
            continue;
          case 4:
            bench_5.Player = this.bench_players[i];
            bench_5.IsVisible = true;
            continue;
          case 5:
            bench_6.Player = this.bench_players[i];
            bench_6.IsVisible = true;
            continue;
          case 6:
            bench_7.Player = this.bench_players[i];
            bench_7.IsVisible = true;
            continue;
          case 7:
            bench_8.Player = this.bench_players[i];
            bench_8.IsVisible = true;
            continue;
          case 8:
            bench_9.Player = this.bench_players[i];
            bench_9.IsVisible = true;
            continue;
          case 9:
            bench_10.Player = this.bench_players[i];
            bench_10.IsVisible = true;
            continue;
          case 10:
            bench_11.Player = this.bench_players[i];
            bench_11.IsVisible = true;
            continue;
          case 11:
            bench_12.Player = this.bench_players[i];
            bench_12.IsVisible = true;
            continue;
        }
      }
    }

    protected override void OnAppearing()
    {
      base.OnAppearing();
      // Landscape locking is optional, but OnDisappearing always sends the release message.
      if(landscape)
      {
        MessagingCenter.Send(this, "preventPortrait");
      }
    }

    protected override void OnDisappearing()
    {
      base.OnDisappearing();
      MessagingCenter.Send(this, "allowLandScapePortrait");
    }

    /// <summary>
    /// The throttle is checked before the null Player test, so tapping an empty slot still uses up
    /// the delay window. Only this handler pops through BeginInvokeOnMainThread and awaits the
    /// result.
    /// </summary>
    private void bench_1_Clicked(object sender, EventArgs e)
    {
      if(Button_Press_Delay() && bench_1.Player != null)
      {
        selected_player = bench_1.Player;
        Device.BeginInvokeOnMainThread(async () =>
        {
          await Navigation.PopModalAsync();
        });
      }
    }

    private void bench_2_Clicked(object sender, EventArgs e)
    {
      if (Button_Press_Delay() && bench_2.Player != null)
      {
        selected_player = bench_2.Player;
        // The pop task is not awaited, so the handler returns before navigation finishes.
        Navigation.PopModalAsync();
      }
    }

    private void bench_3_Clicked(object sender, EventArgs e)
    {
      if (Button_Press_Delay() && bench_3.Player != null)
      {
        selected_player = bench_3.Player;
        Navigation.PopModalAsync();
      }
    }

    private void bench_4_Clicked(object sender, EventArgs e)
    {
      if (Button_Press_Delay() && bench_4.Player != null)
      {
        selected_player = bench_4.Player;
        Navigation.PopModalAsync();
      }
    }

    private void bench_5_Clicked(object sender, EventArgs e)
    {
      if (Button_Press_Delay() && bench_5.Player != null)
      {
        selected_player = bench_5.Player;
        Navigation.PopModalAsync();
      }
    }

    private void bench_6_Clicked(object sender, EventArgs e)
    {
      if (Button_Press_Delay() && bench_6.Player != null)
      {
        selected_player = bench_6.Player;
        Navigation.PopModalAsync();
      }
    }

    private void bench_7_Clicked(object sender, EventArgs e)
    {
      if (Button_Press_Delay() && bench_7.Player != null)
      {
        selected_player = bench_7.Player;
        Navigation.PopModalAsync();
      }
    }

    private void bench_8_Clicked(object sender, EventArgs e)
    {
      if (Button_Press_Delay() && bench_8.Player != null)
      {
        selected_player = bench_8.Player;
        Navigation.PopModalAsync();
      }
    }

    private void bench_9_Clicked(object sender, EventArgs e)
    {
      if (Button_Press_Delay() && bench_9.Player != null)
      {
        selected_player = bench_9.Player;
        Navigation.PopModalAsync();
      }
    }

    private void bench_10_Clicked(object sender, EventArgs e)
    {
      if (Button_Press_Delay() && bench_10.Player != null)
      {
        selected_player = bench_10.Player;
        Navigation.PopModalAsync();
      }
    }

    private void bench_11_Clicked(object sender, EventArgs e)
    {
      if (Button_Press_Delay() && bench_11.Player != null)
      {
        selected_player = bench_11.Player;
        Navigation.PopModalAsync();
      }
    }

    private void bench_12_Clicked(object sender, EventArgs e)
    {
      if (Button_Press_Delay() && bench_12.Player != null)
      {
        selected_player = bench_12.Player;
        Navigation.PopModalAsync();
      }
    }

    /// <summary>
    /// Cancel pops without clearing selected_player, so the property keeps any value it already
    /// had.
    /// </summary>
    private void cmdCancel_Clicked(object sender, EventArgs e)
    {
      if (Button_Press_Delay())
        Navigation.PopModalAsync();
    }
  }
}
