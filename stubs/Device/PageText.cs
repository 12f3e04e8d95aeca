// The device's screen as text: which page is in front (top popup, else top modal page, else main page),
// its visible controls line by line (what renderers drew, on request) and the controls a command names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Rg.Plugins.Popup.Services;
using SignaturePad.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

/// <summary>A list row: its cell, where it sits (for NotifyRowTapped) and its text.</summary>
sealed record Row(ListView List, Cell Cell, int Group, int Index, string Text);

static class PageText
{
    /// <summary>The page in front and how it is shown ("popup", "modal", "main"); null while no app is loaded.</summary>
    public static Page Front(out string kind)
    {
        var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
        var activity = AndroidHost.CurrentActivity as FormsAppCompatActivity;
        if (popup != null) { kind = "popup"; return popup; }
        if (activity?.LoadedApplication == null) { kind = AndroidHost.CurrentActivity?.GetType().Name ?? "no activity"; return null; }
        kind = activity.LoadedApplication.NavigationProxy.ModalStack.Count > 0 ? "modal" : "main";
        return activity.CurrentPage;
    }

    // ---- the visual tree ----

    static bool Hidden(Element e) => e is VisualElement v && !v.IsVisible;

    /// <summary>What is shown under e: a multi-page's current page, a list's rows' views, else the logical (template-expanded) children.</summary>
    static IEnumerable<Element> Children(Element e)
    {
        switch (e)
        {
            case MultiPage<Page> mp: return mp.CurrentPage == null ? new Element[0] : new Element[] { mp.CurrentPage };
            case NavigationPage np: return np.CurrentPage == null ? new Element[0] : new Element[] { np.CurrentPage };
            case FlyoutPage fp: return new Element[] { fp.Detail };
            case ListView lv: return Rows(lv).Select(r => (Element)(r.Cell as ViewCell)?.View).Where(v => v != null);
            default: return ((IElementController)e).LogicalChildren;
        }
    }

    /// <summary>Visible elements under root (root included), in order.</summary>
    public static IEnumerable<Element> Walk(Element root)
    {
        if (root == null || Hidden(root)) yield break;
        yield return root;
        foreach (var c in Children(root).ToArray())
            foreach (var d in Walk(c)) yield return d;
    }

    public static List<Row> Rows(ListView lv)
    {
        var rows = new List<Row>();
        var items = ((ITemplatedItemsView<Cell>)lv).TemplatedItems;
        if (lv.IsGroupingEnabled)
            for (int g = 0; g < items.Count; g++)
            {
                var group = items.GetGroup(g);
                for (int i = 0; i < group.Count; i++) rows.Add(new Row(lv, group[i], g, i, CellText(group[i])));
            }
        else
            for (int i = 0; i < items.Count; i++) rows.Add(new Row(lv, items[i], -1, i, CellText(items[i])));
        return rows;
    }

    static string CellText(Cell cell) => cell switch
    {
        TextCell t => string.Join(" ", new[] { t.Text, t.Detail }.Where(s => !string.IsNullOrEmpty(s))),
        SwitchCell s => $"{s.Text}: {(s.On ? "on" : "off")}",
        EntryCell en => $"{en.Label}: {en.Text}",
        ViewCell v => string.Join(" ", Walk(v.View).Select(e => Token(e, null)).Where(t => !string.IsNullOrEmpty(t))),
        _ => cell?.ToString(),
    };

    // ---- names (x:Name fields of the page and of the app's own views; else StyleId / AutomationId) ----

