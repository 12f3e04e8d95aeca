// The device: a console program that plays the phone. It launches the activity marked MainLauncher
// (SplashScreen, which starts MainActivity, which loads App) on the Android stand-in, keeps the main loop
// on its main thread, shows the page in front as text and takes the user's commands from stdin.
// Usage: dotnet run --project stubs/Device -- [--data DIR] [--set KEY=VALUE]...
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Plugin.Settings;
using SignaturePad.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

// Drives the app from a console in place of a phone. It launches the activity marked as main
// launcher, runs the main loop on this thread, and prints the front page, dialog and open row menu
// as text. It prints them after each command from stdin and whenever the app changes the screen
// itself. A background thread only reads stdin into a queue, so waiting for input still runs the
// loop. Commands act on Forms elements directly rather than through touches, and orientation
// requests are printed, not turned.
const string Help = @"commands: tap TEXT | type FIELD TEXT | pick FIELD ITEM | date FIELD yyyy-MM-dd | select ROW | menu ROW (then tap ACTION)
          draw FIELD x,y x,y ... | tab NAME | back | wait SECONDS | show (with what renderers drew) | quit
          (FIELD: x:Name, placeholder or title; ""quoted"" when it has spaces; TEXT#N or FIELD#N: the Nth match)";

var sets = new List<string>();
for (int i = 0; i < args.Length; i++)
{
    if (args[i] == "--data" && i + 1 < args.Length) AndroidHost.DataFolder = Path.GetFullPath(args[++i]);
    else if (args[i] == "--set" && i + 1 < args.Length && args[i + 1].Contains('=')) sets.Add(args[++i]);
    else { Console.Error.WriteLine("usage: Device [--data DIR] [--set KEY=VALUE]...\n" + Help); return 2; }
}
Directory.CreateDirectory(AndroidHost.DataFolder);
foreach (var kv in sets)
    CrossSettings.Current.AddOrUpdateValue(kv.Substring(0, kv.IndexOf('=')), kv.Substring(kv.IndexOf('=') + 1));
Console.WriteLine($"[device] data folder {AndroidHost.DataFolder}");

var loop = MainLoop.Current;
loop.BindToCurrentThread();
bool ended = false;
AndroidHost.AllActivitiesFinished += () => ended = true;
AndroidHost.ActivityLaunched += a => Console.WriteLine($"[activity] {a.GetType().Name} started");
AndroidHost.ActivityFinished += a => Console.WriteLine($"[activity] {a.GetType().Name} finished");
// The screen turns to the orientation the app asked for last once the app's work for a command is done
// (a request taken back meanwhile turns nothing): shown with the screen.
var orientations = new Dictionary<Android.App.Activity, Android.Content.PM.ScreenOrientation>();
var requested = new Dictionary<Android.App.Activity, Android.Content.PM.ScreenOrientation>();
AndroidHost.OrientationRequested += (a, o) => requested[a] = o;

Row menuRow = null;          // the row whose context actions are open (after `menu ROW`)
object shown = null;         // what was last printed: page, dialog and context menu
Page page = null;
string kind = null;
Dictionary<Element, string> names = null;

try { AndroidHost.Launch(AndroidHost.FindMainLauncher(typeof(TelviRa.App).Assembly)); }
catch (Exception e) { Report(e); }
if (!Pump(() => ended || PageText.Front(out _) != null, 30))
    Console.WriteLine("[device] no page after 30 s");

var input = new BlockingCollection<string>();
new Thread(() =>
{
    string l;
    while ((l = Console.ReadLine()) != null) input.Add(l);
    input.CompleteAdding();
}) { IsBackground = true }.Start();

if (!ended) Show(false);
while (!ended)
{
    string line = null;
    Pump(() => ended || input.TryTake(out line) || input.IsCompleted || !Equals(Front(), shown), double.MaxValue);
    if (ended) break;
    if (line == null)
    {
        if (input.IsCompleted) break;
        Show(false); // the app changed the screen by itself
        continue;
    }
    line = line.Trim();
    if (line.Length == 0 || line.StartsWith("#")) continue;
    if (Console.IsInputRedirected) Console.WriteLine("> " + line);
    if (line == "quit") break;
    try { Execute(line); }
    catch (Exception e) { Report(e); }
    Pump(() => ended, 0.2);
    if (!ended) Show(line == "show");
}
Console.WriteLine(ended ? "[device] the app has ended" : "[device] quit");
return 0;

// ---- the screen ----

object Front()
{
    page = PageText.Front(out kind);
    var dialog = AndroidHost.PendingDialogs.LastOrDefault();
    if (menuRow != null && !PageText.Walk(page).Contains(menuRow.List)) menuRow = null;
    return (page, kind, dialog, menuRow);
}

void Show(bool draw)
{
    foreach (var (a, o) in requested)
    {
        // Nothing rotates here: a change is only printed, and an activity whose first request is
        // Unspecified prints nothing.
        if (orientations.TryGetValue(a, out var was) ? was == o : o == Android.Content.PM.ScreenOrientation.Unspecified) continue;
        orientations[a] = o;
        Console.WriteLine($"[orientation] {a.GetType().Name} requests {o}");
    }
    shown = Front();
    if (page == null) { Console.WriteLine($"== ({kind}: no page) =="); return; }
    names = PageText.Names(page);
    try { foreach (var l in PageText.Render(page, kind, draw)) Console.WriteLine(l); }
    catch (Exception e) { Report(e); }
    if (menuRow != null)
        Console.WriteLine($"  ** menu of '{menuRow.Text}': " + string.Join("  ", menuRow.Cell.ContextActions.Select(m => "[" + m.Text + "]")));
    var dialog = AndroidHost.PendingDialogs.LastOrDefault();
    if (dialog != null)
    {
        var (text, choices) = PageText.Dialog(dialog);
        Console.WriteLine("  ** " + text + "  " + string.Join("  ", choices.Select(c => "[" + c.Choice + "]")));
    }
}

// Runs the main loop until done() or the timeout (seconds); an exception the app throws on the loop is reported and the loop goes on.
bool Pump(Func<bool> done, double seconds)
{
    var end = DateTime.UtcNow.AddSeconds(Math.Min(seconds, 1e7));
    while (true)
    {
        try { return loop.RunUntil(done, end - DateTime.UtcNow > TimeSpan.Zero ? end - DateTime.UtcNow : TimeSpan.Zero); }
        catch (Exception e) { Report(e); }
    }
}

void Report(Exception e)
{
    while ((e is TargetInvocationException || e is AggregateException) && e.InnerException != null) e = e.InnerException;
    Console.WriteLine($"[error] {e.GetType().Name}: {e.Message}");
    foreach (var l in (e.StackTrace ?? "").Split('\n').Select(s => s.Trim()).Where(s => s.Length > 0).Take(4))
        Console.WriteLine("        " + l);
}

// ---- commands ----

void Execute(string line)
{
    Front();
    int sp = line.IndexOf(' ');
    string cmd = sp < 0 ? line : line.Substring(0, sp), rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
    var elements = page == null ? new List<Element>() : PageText.Walk(page).ToList();
    names = page == null ? null : PageText.Names(page);
    var dialog = AndroidHost.PendingDialogs.LastOrDefault();
    // As with a modal Android dialog, an open dialog accepts only a choice or back; other commands
    // are refused.
    if (dialog != null && cmd != "tap" && cmd != "back" && cmd != "wait" && cmd != "show")
    {
        Console.WriteLine("[device] a dialog is open: tap a choice or back");
        return;
    }
    switch (cmd)
    {
        case "show": break;
        case "help": Console.WriteLine(Help); break;
        case "wait": Pump(() => ended, double.Parse(rest, CultureInfo.InvariantCulture)); break;
        case "back": Back(dialog); break;
        case "tap": Tap(rest, dialog, elements); break;
        case "select":
        {
            var row = PageText.Match(Rows(elements), r => new[] { r.Text }, rest) ?? throw Missing("row", rest);
            TapRow(row);
            break;
        }
        case "menu":
        {
            var row = PageText.Match(Rows(elements).Where(r => r.Cell.ContextActions.Count > 0), r => new[] { r.Text }, rest) ?? throw Missing("row with a menu", rest);
            menuRow = row;
            break;
        }
        case "type":
        {
            var (field, text) = Split(rest);
            var input = Field<InputView>(elements, field, e => (e as Entry)?.Placeholder ?? (e as Editor)?.Placeholder);
            var controller = (IElementController)input;
            // The whole text is set in one assignment, so TextChanged fires once rather than once
            // per key as on a keyboard; setting focus around it still runs the Focused and
            // Unfocused handlers.
            controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            input.Text = text;
            controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            break;
        }
        case "pick":
        {
            var (field, item) = Split(rest);
            var picker = Field<Picker>(elements, field, p => p.Title);
            var chosen = PageText.Match(picker.Items, s => new[] { s }, item) ?? throw Missing("item", item);
            // The item is set directly; no picker dialog is shown or answered.
            picker.SelectedIndex = picker.Items.IndexOf(chosen);
            break;
        }
        case "date":
        {
            var (field, date) = Split(rest);
            Field<DatePicker>(elements, field, d => "date").Date = DateTime.ParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            break;
        }
        case "draw":
        {
            var (field, points) = Split(rest);
            var pads = elements.OfType<SignaturePadView>().ToList();
            if (field.Contains(',') && pads.Count == 1) points = field + " " + points;
            var pad = field.Contains(',') && pads.Count == 1 ? pads[0] : Field<SignaturePadView>(elements, field, p => "signature");
            // All the points go in as one stroke at once, with no touch events between them.
            pad.AddStroke(points.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(p =>
            {
                var xy = p.Split(',');
                return new Point(double.Parse(xy[0], CultureInfo.InvariantCulture), double.Parse(xy[1], CultureInfo.InvariantCulture));
            }));
            break;
        }
        case "tab":
        {
            var tabs = elements.OfType<MultiPage<Page>>().FirstOrDefault() ?? throw Missing("tabbed page", "");
            var tab = PageText.Match(tabs.Children, c => new[] { c.Title }, rest) ?? throw Missing("tab", rest);
            // As Android's tab bar does: the tab left disappears, the tab chosen appears.
            tabs.CurrentPage?.SendDisappearing();
            tabs.CurrentPage = tab;
            tab.SendAppearing();
            break;
        }
        default: Console.WriteLine("[device] unknown command\n" + Help); break;
    }
}

void Back(PlatformDialog dialog)
{
    if (dialog != null)
    {
        // Back cancels an Android dialog.
        dialog.Alert?.SetResult(false);
        dialog.ActionSheet?.SetResult(null);
        dialog.Prompt?.SetResult(null);
    }
    else if (menuRow != null) menuRow = null;
    else (AndroidHost.CurrentActivity ?? throw Missing("activity", "")).OnBackPressed();
}

void Tap(string text, PlatformDialog dialog, List<Element> elements)
{
    var targets = new List<(string Key, Action Act)>();
    if (dialog != null)
        targets.AddRange(PageText.Dialog(dialog).Choices);
    else
    {
        if (menuRow != null)
        {
            var row = menuRow;
            foreach (var m in row.Cell.ContextActions)
                targets.Add((m.Text, () => { menuRow = null; ((IMenuItemController)m).Activate(); }));
        }
        foreach (var e in elements)
        {
            if (e is Button b)
                targets.Add((string.IsNullOrEmpty(b.Text) ? PageText.Name(b, names) ?? (b.ImageSource as FileImageSource)?.File : b.Text, () =>
                {
                    if (!b.IsEnabled) Console.WriteLine("[device] the button is disabled");
                    else ((IButtonController)b).SendClicked(); // runs Command (if set) and Clicked, as a tap does
                }));
            else if (e is Switch s)
                targets.Add((PageText.Name(s, names) ?? "switch", () => s.IsToggled = !s.IsToggled));
        }
        foreach (var r in Rows(elements)) targets.Add((r.Text, () => TapRow(r)));
    }
    var hit = PageText.Match(targets, t => new[] { t.Key }, text);
    if (hit.Act == null) throw Missing("button, row or choice", text);
    hit.Act();
}

void TapRow(Row r)
{
    if (r.Group >= 0) r.List.NotifyRowTapped(r.Group, r.Index, r.Cell);
    else r.List.NotifyRowTapped(r.Index, r.Cell);
}

IEnumerable<Row> Rows(List<Element> elements) => elements.OfType<ListView>().SelectMany(PageText.Rows);

T Field<T>(List<Element> elements, string field, Func<T, string> label) where T : Element
    => PageText.Match(elements.OfType<T>(), e => new[] { PageText.Name(e, names), e.AutomationId, label(e) }, field)
       ?? throw Missing(typeof(T).Name, field);

(string, string) Split(string s)
{
    if (s.StartsWith("\"") && s.IndexOf('"', 1) > 0)
    {
        int q = s.IndexOf('"', 1);
        return (s.Substring(1, q - 1), s.Substring(q + 1).Trim());
    }
    int sp = s.IndexOf(' ');
    return sp < 0 ? (s, "") : (s.Substring(0, sp), s.Substring(sp + 1).Trim());
}

Exception Missing(string what, string text) => new InvalidOperationException($"no {what} '{text}' on the screen");
