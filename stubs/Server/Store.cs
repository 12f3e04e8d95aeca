// Small working replacement of the federation servers (v2 REST API, v1 admin API) that the app
// calls; serves from its Data/*.json.
//
// This file: the records of the shipped data files (read once at start and checked against each
// other), the user check for Basic credentials, and what the server receives and keeps in its data
// folder (uploads.json + uploads/<id>.zip, registrations.json).
using System.Text;
using System.Text.Json;

namespace TelviRa.Server;

public class Series
{
    public string serie_id { get; set; }
    public string serie_name { get; set; }
    public string category { get; set; }
    public string province_id { get; set; }
    public bool lite { get; set; }
}

public class Team
{
    public string team_id { get; set; }
    public string team_name { get; set; }
    public string serie_id { get; set; }
}

public class Club
{
    public string club_id { get; set; }
    public string club_number { get; set; }
    public string club_name { get; set; }
    public string sporthall { get; set; }
    public List<Team> teams { get; set; } = new();
}

public class Player
{
    public string member_id { get; set; }
    public string member_number { get; set; }
    public string firstname { get; set; }
    public string lastname { get; set; }
    public string gender { get; set; }
    public string birthdate { get; set; }
    public string nationality { get; set; }
    public string suspended { get; set; }
    public string suspended_reason { get; set; }
    public string suspended_from { get; set; }
    public string suspended_until { get; set; }
    public string picture { get; set; }
    public string club_id { get; set; }
    public string team_id { get; set; }
    public string shirtnumber { get; set; }
    /// <summary>Only a hint for whoever plays a match: the app's DTOs have no libero field, so it is not served.</summary>
    public bool libero { get; set; }
}

/// <summary>A team official (the "functions" of a team): Coach, Assistant Coach ...</summary>
public class Staff
{
    public string member_id { get; set; }
    public string member_number { get; set; }
    public string firstname { get; set; }
    public string lastname { get; set; }
    public string gender { get; set; }
    public string birthdate { get; set; }
    public string nationality { get; set; }
    public string team_id { get; set; }
    public string role { get; set; }
    public string position { get; set; }
}

public class Referee
{
    public string referee_id { get; set; }
    public string firstname { get; set; }
    public string lastname { get; set; }
    public string gender { get; set; }
    public string birthdate { get; set; }
    public string nationality { get; set; }
    public string province_id { get; set; }
    public string province_name { get; set; }
}

public class Match
{
    public string match_id { get; set; }
    public string match_number { get; set; }
    public string serie_id { get; set; }
    public string match_date { get; set; }
    public string match_time { get; set; }
    public string home_team_id { get; set; }
    public string visitors_team_id { get; set; }
    public string match_score { get; set; }
    public string match_sets { get; set; }
    public string match_rscore { get; set; }
    public string match_rsets { get; set; }
    public string match_comments { get; set; }
}

/// <summary>A match official: one referee record in one role of one match.</summary>
public class Official
{
    public string match_id { get; set; }
    public string referee_id { get; set; }
    public int role_id { get; set; }
    public string role { get; set; }
    public int position { get; set; }
}

public class Membership
{
    public string club_id { get; set; }
    public string function { get; set; }
}

public class User
{
    public string username { get; set; }
    public string email { get; set; }
    public string pin { get; set; }
    public string user_id { get; set; }
    public string firstname { get; set; }
    public string lastname { get; set; }
    public List<Membership> clubs { get; set; } = new();
    public List<string> referee_ids { get; set; } = new();
}

public class Upload
{
    public int id { get; set; }
    public string username { get; set; }
    public string user_id { get; set; }
    public string team_id { get; set; }
    public string uploadtype { get; set; }
    public string filename { get; set; }
    public string uploaded_datetime { get; set; }
    public string match_no { get; set; }
    public string environment { get; set; }
    public long size { get; set; }
}

/// <summary>An account request from login/register.php; the password is not kept.</summary>
public class Registration
{
    public string firstname { get; set; }
    public string lastname { get; set; }
    public string email { get; set; }
    public string team_id { get; set; }
    public string team_name { get; set; }
    public string submitted { get; set; }
}

public class Store
{
    public List<Series> series;
    public List<Club> clubs;
    public List<Player> players;
    public List<Staff> staff;
    public List<Referee> referees;
    public List<Match> matches;
    public List<Official> officials;
    public List<User> users;