    public static Dictionary<Element, string> Names(Page page)
    {
        var names = new Dictionary<Element, string>();
        foreach (var owner in Walk(page).Where(e => e.GetType().Assembly != typeof(Element).Assembly))
            for (var t = owner.GetType(); t != null && t.Assembly != typeof(Element).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (typeof(Element).IsAssignableFrom(f.FieldType) && f.GetValue(owner) is Element el && !names.ContainsKey(el))
                        names[el] = f.Name;
        return names;
    }

    public static string Name(Element e, Dictionary<Element, string> names)
        => names != null && names.TryGetValue(e, out var n) ? n : e.StyleId ?? e.AutomationId;

    /// <summary>The first of candidates whose key equals text (exactly, then ignoring case), else contains it.</summary>
    public static T Match<T>(IEnumerable<T> candidates, Func<T, IEnumerable<string>> keys, string text)
    {
        // "TEXT#N" takes the Nth match (e.g. the switch of the 3rd list row).
        int nth = 1, hash = text.LastIndexOf('#');
        if (hash > 0 && int.TryParse(text.Substring(hash + 1), out int n) && n > 0) { nth = n; text = text.Substring(0, hash); }
        var list = candidates.ToList();
        var tests = new Func<string, bool>[] { k => k == text, k => string.Equals(k, text, StringComparison.OrdinalIgnoreCase), k => k.Contains(text, StringComparison.OrdinalIgnoreCase) };
        foreach (var test in tests)
        {
            var hits = list.Where(c => keys(c).Any(k => !string.IsNullOrEmpty(k) && test(k))).ToList();
            if (hits.Count >= nth) return hits[nth - 1];
        }
        return default;
    }

    // ---- text ----

    static string Flat(string s) => (s ?? "").Replace("\r\n", " / ").Replace('\n', ' ').Replace('\r', ' ');

    /// <summary>A control's one-line text; "" for a control that shows nothing; null for a container.</summary>
    static string Token(Element e, Dictionary<Element, string> names)
    {
        string name = names == null ? null : Name(e, names);
        string Field(string label) => string.Join("/", new[] { name, label }.Where(s => !string.IsNullOrEmpty(s)).Distinct());
        string token = e switch
        {
            Label l => Flat(l.FormattedText?.ToString() ?? l.Text),
            Button b => "[" + (!string.IsNullOrEmpty(b.Text) ? Flat(b.Text) : name != null ? "#" + name : b.ImageSource is FileImageSource f ? "<" + f.File + ">" : " ") + "]",
            Entry en => "{" + Field(en.Placeholder) + ": " + (en.IsPassword ? new string('*', en.Text?.Length ?? 0) : en.Text) + "}",
            Editor ed => "{" + Field(ed.Placeholder) + ": " + Flat(ed.Text) + "}",
            Picker p => "{" + Field(p.Title) + ": " + (p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : "") + "} of (" + Items(p) + ")",
            DatePicker d => "{" + (name ?? "date") + ": " + d.Date.ToString("yyyy-MM-dd") + "}",
            Switch s => "{" + (name ?? "switch") + ": " + (s.IsToggled ? "on" : "off") + "}",
            SignaturePadView sp => "{" + (name ?? "signature") + ": " + (sp.IsBlank ? "blank" : "strokes " + sp.Strokes.Count()) + "}",
            ActivityIndicator a => a.IsRunning ? "(busy)" : "",
            Image i => i.Source is FileImageSource f ? "<" + f.File + ">" : "",
            BoxView => "",
            _ => null,
        };
        if (!string.IsNullOrEmpty(token) && !(e is Label) && e is VisualElement v && !v.IsEnabled) token += "(disabled)";
        return token;
    }

    static string Items(Picker p)
    {
        var items = p.Items.Take(20).ToList();
        return string.Join(" | ", items) + (p.Items.Count > items.Count ? $" | ... ({p.Items.Count} items)" : "");
    }

    /// <summary>The page as lines; with draw, each control drawn by a custom renderer is followed by what it set and drew.</summary>
    public static List<string> Render(Page page, string kind, bool draw)
    {
        var lines = new List<string>();
        var names = Names(page);
        Platform.LayoutPage(page);
        string title = page.Title;
        if (page is MultiPage<Page> tabs)
        {
            lines.Add("  tabs: " + string.Join(" | ", tabs.Children.Select(c => c == tabs.CurrentPage ? "*" + c.Title + "*" : c.Title)));
            title = string.Join(" - ", new[] { title, tabs.CurrentPage?.Title }.Where(s => !string.IsNullOrEmpty(s)));
        }
        lines.Insert(0, $"== {(string.IsNullOrEmpty(title) ? "" : title + " ")}({page.GetType().Name}, {kind}) ==");
        Block(page, lines, names, draw);
        return lines;
    }

    static void Block(Element e, List<string> lines, Dictionary<Element, string> names, bool draw)
    {
        if (Hidden(e)) return;
        var token = Token(e, names);
        if (token != null) { Line(new[] { e }, lines, names, draw); return; }
        Drawn(e, lines, draw);
        if (e is ListView lv)
        {
            lines.Add($"  list {Name(lv, names)}:".Replace(" :", ":"));
            foreach (var r in Rows(lv))
            {
                lines.Add("   - " + r.Text);
                foreach (var v in Walk((r.Cell as ViewCell)?.View)) Drawn(v, lines, false);
            }
            return;
        }
        var children = Children(e).Where(c => !Hidden(c)).ToList();
        if (e is Grid) children = children.OrderBy(Grid.GetRow).ThenBy(Grid.GetColumn).ToList();
        bool rowWise = e is Grid || (e is StackLayout s && s.Orientation == StackOrientation.Horizontal);
        var run = new List<Element>();
        int row = -1;
        foreach (var c in children)
        {
            bool leaf = Token(c, names) != null;
            if (!rowWise || !leaf || (e is Grid && Grid.GetRow(c) != row)) { Line(run, lines, names, draw); run.Clear(); }
            row = e is Grid ? Grid.GetRow(c) : row;
            if (!leaf) Block(c, lines, names, draw);
            else if (rowWise) run.Add(c);
            else Line(new[] { c }, lines, names, draw);
        }
        Line(run, lines, names, draw);
    }

    static void Line(IEnumerable<Element> controls, List<string> lines, Dictionary<Element, string> names, bool draw)
    {
        var list = controls.ToList();
        string text = string.Join("  ", list.Select(c => Token(c, names)).Where(t => !string.IsNullOrEmpty(t)));
        if (text.Length > 0) lines.Add("  " + text);
        foreach (var c in list) Drawn(c, lines, draw);
    }

    /// <summary>Creates the element's renderer as the platform does; a custom (app) renderer is drawn, and listed with draw.</summary>
    static void Drawn(Element e, List<string> lines, bool draw)
    {
        if (!(e is VisualElement v)) return;
        var renderer = Platform.GetOrCreateRenderer(v);
        if (renderer.GetType().Assembly == typeof(Platform).Assembly) return;
        var ops = Platform.Draw(renderer);
        if (draw) lines.AddRange(ops.Select(op => "      ~ " + op));
    }

    /// <summary>The dialog's text and its choices with their answers.</summary>
    public static (string Text, List<(string Choice, Action Answer)> Choices) Dialog(PlatformDialog d)
    {
        var choices = new List<(string, Action)>();
        void Add(string text, Action answer) { if (!string.IsNullOrEmpty(text)) choices.Add((text, answer)); }
        if (d.Alert != null)
        {
            Add(d.Alert.Accept, () => d.Alert.SetResult(true));
            Add(d.Alert.Cancel, () => d.Alert.SetResult(false));
            return ($"alert '{d.Alert.Title}': {Flat(d.Alert.Message)}", choices);
        }
        if (d.ActionSheet != null)
        {
            foreach (var b in d.ActionSheet.Buttons ?? new string[0]) Add(b, () => d.ActionSheet.SetResult(b));
            Add(d.ActionSheet.Destruction, () => d.ActionSheet.SetResult(d.ActionSheet.Destruction));
            Add(d.ActionSheet.Cancel, () => d.ActionSheet.SetResult(d.ActionSheet.Cancel));
            return ($"action sheet '{d.ActionSheet.Title}'", choices);
        }
        Add(d.Prompt.Accept, () => d.Prompt.SetResult(d.Prompt.InitialValue ?? ""));
        Add(d.Prompt.Cancel, () => d.Prompt.SetResult(null));
        return ($"prompt '{d.Prompt.Title}': {Flat(d.Prompt.Message)}", choices);
    }
}
