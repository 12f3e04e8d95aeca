// Small working replacement of the federation servers (v2 REST API, v1 admin API) that the app
// calls; serves from its Data/*.json.
//
//   dotnet run --project stubs/Server -- --urls http://127.0.0.1:PORT [--data DIR]
//
// The app's settings then point api_v2_url at http://127.0.0.1:PORT/v2/ and api_url at
// http://127.0.0.1:PORT/admin/. DIR (default <temp>/telvira-server) keeps what the server receives:
// uploads.json with uploads/<id>.zip, and registrations.json.
//
// v2 (APIMatchData; Basic name:PIN on every call, JSON, 401 for wrong credentials):
//   GET  /v2/match                    the user's clubs with club_matches and referee records with referee_matches
//   GET  /v2/match/{id}               one match (by match_id or match_number) the user may see
//   GET  /v2/uploads                  the user's uploads
//   GET  /v2/uploads/{id}             the zip of one of them
//   POST /v2/Uploads                  multipart uploadtype, match_no, file -> UploadResult
//   POST /v2/uploads/preupload.json   multipart match_no -> a JSON string
// v1 (VolleyDataSoapCall / APIDataReader):
//   POST /admin/api/get.php?context=teams          XML <teams><team><team_id/><team_name/></team>...; no account needed
//   POST /admin/api/get.php?context=uploads        XML <uploads><downloads><id/>...<created_date/><match_no/></downloads>...
//   GET|POST /admin/api/get.php?context=download&id=N   the zip
//   POST /admin/api/get.php?context=upload         multipart "uploadtype", "matchno", file -> text OK
//   POST /admin/login/register.php                 form firstname, lastname, emaillogin, user_password1, user_password2, register_team
// Paths are matched without regard to case, and doubled slashes are collapsed.
//
// Data/: users.json (Basic name:PIN; the name may also be the user's e-mail): clubsec/1234 (clubs 101 and
// 102), referee/5678 (referee 501), westhoek/4321 (club 104). clubs.json (with their teams), series.json,
// players.json (club_id, team_id, shirt number; "libero" is only a hint, the app's DTOs have no such field),
// staff.json (team functions), referees.json, matches.json, officials.json (match officials). A user sees
// the matches of their clubs' teams and the matches they officiate; uploads only their own.
using System.Xml.Linq;
using TelviRa.Server;

var builder = WebApplication.CreateBuilder(args);
builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
// Keep "Now listening on ..." and errors; each request gets one line of its own below.
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);

string dataFiles = Path.Combine(AppContext.BaseDirectory, "Data");
if (!Directory.Exists(dataFiles)) dataFiles = Path.Combine(builder.Environment.ContentRootPath, "Data");
string keep = Path.GetFullPath(builder.Configuration["data"] ?? Path.Combine(Path.GetTempPath(), "telvira-server"));
var store = new Store(dataFiles, keep);
Console.WriteLine($"TelviRa server: data files {dataFiles}; keeps uploads and registrations in {keep}");

var app = builder.Build();

// "{api_url}/keys/..." style joins give "//"; routing would not match them.
app.Use(async (ctx, next) =>
{
    var path = ctx.Request.Path.Value ?? "";
    if (path.Contains("//")) ctx.Request.Path = System.Text.RegularExpressions.Regex.Replace(path, "/{2,}", "/");
    await next();
    Console.WriteLine($"{ctx.Request.Method} {ctx.Request.Path}{ctx.Request.QueryString} -> {ctx.Response.StatusCode}");
});
app.UseRouting();

User Auth(HttpContext ctx) => store.Authenticate(ctx.Request.Headers.Authorization.ToString());

IResult V2Error(int status, string message, User u = null) =>
    Results.Json(new { result = "Error", message, username = u?.username }, statusCode: status);

IResult V2Unauthorized(HttpContext ctx)
{
    ctx.Response.Headers.WWWAuthenticate = "Basic realm=\"TelviRa\"";
    return V2Error(401, "Wrong user name or PIN");
}

string TeamName(string teamId) => store.Team(teamId)?.team_name ?? "";

object ClubMatch(Match m) => new
{
    m.match_id,
    m.match_number,
    match_seriename = store.Serie(m.serie_id)?.serie_name ?? "",
    m.serie_id,
    m.match_date,
    m.match_time,
    match_home_team = TeamName(m.home_team_id),
    match_visitors_team = TeamName(m.visitors_team_id),
};

object ClubBlock(Club c) => new
{
    c.club_id,
    c.club_name,
    club_players = store.players.Where(p => p.club_id == c.club_id).Select(p => new
    {
        p.member_id, p.member_number, p.firstname, p.lastname, p.gender, p.birthdate, p.nationality,
        p.suspended, p.suspended_reason, p.suspended_from, p.suspended_until, p.picture,
    }).ToList(),
};