    public readonly string DataFiles;
    public readonly string Keep;
    readonly object gate = new();
    readonly List<Upload> uploads;
    readonly List<Registration> registrations;

    static readonly JsonSerializerOptions FileJson = new() { WriteIndented = true };

    public Store(string dataFiles, string keep)
    {
        DataFiles = dataFiles;
        Keep = keep;
        series = Load<Series>("series.json");
        clubs = Load<Club>("clubs.json");
        players = Load<Player>("players.json");
        staff = Load<Staff>("staff.json");
        referees = Load<Referee>("referees.json");
        matches = Load<Match>("matches.json");
        officials = Load<Official>("officials.json");
        users = Load<User>("users.json");
        Check();

        Directory.CreateDirectory(Path.Combine(Keep, "uploads"));
        uploads = ReadKept<Upload>("uploads.json");
        registrations = ReadKept<Registration>("registrations.json");
    }

    List<T> Load<T>(string name) =>
        JsonSerializer.Deserialize<List<T>>(File.ReadAllText(Path.Combine(DataFiles, name)))
        ?? throw new InvalidDataException(name + " is empty");

    List<T> ReadKept<T>(string name)
    {
        var path = Path.Combine(Keep, name);
        return File.Exists(path) ? JsonSerializer.Deserialize<List<T>>(File.ReadAllText(path)) ?? new() : new();
    }

    void WriteKept<T>(string name, List<T> list) =>
        File.WriteAllText(Path.Combine(Keep, name), JsonSerializer.Serialize(list, FileJson));

    /// <summary>Every reference between the data files must resolve, so a typo stops the start.</summary>
    void Check()
    {
        var problems = new List<string>();
        foreach (var c in clubs)
            foreach (var t in c.teams)
                if (Serie(t.serie_id) == null) problems.Add($"team {t.team_id}: unknown serie {t.serie_id}");
        foreach (var p in players)
            if (Team(p.team_id) == null || ClubOfTeam(p.team_id)?.club_id != p.club_id) problems.Add($"player {p.member_id}: team {p.team_id} is not a team of club {p.club_id}");
        foreach (var s in staff)
            if (Team(s.team_id) == null) problems.Add($"staff {s.member_id}: unknown team {s.team_id}");
        foreach (var m in matches)
        {
            if (Serie(m.serie_id) == null) problems.Add($"match {m.match_id}: unknown serie {m.serie_id}");
            if (Team(m.home_team_id) == null) problems.Add($"match {m.match_id}: unknown home team {m.home_team_id}");
            if (Team(m.visitors_team_id) == null) problems.Add($"match {m.match_id}: unknown visitors team {m.visitors_team_id}");
        }
        foreach (var o in officials)
        {
            if (FindMatch(o.match_id) == null) problems.Add($"official: unknown match {o.match_id}");
            if (RefereeById(o.referee_id) == null) problems.Add($"official of match {o.match_id}: unknown referee {o.referee_id}");
        }
        foreach (var u in users)
        {
            foreach (var m in u.clubs) if (Club(m.club_id) == null) problems.Add($"user {u.username}: unknown club {m.club_id}");
            foreach (var r in u.referee_ids) if (RefereeById(r) == null) problems.Add($"user {u.username}: unknown referee {r}");
        }
        if (matches.Select(m => m.match_id).Concat(matches.Select(m => m.match_number)).GroupBy(x => x, StringComparer.OrdinalIgnoreCase).Any(g => g.Count() > 1))
            problems.Add("match ids and match numbers must all differ (match/{id} accepts either)");
        if (problems.Count > 0)
            throw new InvalidDataException("Data files in " + DataFiles + " do not fit together:\n  " + string.Join("\n  ", problems));
    }

    public Series Serie(string id) => series.FirstOrDefault(s => s.serie_id == id);
    public Club Club(string id) => clubs.FirstOrDefault(c => c.club_id == id);
    public Team Team(string id) => clubs.SelectMany(c => c.teams).FirstOrDefault(t => t.team_id == id);
    public Club ClubOfTeam(string teamId) => clubs.FirstOrDefault(c => c.teams.Any(t => t.team_id == teamId));
    public Referee RefereeById(string id) => referees.FirstOrDefault(r => r.referee_id == id);

    /// <summary>By match_id or, failing that, by match_number.</summary>
    public Match FindMatch(string idOrNumber) =>
        matches.FirstOrDefault(m => m.match_id == idOrNumber)
        ?? matches.FirstOrDefault(m => string.Equals(m.match_number, idOrNumber, StringComparison.OrdinalIgnoreCase));

