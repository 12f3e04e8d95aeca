/*
 * Fills a modal roster page with the two teams of the current match. Players of each team are
 * filtered and sorted by licence, last name or shirt number, then written into numbered labels one
 * position at a time. Liberos, up to two assistant coaches and one official per role follow, and
 * the four signature images are loaded from the match folder. The method writes to named controls
 * on the page, so every label and image it looks up by name must exist in the page's layout. The
 * OK handler closes the page once Button_Press_Delay allows it.
 */
using Xamarin.Forms;

namespace TelviRa.Views {
	// Fills the page laid out in Views/Reports/Roster.xaml from the current match.
	[global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class Roster : global::Xamarin.Forms.ContentPage {
		/// <summary>
		/// Rebuilds every roster field from the match held in Variables.gm.current_match, ending
		/// with Update_Buttons so that button state is set after the labels are filled.
		/// </summary>
		private void UpdateInterface() {
			mm = Variables.gm.current_match;
			// The "(W) " mark goes only to the team with strictly more wins, and only once the
			// match is completed. For example, home 3 and away 1 with match_completed set gives
			// "(W) Home" and plain "Away". A tie, or an unfinished match, leaves both names
			// unmarked.
			if (mm.away_team_wins < mm.home_team_wins && mm.match_completed) {
				lblTeamA.Text = "(W) " + mm.home_team.name;
				lblTeamB.Text = mm.away_team.name;
			}
			else if (mm.away_team_wins > mm.home_team_wins && mm.match_completed) {
				lblTeamA.Text = mm.home_team.name;
				lblTeamB.Text = "(W) " + mm.away_team.name;
			}
			else {
				lblTeamA.Text = mm.home_team.name;
				lblTeamB.Text = mm.away_team.name;
			}
			
			// Reused for the home list, the away list, then both libero lists, so each block below
			// replaces what the previous block left in it.
			global::System.Collections.ObjectModel.ObservableCollection<global::TelviRa.Model.PlayerModel> sorted_Team = null;
			
			// Each branch keeps only available players who are not flagged as liberals, then
			// orders them by the chosen key. The matching Asc flag picks ascending or descending
			// order. LINQ ordering is stable, so players with equal keys keep their order from the
			// team's player list.
			if (sort_By == TelviRa.Model.Enums.enums.Sort_By.Licence) {
				if (AscLic == true) {
					sorted_Team = new global::System.Collections.ObjectModel.ObservableCollection<global::TelviRa.Model.PlayerModel>(
					global::System.Linq.Enumerable.OrderBy(
						global::System.Linq.Enumerable.Where(mm.home_team.players, n => n.available == true && n.liberals == false),
					n => n.license));
				}
				else {
					sorted_Team = new global::System.Collections.ObjectModel.ObservableCollection<global::TelviRa.Model.PlayerModel>(
					global::System.Linq.Enumerable.OrderByDescending(
						global::System.Linq.Enumerable.Where(mm.home_team.players, n => n.available == true && n.liberals == false),
					n => n.license));
				}
			}
			else if (sort_By == TelviRa.Model.Enums.enums.Sort_By.Name) {
				if (AscName == true) {
					sorted_Team = new global::System.Collections.ObjectModel.ObservableCollection<global::TelviRa.Model.PlayerModel>(
					global::System.Linq.Enumerable.OrderBy(
						global::System.Linq.Enumerable.Where(mm.home_team.players, n => n.available == true && n.liberals == false),
					n => n.last_name));
				}
				else {
					sorted_Team = new global::System.Collections.ObjectModel.ObservableCollection<global::TelviRa.Model.PlayerModel>(
					global::System.Linq.Enumerable.OrderByDescending(
						global::System.Linq.Enumerable.Where(mm.home_team.players, n => n.available == true && n.liberals == false),
					n => n.last_name));
				}
			}
			else if (sort_By == TelviRa.Model.Enums.enums.Sort_By.ID) {
				if (AscId == true) {
					sorted_Team = new global::System.Collections.ObjectModel.ObservableCollection<global::TelviRa.Model.PlayerModel>(
					global::System.Linq.Enumerable.OrderBy(
						global::System.Linq.Enumerable.Where(mm.home_team.players, n => n.available == true && n.liberals == false),
					n => n.shirt_number));
				}
				else {
					sorted_Team = new global::System.Collections.ObjectModel.ObservableCollection<global::TelviRa.Model.PlayerModel>(
					global::System.Linq.Enumerable.OrderByDescending(
						global::System.Linq.Enumerable.Where(mm.home_team.players, n => n.available == true && n.liberals == false),
					n => n.shirt_number));
				}
			}
			// Position i fills the controls numbered i + 1. For example, the third sorted player
			// goes to lblHomePlayerSN3, lblHomePlayer3 and lblHomePlayer3Img, so the page needs
			// one numbered set of controls for each filtered player.
			for (int i = 0; i < sorted_Team.Count; i++) {
				var shirt_label = this.FindByName<global::Xamarin.Forms.Label>("lblHomePlayerSN" + (i + 1).ToString());
				var name_label = this.FindByName<global::Xamarin.Forms.Label>("lblHomePlayer" + (i + 1).ToString());
				var img = this.FindByName<global::Xamarin.Forms.Image>("lblHomePlayer" + (i + 1).ToString() + "Img");
				// The picture is assigned only when one exists, so a slot whose player has no
				// picture keeps whatever Source the image already had.
				if (sorted_Team[i].picture_img != null)
				{
					img.Source = sorted_Team[i].picture_img;
				}
				
				// Captain text comes first. Because ISCaptain returns " (c) " with spaces around
				// it, a captain's line reads " (c) Last First " followed by whatever GetLicence
				// returns for that index.
				name_label.Text = ISCaptain(sorted_Team[i]) + sorted_Team[i].last_name + " " + sorted_Team[i].first_name + " " + GetLicence(sorted_Team, i);
				shirt_label.Text = sorted_Team[i].shirt_number.ToString();
				// Italic marks a manually added player. The call also resets the style to normal
				// otherwise, so a label that is reused does not keep an old italic look.
				Manualy_Added(name_label, sorted_Team[i].manually_added);
			}
			
			// This block repeats the home filter and ordering on the away team, using the same
			// sort_By and Asc flags, so both columns are sorted alike.
			if (sort_By == TelviRa.Model.Enums.enums.Sort_By.Licence) {
				if (AscLic == true) {
					sorted_Team = new global::System.Collections.ObjectModel.ObservableCollection<global::TelviRa.Model.PlayerModel>(
					global::System.Linq.Enumerable.OrderBy(
						global::System.Linq.Enumerable.Where(mm.away_team.players, n => n.available == true && n.liberals == false),
					n => n.license));
				}
				else {
					sorted_Team = new global::System.Collections.ObjectModel.ObservableCollection<global::TelviRa.Model.PlayerModel>(
					global::System.Linq.Enumerable.OrderByDescending(
						global::System.Linq.Enumerable.Where(mm.away_team.players, n => n.available == true && n.liberals == false),
					n => n.license));
				}
			}
			else if (sort_By == TelviRa.Model.Enums.enums.Sort_By.Name) {
				if (AscName == true) {
					sorted_Team = new global::System.Collections.ObjectModel.ObservableCollection<global::TelviRa.Model.PlayerModel>(
					global::System.Linq.Enumerable.OrderBy(
						global::System.Linq.Enumerable.Where(mm.away_team.players, n => n.available == true && n.liberals == false),
					n => n.last_name));
				}
				else {
					sorted_Team = new global::System.Collections.ObjectModel.ObservableCollection<global::TelviRa.Model.PlayerModel>(
					global::System.Linq.Enumerable.OrderByDescending(
						global::System.Linq.Enumerable.Where(mm.away_team.players, n => n.available == true && n.liberals == false),
					n => n.last_name));
				}
			}
			else if (sort_By == TelviRa.Model.Enums.enums.Sort_By.ID) {
				if (AscId == true) {
					sorted_Team = new global::System.Collections.ObjectModel.ObservableCollection<global::TelviRa.Model.PlayerModel>(
					global::System.Linq.Enumerable.OrderBy(
						global::System.Linq.Enumerable.Where(mm.away_team.players, n => n.available == true && n.liberals == false),
					n => n.shirt_number));
				}
				else {
					sorted_Team = new global::System.Collections.ObjectModel.ObservableCollection<global::TelviRa.Model.PlayerModel>(
					global::System.Linq.Enumerable.OrderByDescending(
						global::System.Linq.Enumerable.Where(mm.away_team.players, n => n.available == true && n.liberals == false),
					n => n.shirt_number));
				}
			}
			// Same slot numbering as the home loop, but it uses the lblAway… control names.
			for (int i = 0; i < sorted_Team.Count; i++) {
				var shirt_label = this.FindByName<global::Xamarin.Forms.Label>("lblAwayPlayerSN" + (i + 1).ToString());
				var name_label = this.FindByName<global::Xamarin.Forms.Label>("lblAwayPlayer" + (i + 1).ToString());
				var img = this.FindByName<global::Xamarin.Forms.Image>("lblAwayPlayer" + (i + 1).ToString() + "Img");
				if (sorted_Team[i].picture_img != null)
				{
					img.Source = sorted_Team[i].picture_img;
				}
				
				name_label.Text = ISCaptain(sorted_Team[i]) + sorted_Team[i].last_name + " " + sorted_Team[i].first_name + " " + GetLicence(sorted_Team, i);
				shirt_label.Text = sorted_Team[i].shirt_number.ToString();
				Manualy_Added(name_label, sorted_Team[i].manually_added);
			}
			//Home Librerol
			sorted_Team = mm.home_team_libero_players;
			
			// Liberos are taken in stored order from home_team_libero_players without any sorting,
			// and only the first two fill the fixed slots. The Count checks let a team with zero
			// or one libero leave the later slots untouched.
			if (sorted_Team.Count > 0) {
				lblHomeLibero1.Text = sorted_Team[0].last_name + " " + sorted_Team[0].first_name + " " + GetLicence(sorted_Team, 0);
				lblHomeLibero1sShirt.Text = sorted_Team[0].shirt_number.ToString();
				// The manual-entry style is applied to the shirt label here, not to the name
				// label.
				Manualy_Added(lblHomeLibero1sShirt, sorted_Team[0].manually_added);
				if (sorted_Team[0].picture_img != null)
				{
					lblHomeLibero1Img.Source = sorted_Team[0].picture_img;
				}
			}
			
			if (sorted_Team.Count > 1) {
				lblHomeLibero2.Text = sorted_Team[1].last_name + " " + sorted_Team[1].first_name + " " + GetLicence(sorted_Team, 1);
				lblHomeLibero2Shirt.Text = sorted_Team[1].shirt_number.ToString();
				Manualy_Added(lblHomeLibero2Shirt, sorted_Team[1].manually_added);
				if (sorted_Team[1].picture_img != null)
				{
					lblHomeLibero2Img.Source = sorted_Team[1].picture_img;
				}
			}
			
			//Away Liberol
			sorted_Team = mm.away_team_libero_players;
			
			// The away liberos use the same two-slot pattern, reading from
			// away_team_libero_players.
			if (sorted_Team.Count > 0) {
				lblAwayLibero1.Text = sorted_Team[0].last_name + " " + sorted_Team[0].first_name + " " + GetLicence(sorted_Team, 0);
				lblAwayLibero1Shirt.Text = sorted_Team[0].shirt_number.ToString();
				Manualy_Added(lblAwayLibero1Shirt, sorted_Team[0].manually_added);
				if (sorted_Team[0].picture_img != null)
				{
					lblAwayLibero1Img.Source = sorted_Team[0].picture_img;
				}
			}
			
			if (sorted_Team.Count > 1) {
				lblAwayLibero2.Text = sorted_Team[1].last_name + " " + sorted_Team[1].first_name + " " + GetLicence(sorted_Team, 1);
				lblAwayLibero2Shirt.Text = sorted_Team[1].shirt_number.ToString();
				Manualy_Added(lblAwayLibero2Shirt, sorted_Team[1].manually_added);
				if (sorted_Team[1].picture_img != null)
				{
					lblAwayLibero2Img.Source = sorted_Team[1].picture_img;
				}
			}
			
			//handle the officials look through assistant coaches
			var AC = global::System.Linq.Enumerable.Where(mm.home_team.officials, n => n.role == @"Assistant Coach" && n.available == true);
			// The counter names the target label and caps the count at two. After the first match
			// it becomes 2 and the loop goes on. After the second it becomes 3 and the loop
			// breaks, so only lblHomeAC1 and lblHomeAC2 are ever written.
			int ACounter = 1;
			foreach (TelviRa.Model.OfficialModel O in AC) {
				var name_label = this.FindByName<global::Xamarin.Forms.Label>("lblHomeAC" + ACounter);
				// A label that cannot be found is skipped, but the counter still advances, so that
				// official takes up a slot anyway.
				if (name_label != null)
				{
					name_label.Text = O.last_name + " " + O.first_name + " " + O.license;
					Manualy_Added(name_label, O.manually_added);
				}
				ACounter = ACounter + 1;
				
				// The check runs after the increment, so the break comes right after the second
				// assistant coach has been handled.
				if (ACounter > 2) {
					break;
				}
			}
			
			//others
			var offical = global::System.Linq.Enumerable.FirstOrDefault(global::System.Linq.Enumerable.Where(mm.home_team.officials, n => n.role.Contains(@"Score Keeper 1") && n.available == true));
			
			// Each role below shows only the first available official that matches. If none
			// matches, the label is left as it was. The score keeper roles use Contains, so a role
			// that only contains "Score Keeper 1" also matches, while every other role needs an
			// exact match.
			if (offical != null) {
				lblHomeSC1.Text = offical.last_name + " " + offical.first_name + " " + offical.license;
				Manualy_Added(lblHomeSC1, offical.manually_added);
			}
			
			offical = global::System.Linq.Enumerable.FirstOrDefault(global::System.Linq.Enumerable.Where(mm.home_team.officials, n => n.role.Contains(@"Score Keeper 2") && n.available == true));
			
			if (offical != null) {
				lblHomeSC2.Text = offical.last_name + " " + offical.first_name + " " + offical.license;
				Manualy_Added(lblHomeSC2, offical.manually_added);
			}
			
			offical = global::System.Linq.Enumerable.FirstOrDefault(global::System.Linq.Enumerable.Where(mm.home_team.officials, n => n.role == @"Field Deputy" && n.available == true));
			
			if (offical != null) {
				lblHomeFD.Text = offical.last_name + " " + offical.first_name + " " + offical.license;
				Manualy_Added(lblHomeFD, offical.manually_added);
			}
			
			offical = global::System.Linq.Enumerable.FirstOrDefault(global::System.Linq.Enumerable.Where(mm.home_team.officials, n => n.role == @"Doctor" && n.available == true));
			
			if (offical != null) {
				// The Doctor's name goes to lblHomeT, not to a label named after the role.
				lblHomeT.Text = offical.last_name + " " + offical.first_name + " " + offical.license;
				Manualy_Added(lblHomeT, offical.manually_added);
			}
			offical = global::System.Linq.Enumerable.FirstOrDefault(global::System.Linq.Enumerable.Where(mm.home_team.officials, n => n.role == @"Medic" && n.available == true));
			
			if (offical != null) {
				lblHomeM.Text = offical.last_name + " " + offical.first_name + " " + offical.license;
				Manualy_Added(lblHomeM, offical.manually_added);
			}
			
			offical = global::System.Linq.Enumerable.FirstOrDefault(global::System.Linq.Enumerable.Where(mm.home_team.officials, n => n.role == @"Coach" && n.available == true));
			
			if (offical != null) {
				lblHomeC.Text = offical.last_name + " " + offical.first_name + " " + offical.license;
				Manualy_Added(lblHomeC, offical.manually_added);
			}
			
			offical = global::System.Linq.Enumerable.FirstOrDefault(global::System.Linq.Enumerable.Where(mm.home_team.officials, n => n.role == @"Physiotherapist" && n.available == true));
			
			if (offical != null) {
				lblHomePT.Text = offical.last_name + " " + offical.first_name + " " + offical.license;
				Manualy_Added(lblHomePT, offical.manually_added);
			}
			
			//Handle Away Team now
			AC = global::System.Linq.Enumerable.Where(mm.away_team.officials, n => n.role == @"Assistant Coach" && n.available == true);
			// The counter must be reset before the away pass. Otherwise it would start at 3, and
			// the first away coach would break the loop before a second one could be shown.
			ACounter = 1;
			foreach (TelviRa.Model.OfficialModel O in AC) {
				var name_label = this.FindByName<global::Xamarin.Forms.Label>("lblAwayAC" + ACounter);
				if (name_label != null)
				{
					name_label.Text = O.last_name + " " + O.first_name + " " + O.license;
					Manualy_Added(name_label, O.manually_added);
				}
				ACounter = ACounter + 1;
				
				if (ACounter > 2) {
					break;
				}
			}
			
			// The away officials are looked up in a different order from the home ones, Coach
			// first, but each goes to its own label, so the order does not change the result.
			offical = global::System.Linq.Enumerable.FirstOrDefault(global::System.Linq.Enumerable.Where(mm.away_team.officials, n => n.role == @"Coach" && n.available == true));
			
			if (offical != null) {
				lblAwayC.Text = offical.last_name + " " + offical.first_name + " " + offical.license;
				Manualy_Added(lblAwayC, offical.manually_added);
			}
			
			offical = global::System.Linq.Enumerable.FirstOrDefault(global::System.Linq.Enumerable.Where(mm.away_team.officials, n => n.role.Contains(@"Score Keeper 1") && n.available == true));
			
			if (offical != null) {
				lblAwaySC1.Text = offical.last_name + " " + offical.first_name + " " + offical.license;
				Manualy_Added(lblAwaySC1, offical.manually_added);
			}
			
			offical = global::System.Linq.Enumerable.FirstOrDefault(global::System.Linq.Enumerable.Where(mm.away_team.officials, n => n.role.Contains(@"Score Keeper 2") && n.available == true));
			
			if (offical != null) {
				lblAwaySC2.Text = offical.last_name + " " + offical.first_name + " " + offical.license;
				Manualy_Added(lblAwaySC2, offical.manually_added);
			}
			
			offical = global::System.Linq.Enumerable.FirstOrDefault(global::System.Linq.Enumerable.Where(mm.away_team.officials, n => n.role == @"Field Deputy" && n.available == true));
			
			if (offical != null) {
				lblAwayFD.Text = offical.last_name + " " + offical.first_name + " " + offical.license;
				Manualy_Added(lblAwayFD, offical.manually_added);
			}
			
			offical = global::System.Linq.Enumerable.FirstOrDefault(global::System.Linq.Enumerable.Where(mm.away_team.officials, n => n.role == @"Doctor" && n.available == true));
			
			if (offical != null) {
				lblAwayT.Text = offical.last_name + " " + offical.first_name + " " + offical.license;
				Manualy_Added(lblAwayT, offical.manually_added);
			}
			offical = global::System.Linq.Enumerable.FirstOrDefault(global::System.Linq.Enumerable.Where(mm.away_team.officials, n => n.role == @"Medic" && n.available == true));
			
			if (offical != null) {
				lblAwayM.Text = offical.last_name + " " + offical.first_name + " " + offical.license;
				Manualy_Added(lblAwayM, offical.manually_added);
			}
			offical = global::System.Linq.Enumerable.FirstOrDefault(global::System.Linq.Enumerable.Where(mm.away_team.officials, n => n.role == @"Physiotherapist" && n.available == true));
			
			if (offical != null) {
				lblAwayPT.Text = offical.last_name + " " + offical.first_name + " " + offical.license;
				Manualy_Added(lblAwayPT, offical.manually_added);
			}
			
			// The signature files are looked up inside the folder that Variables.gm.GetBasePath
			// returns for this match's File_Match_Number.
			var Match_Folder = Variables.gm.GetBasePath(Variables.gm.current_match.match_information.File_Match_Number, true);
			// Each file-name prefix ends with a dot, so SetUpSig can add an extension directly.
			// For example, "home_team_captain_sig." plus "png" gives "home_team_captain_sig.png".
			SetUpSig(Match_Folder, imgHomeCapSig, @"home_team_captain_sig.");
			SetUpSig(Match_Folder, imgAwayCapSig, @"away_team_captain_sig.");
			SetUpSig(Match_Folder, imgHomeCoachSig, @"home_team_coach_sig.");
			SetUpSig(Match_Folder, imgAwayCoachSig, @"away_team_coach_sig.");
			Update_Buttons();
		}
		
		/// <summary>
		/// Shows the first signature file found and hides the image when neither file exists. A
		/// plain .png is tried first and is loaded straight from disk. If it is missing, a file
		/// with Variables.ENC_IMG_EXTENSION is read through Tools.ReadImage instead.
		/// </summary>
		private void SetUpSig(string basepath, global::Xamarin.Forms.Image img, string pic) {
			// Path.Combine joins the folder and the dotted prefix. The extension is added
			// afterwards by string concatenation, so the extension text must not start with a dot
			// of its own.
			var img_link = global::System.IO.Path.Combine(basepath, pic);
			if (global::System.IO.File.Exists(img_link + @"png")) {
				img.Source = global::Xamarin.Forms.ImageSource.FromFile(img_link + @"png");
				img.IsVisible = true;
			}
			else if (global::System.IO.File.Exists(img_link + Variables.ENC_IMG_EXTENSION)) {
				img.Source = TelviRa.Helper.Tools.ReadImage(img_link + Variables.ENC_IMG_EXTENSION);
				img.IsVisible = true;
			}
			else {
				// Hiding the image here means a signature shown on an earlier refresh disappears
				// once its file is gone.
				img.IsVisible = false;
			}
		}

		
		/// <summary>
		/// Sets the font style on both branches, so repeated refreshes always reflect the current
		/// flag instead of a style left over from before.
		/// </summary>
		private void Manualy_Added(global::Xamarin.Forms.Label lab, bool added) {
			if (added == true) {
				lab.FontAttributes = global::Xamarin.Forms.FontAttributes.Italic;
			}
			else {
				lab.FontAttributes = global::Xamarin.Forms.FontAttributes.None;
			}
		}
		
		/// <summary>
		/// Returns an empty string for non-captains, so the name text stays unchanged for them.
		/// </summary>
		private string ISCaptain(TelviRa.Model.PlayerModel p) {
			if (p.captain == true) {
				return " (c) ";
			}
			return "";
		}
		
		/// <summary>
		/// Button_Press_Delay returning false ignores the tap entirely. Otherwise the modal page is
		/// popped without awaiting the task, so the handler returns before the navigation finishes.
		/// </summary>
		private void cmdOK_Clicked(object sender, global::System.EventArgs e) {
			if (Button_Press_Delay() == false) { return; };
			Navigation.PopModalAsync();
		}
	}
}