object TeamBlock(string teamId) => new
{
    team_id = teamId,
    team_club_id = store.ClubOfTeam(teamId)?.club_id,
    players = store.players.Where(p => p.team_id == teamId).Select(p => new { p.member_id, p.shirtnumber, p.picture }).ToList(),
    functions = store.staff.Where(s => s.team_id == teamId).Select(s => new
    {
        s.member_id, s.member_number, s.firstname, s.lastname, s.gender, s.birthdate, s.nationality, s.role, s.position,
    }).ToList(),
};

var v2 = app.MapGroup("/v2");

v2.MapGet("/match", (HttpContext ctx) =>
{
    var u = Auth(ctx);
    if (u == null) return V2Unauthorized(ctx);
    var clubs = u.clubs.Count == 0 ? null : u.clubs.Select(mb =>
    {
        var c = store.Club(mb.club_id);
        return new
        {
            c.club_id, c.club_number, c.club_name,
            club_myfunction = mb.function,
            club_matches = store.MatchesOfClub(c.club_id).Select(ClubMatch).ToList(),
        };
    }).ToList();
    var referees = u.referee_ids.Count == 0 ? null : u.referee_ids.Select(id =>
    {
        var r = store.RefereeById(id);
        return new
        {
            r.referee_id,
            referee_name = r.firstname + " " + r.lastname,
            referee_province_id = r.province_id,
            referee_province_name = r.province_name,
            referee_matches = store.MatchesOfReferee(id).Select(ClubMatch).ToList(),
        };
    }).ToList();
    return Results.Json(new { result = "Success", message = "", username = u.username, clubs, referees });
});

v2.MapGet("/match/{id}", (HttpContext ctx, string id) =>
{
    var u = Auth(ctx);
    if (u == null) return V2Unauthorized(ctx);
    var m = store.FindMatch(id);
    if (m == null) return V2Error(404, "No match " + id, u);
    if (!store.CanSee(u, m)) return V2Error(403, "Match " + m.match_number + " is not one of yours", u);
    var serie = store.Serie(m.serie_id);
    var homeClub = store.ClubOfTeam(m.home_team_id);
    var visitorsClub = store.ClubOfTeam(m.visitors_team_id);
    var officials = store.officials.Where(o => o.match_id == m.match_id).OrderBy(o => o.position).Select(o =>
    {
        var r = store.RefereeById(o.referee_id);
        return new { id = r.referee_id, r.firstname, r.lastname, r.gender, r.birthdate, r.nationality, o.role_id, o.role, o.position };
    }).ToList();
    return Results.Json(new
    {
        result = "Success",
        message = "",
        action = "match",
        username = u.username,
        m.match_id,
        m.serie_id,
        match_province_id = serie.province_id,
        m.match_number,
        match_category = serie.category,
        match_lite = serie.lite,
        m.match_date,
        m.match_time,
        match_sporthall = homeClub.sporthall,
        m.match_score,
        m.match_sets,
        m.match_rscore,
        m.match_rsets,
        m.match_comments,
        home_club = ClubBlock(homeClub),
        visitors_club = ClubBlock(visitorsClub),
        home_team = TeamBlock(m.home_team_id),
        visitors_team = TeamBlock(m.visitors_team_id),
        officials,
    });
});

v2.MapGet("/uploads", (HttpContext ctx) =>
{
    var u = Auth(ctx);
    if (u == null) return V2Unauthorized(ctx);
    return Results.Json(store.UploadsOf(u).Select(x => new
    {
        id = x.id.ToString(), x.filename, x.uploadtype, x.uploaded_datetime, x.match_no,
    }).ToList());
});

v2.MapGet("/uploads/{id}", (HttpContext ctx, string id) =>
{
    var u = Auth(ctx);
    if (u == null) return V2Unauthorized(ctx);
    var up = int.TryParse(id, out var n) ? store.FindUpload(u, n) : null;
    if (up == null) return V2Error(404, "No upload " + id, u);
    return Results.File(store.UploadFile(up), "application/zip", up.filename);
});

v2.MapPost("/uploads", async (HttpContext ctx) =>
{
    var u = Auth(ctx);
    if (u == null) return V2Unauthorized(ctx);
    var (type, matchNo, bytes, error) = await ReadUpload(ctx, "match_no");
    if (error != null) return V2Error(400, error, u);
    var up = store.AddUpload(u, type, matchNo, bytes, ctx.Request.Headers["x-environment"].ToString());
    return Results.Json(new
    {
        result = "Success",
        message = "Upload received",
        action = "upload",
        username = u.username,
        id = up.id.ToString(),
        userid = u.user_id,
        up.team_id,
        up.uploadtype,
        up.filename,
        up.uploaded_datetime,
        up.match_no,
        clubs = u.clubs.Select(mb =>
        {
            var c = store.Club(mb.club_id);
            return new { c.club_id, c.club_number, c.club_name, club_myfunction = mb.function };
        }).ToList(),
    });
});