    public IEnumerable<Match> MatchesOfClub(string clubId) =>
        matches.Where(m => ClubOfTeam(m.home_team_id)?.club_id == clubId || ClubOfTeam(m.visitors_team_id)?.club_id == clubId)
               .OrderBy(m => m.match_date).ThenBy(m => m.match_time);

    public IEnumerable<Match> MatchesOfReferee(string refereeId) =>
        matches.Where(m => officials.Any(o => o.match_id == m.match_id && o.referee_id == refereeId))
               .OrderBy(m => m.match_date).ThenBy(m => m.match_time);

    /// <summary>A club user sees the matches of the clubs they belong to, a referee the matches they officiate.</summary>
    public bool CanSee(User u, Match m) =>
        u.clubs.Any(c => MatchesOfClub(c.club_id).Contains(m)) || u.referee_ids.Any(r => MatchesOfReferee(r).Contains(m));

    /// <summary>
    /// The user of a "Basic base64(name:pin)" header, or null. The name is the user name or the
    /// e-mail address, in any case; the PIN must match exactly.
    /// </summary>
    public User Authenticate(string authorization)
    {
        if (string.IsNullOrEmpty(authorization) || !authorization.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            return null;
        string plain;
        try { plain = Encoding.Latin1.GetString(Convert.FromBase64String(authorization.Substring(6).Trim())); }
        catch (FormatException) { return null; }
        int colon = plain.IndexOf(':');
        if (colon < 0) return null;
        string name = plain.Substring(0, colon), pin = plain.Substring(colon + 1);
        return users.FirstOrDefault(u =>
            (string.Equals(u.username, name, StringComparison.OrdinalIgnoreCase) || string.Equals(u.email, name, StringComparison.OrdinalIgnoreCase))
            && u.pin == pin);
    }

    // ---- uploads -------------------------------------------------------------------------------

    public string UploadFile(Upload up) => Path.Combine(Keep, "uploads", up.id + ".zip");

    public List<Upload> UploadsOf(User u)
    {
        lock (gate) return uploads.Where(x => x.username == u.username).OrderByDescending(x => x.id).ToList();
    }

    public Upload FindUpload(User u, int id)
    {
        lock (gate) return uploads.FirstOrDefault(x => x.id == id && x.username == u.username);
    }

    public Upload AddUpload(User u, string uploadType, string matchNo, byte[] content, string environment)
    {
        // The team is the user's own side of the match when the match is one of ours; a custom
        // match, or a backup of one, has none.
        string teamId = "";
        var m = FindMatch(matchNo);
        if (m != null)
            teamId = new[] { m.home_team_id, m.visitors_team_id }.FirstOrDefault(t => u.clubs.Any(c => c.club_id == ClubOfTeam(t)?.club_id)) ?? "";
        var now = DateTime.Now;
        var safeNo = string.Concat(matchNo.Select(ch => char.IsLetterOrDigit(ch) || ch == '-' || ch == '_' ? ch : '-'));
        lock (gate)
        {
            var up = new Upload
            {
                id = uploads.Count == 0 ? 1 : uploads.Max(x => x.id) + 1,
                username = u.username,
                user_id = u.user_id,
                team_id = teamId,
                uploadtype = uploadType,
                filename = $"{safeNo}_{uploadType}_{now:yyyyMMddHHmmss}.zip",
                uploaded_datetime = now.ToString("yyyy-MM-dd HH:mm:ss"),
                match_no = matchNo,
                environment = environment ?? "",
                size = content.LongLength,
            };
            File.WriteAllBytes(UploadFile(up), content);
            uploads.Add(up);
            WriteKept("uploads.json", uploads);
            return up;
        }
    }

    // ---- registrations -------------------------------------------------------------------------

    /// <summary>False when the address is already a user's or was already registered; else keeps the request.</summary>
    public bool Register(Registration r)
    {
        lock (gate)
        {
            bool known = users.Any(u => string.Equals(u.email, r.email, StringComparison.OrdinalIgnoreCase) || string.Equals(u.username, r.email, StringComparison.OrdinalIgnoreCase))
                      || registrations.Any(x => string.Equals(x.email, r.email, StringComparison.OrdinalIgnoreCase));
            if (known) return false;
            registrations.Add(r);
            WriteKept("registrations.json", registrations);
            return true;
        }
    }
}