v2.MapPost("/uploads/preupload.json", async (HttpContext ctx) =>
{
    var u = Auth(ctx);
    if (u == null) return V2Unauthorized(ctx);
    string matchNo = "";
    if (ctx.Request.HasFormContentType)
        matchNo = Field(await ctx.Request.ReadFormAsync(), "match_no");
    if (string.IsNullOrWhiteSpace(matchNo)) return Results.Json("match_no is missing", statusCode: 400);
    return Results.Json("OK");
});

// ---- v1 admin API ------------------------------------------------------------------------------

IResult Xml(XElement root) =>
    Results.Text(new XDocument(new XDeclaration("1.0", "utf-8", null), root).Declaration + "\n" + root, "text/xml; charset=utf-8");

IResult V1Denied() => Results.Text("Access denied: wrong user name or PIN", "text/plain", statusCode: 401);

app.MapMethods("/admin/api/get.php", new[] { "GET", "POST" }, async (HttpContext ctx) =>
{
    string context = ctx.Request.Query["context"].ToString().ToLowerInvariant();
    if (context == "teams")
    {
        // The registration page lists the teams before its user has an account, so no check here.
        return Xml(new XElement("teams", store.clubs.SelectMany(c => c.teams).Select(t =>
            new XElement("team", new XElement("team_id", t.team_id), new XElement("team_name", t.team_name)))));
    }
    var u = Auth(ctx);
    if (u == null) return V1Denied();
    switch (context)
    {
        case "uploads":
            return Xml(new XElement("uploads", store.UploadsOf(u).Select(x => new XElement("downloads",
                new XElement("id", x.id), new XElement("filename", x.filename), new XElement("uploadtype", x.uploadtype),
                new XElement("created_date", x.uploaded_datetime), new XElement("match_no", x.match_no)))));
        case "download":
            var up = int.TryParse(ctx.Request.Query["id"], out var n) ? store.FindUpload(u, n) : null;
            if (up == null) return Results.Text("No such upload", "text/plain", statusCode: 404);
            return Results.File(store.UploadFile(up), "application/zip", up.filename);
        case "upload":
            var (type, matchNo, bytes, error) = await ReadUpload(ctx, "matchno");
            if (error != null) return Results.Text("ERROR: " + error, "text/plain", statusCode: 400);
            store.AddUpload(u, type, matchNo, bytes, "");
            return Results.Text("OK", "text/plain");
        default:
            return Results.Text("Unknown context: " + context, "text/plain", statusCode: 400);
    }
});

app.MapPost("/admin/login/register.php", async (HttpContext ctx) =>
{
    if (!ctx.Request.HasFormContentType) return Results.Text("Registration refused: no form data", "text/plain", statusCode: 400);
    var form = await ctx.Request.ReadFormAsync();
    string first = Field(form, "firstname"), last = Field(form, "lastname"), email = Field(form, "emaillogin"),
           pw1 = Field(form, "user_password1"), pw2 = Field(form, "user_password2"), teamId = Field(form, "register_team");
    string refused =
        first == "" || last == "" || email == "" ? "first name, last name and e-mail are needed" :
        pw1 == "" || pw1 != pw2 ? "the two passwords are empty or differ" :
        store.Team(teamId) == null ? "unknown team " + teamId : null;
    if (refused != null) return Results.Text("Registration refused: " + refused, "text/plain", statusCode: 400);
    var kept = store.Register(new Registration
    {
        firstname = first, lastname = last, email = email, team_id = teamId, team_name = store.Team(teamId).team_name,
        submitted = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
    });
    // The two phrases VolleyDataSoapCall.Register looks for.
    return Results.Text(kept
        ? "Account Submitted -your account request has been submitted"
        : "A user with this email address already exists - click forgot password to reset it", "text/plain");
});

app.Run();

// A form field by name; names sent with quotes ("\"matchno\"") arrive unquoted, but both are tried.
static string Field(IFormCollection form, string name) =>
    (form.TryGetValue(name, out var v) || form.TryGetValue("\"" + name + "\"", out v) ? v.ToString() : "").Trim();

// uploadtype, the match number field and the zip in "file", or what is missing.
static async Task<(string type, string matchNo, byte[] bytes, string error)> ReadUpload(HttpContext ctx, string matchField)
{
    if (!ctx.Request.HasFormContentType) return (null, null, null, "multipart form data expected");
    var form = await ctx.Request.ReadFormAsync();
    string type = Field(form, "uploadtype"), matchNo = Field(form, matchField);
    var file = form.Files.GetFile("file") ?? form.Files.FirstOrDefault();
    if (type == "") return (null, null, null, "uploadtype is missing");
    if (matchNo == "") return (null, null, null, matchField + " is missing");
    if (file == null || file.Length == 0) return (null, null, null, "file is missing or empty");
    using var ms = new MemoryStream();
    await file.CopyToAsync(ms);
    return (type, matchNo, ms.ToArray(), null);
}
