/*
 * Turns one typed command into a reflective call on a live scene component, then runs one engine
 * frame and returns everything printed along the way. A command names a component as
 * "Type#n.Member". Find picks the n-th active component of that class, Target splits off the
 * member and argument, and Press or TypeText act on the result. Press first checks the Buttons
 * table, so a method behind a disabled or hidden button does nothing. Engine errors raised during
 * the command or the frame are appended when the buffer is flushed. Build must run before any
 * command, and Teardown resets the static engine state and caches so another Host can build in the
 * same process.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: builds the scene (Scene.cs), runs frames and turns typed commands into
/// button presses. Run returns what a command printed.
/// </summary>
public partial class Host
{
    /// <summary>
    /// Covers instance fields of every visibility; callers add DeclaredOnly and walk base types
    /// themselves, because a derived type does not return its base classes' private fields.
    /// </summary>
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    readonly string dataDir;
    /// <summary>
    /// Collects Print lines from Build and Run until Flush drains them.
    /// </summary>
    readonly StringBuilder output = new StringBuilder();

    // The button each method sits behind in the scene (its onClick); a press through a disabled or hidden button does nothing.
    static readonly (string type, string method, string arg, string button)[] Buttons =
    {
        ("ChestInfoUINormal", "Buy", "1", "buy1"), ("ChestInfoUINormal", "Buy", "10", "buy10"), ("ChestInfoUINormal", "BuyAgain", null, "tryAgainButton"),
        ("ChestInfoUISoul", "Buy", null, "buyButton"), ("ChestInfoUISoul", "BuyAgain", null, "tryAgainButton"),
        ("ChestInfoUIGem", "Buy", null, "buyButton"), ("ChestInfoUIGem", "BuyAgain", null, "tryAgainButton"),
        ("PopupInventoryItemInfo", "Sell", null, "sellButton"),
        ("UITabAlchemyForgeItem", "ButtonEnhance", null, "enhanceButton"), ("UITabAlchemyForgeItem", "ButtonUpgrade", null, "upgradeButton"),
        ("TabForgottenTowerLogin", "Login", null, "loginButton"), ("TabForgottenTowerLogin", "Register", null, "registerButton"),
    };

    public Host(string dataDir = null)
    {
        // When GAME_SERVER is unset, it is pointed at a loopback URL on GAME_SERVER_PORT, or on
        // 8765 when that is unset too; a value that is already set is kept.
        this.dataDir = dataDir ?? FindDataDir();
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER")))
            Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "8765"));
    }

    /// <summary>data/ next to the working directory or the assembly, or one of their parents.</summary>
    public static string FindDataDir()
    {
        // The working directory and its parents are searched first, then the base directory and
        // its parents; the first directory that holds data/HeroDatabase.json wins.
        foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                if (File.Exists(Path.Combine(d.FullName, "data", "HeroDatabase.json"))) return Path.Combine(d.FullName, "data");
        // Falls back to a path that may not exist; Build then throws DirectoryNotFoundException
        // before loading anything.
        return Path.Combine(Directory.GetCurrentDirectory(), "data");
    }

    public void Teardown()
    {
        // Clears the engine plus the shared-component and prefab caches and the static init and ad
        // counters, so the next Build starts from nothing.
        Engine.Reset();
        shared.Clear();
        prefabs.Clear();
        SystemGenerator.isInitSystem = false;
        Vungle.Reset();
        GoogleMobileAds.Api.InterstitialAd.shownCount = 0;
    }

    void Print(string line) => output.AppendLine(line);

    string Flush()
    {
        // Engine errors are printed after the command's own lines, and both buffers are cleared,
        // so each Run returns only its own output.
        foreach (var e in Engine.errors) Print("error: " + e);
        Engine.errors.Clear();
        var s = output.ToString();
        output.Clear();
        return s;
    }

    /// <summary>Runs one command and one frame after it; returns what it printed.</summary>
    public string Run(string line)
    {
        line = line.Trim();
        // Blank lines and "#" lines return "" at once, without echoing and without running a
        // frame.
        if (line.Length == 0 || line.StartsWith("#")) return "";
        int sp = line.IndexOf(' ');
        // For example, "press ChestInfoUINormal.Buy 10" gives cmd "press" and rest
        // "ChestInfoUINormal.Buy 10"; a line without a space has an empty rest.
        string cmd = sp < 0 ? line : line.Substring(0, sp), rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
        Print("> " + line);
        try
        {
            switch (cmd)
            {
                case "press": Press(rest); break;
                case "type": TypeText(rest); break;
                // "escape" and "back" both map to Escape; any other name is parsed
                // case-insensitively, so "key space" gives KeyCode.Space.
                case "key": Engine.PressKey(rest == "escape" || rest == "back" ? KeyCode.Escape : (KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); break;
                // Parsed with the invariant culture, so "0.5" means half a second whatever the
                // machine's locale.
                case "wait": Engine.Wait(float.Parse(rest, CultureInfo.InvariantCulture)); break;
                case "show": Show(); break;
                case "add": Add(rest); break;
                case "quit": Application.Quit(); break;
                default: Print("unknown command: " + cmd); break;
            }
        }
        catch (TargetInvocationException e) { Print("error: " + e.InnerException); }
        catch (Exception e) { Print("host: " + (e is ArgumentException || e is FormatException ? e.Message : e.ToString())); }
        // The frame runs even after a failed command; only a requested quit skips it.
        if (!Engine.quitRequested) Engine.Frame();
        return Flush();
    }

    bool InputBlocked()
    {
        // Input is refused only when an EventSystem exists but is disabled; with no EventSystem at
        // all, commands go through.
        if (EventSystem.current == null || EventSystem.current.enabled) return false;
        Print("input refused: the EventSystem is disabled");
        return true;
    }

    /// <summary>The n-th active component whose class is named name ("Type" or "Type#n"), in creation order.</summary>
    static Component Find(string spec)
    {
        // "PopupCombat#1" gives name "PopupCombat" and n 1, and no '#' means n 0. A non-numeric
        // index throws FormatException, which Run prints as its message.
        int n = 0, h = spec.IndexOf('#');
        string name = h < 0 ? spec : spec.Substring(0, h);
        if (h >= 0) n = int.Parse(spec.Substring(h + 1));
        // Only objects active in the hierarchy count, so an index shifts as objects are shown or
        // hidden.
        var list = Engine.SceneObjects().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.GetComponents<Component>()).Where(c => c.GetType().Name == name).ToList();
        if (n >= list.Count) throw new ArgumentException($"no active {name}#{n} ({list.Count} active)");
        return list[n];
    }

    static (Component target, string member, string arg) Target(string rest)
    {
        int sp = rest.IndexOf(' ');
        // "ChestInfoUINormal.Buy 10" gives head "ChestInfoUINormal.Buy" and arg "10"; arg is null
        // when there is no space, and the member is everything after the first dot.
        string head = sp < 0 ? rest : rest.Substring(0, sp), arg = sp < 0 ? null : rest.Substring(sp + 1);
        int dot = head.IndexOf('.');
        if (dot < 0) throw new ArgumentException("expected Type[#n].Member");
        return (Find(head.Substring(0, dot)), head.Substring(dot + 1), arg);
    }

    void Press(string rest)
    {
        if (InputBlocked()) return;
        var (target, name, arg) = Target(rest);
        // An entry applies when type and method match and the entry's arg is null or equals the
        // trimmed argument, so "Buy 10" checks only buy10. The button must be both interactable
        // and active; it is reported "disabled" when not interactable, otherwise "hidden".
        foreach (var e in Buttons)
            if (e.type == target.GetType().Name && e.method == name && (e.arg == null || e.arg == arg?.Trim())
                && Get(target, e.button) is Button b && !(b.interactable && b.isActiveAndEnabled))
            {
                Print($"{e.button} is {(b.interactable ? "hidden" : "disabled")}: nothing happens");
                return;
            }
        // Everything after the member is one argument, so a call passes either zero arguments or
        // one.
        int given = arg == null ? 0 : 1;
        // Candidates need at most `given` required parameters, not counting PointerEventData, and
        // at least `given` parameters in all; the one with the fewest parameters wins. With one
        // argument, for example, a one-parameter overload beats one that adds an optional second.
        var m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .Where(x => x.Name == name && x.GetParameters().Count(p => !p.IsOptional && p.ParameterType != typeof(PointerEventData)) <= given && x.GetParameters().Length >= given)
            .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
        if (m == null) throw new ArgumentException($"{target.GetType().Name} has no public {name} taking {given} argument(s)");
        if (m.IsGenericMethodDefinition)
            m = m.MakeGenericMethod(m.GetGenericArguments().Select(a => a.GetGenericParameterConstraints().FirstOrDefault(c => !c.IsInterface) ?? typeof(object)).ToArray());
        var ps = m.GetParameters();
        var args = new object[ps.Length];
        // The argument fills only the first parameter. A PointerEventData parameter gets a fresh
        // event on the current EventSystem, other optional parameters get their defaults, and any
        // other parameter gets null.
        for (int i = 0; i < ps.Length; i++)
            args[i] = i < given ? Parse(arg, ps[i].ParameterType)
                : ps[i].ParameterType == typeof(PointerEventData) ? new PointerEventData(EventSystem.current)
                : ps[i].IsOptional ? ps[i].DefaultValue : null;
        var result = m.Invoke(target, args);
        // Unity objects print their name and instance id; a destroyed one tests false and prints
        // "null".
        if (m.ReturnType != typeof(void)) Print("-> " + (result is UnityEngine.Object o ? (o ? o.name + " #" + o.GetInstanceID() : "null") : result?.ToString() ?? "null"));
    }

    static object Parse(string s, Type t)
    {
        if (t == typeof(string)) return s;
        if (t.IsEnum) return Enum.Parse(t, s, true);
        // Strings pass through and enums parse case-insensitively; anything else is converted with
        // the invariant culture, so "10" becomes int 10. Text that does not parse throws
        // FormatException.
        return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }

    void TypeText(string rest)
    {
        if (InputBlocked()) return;
        var (target, name, text) = Target(rest);
        // The member names a serialized field that must hold an InputField; with no text after it,
        // the field is cleared to "".
        var f = Fields(target.GetType()).FirstOrDefault(x => x.Name == name) ?? throw new ArgumentException("no field " + name);
        ((InputField)f.GetValue(target)).text = text ?? "";
    }

    void Add(string typeName)
    {
        // Takes a full type name from the assembly that declares UISystem and adds that component
        // on a new root object of the same name.
        var t = typeof(UISystem).Assembly.GetType(typeName) ?? throw new ArgumentException("no type " + typeName);
        new GameObject(typeName).AddComponent(t);
        Print("added " + typeName);
    }

    static object Get(object o, string field)
    {
        // Walks base types so private fields declared on a base class are found. A null object or
        // a missing field returns null, which lets Show chain Get calls without checks.
        for (var t = o?.GetType(); t != null; t = t.BaseType)
            if (t.GetField(field, All | BindingFlags.DeclaredOnly) is FieldInfo f) return f.GetValue(o);
        return null;
    }

    /// <summary>
    /// Builds the path from the root down, for example "A/B/Text" for a Text under B under root A.
    /// </summary>
    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    /// <summary>Prints the current panel, the open popups, music and banner, then every active text and disabled button.</summary>
    void Show()
    {
        // Read through the private field; "none" is printed when it is unset or destroyed.
        var panel = Get(UISystem.Instance, "currentPanel") as sPanel;
        Print("panel: " + (panel ? panel.GetType().Name : "none"));
        var roots = Engine.SceneObjects().Where(g => g.transform.parent == null && g.activeInHierarchy).ToList();
        // GetComponentsInChildren without includeInactive skips inactive children, so only visible
        // parts are listed.
        var all = roots.SelectMany(r => r.GetComponentsInChildren<Component>()).ToList();
        Print("popups: " + string.Join(", ", all.OfType<sPopup>().Select(p => p.GetType().Name)));
        // A missing link anywhere in the chain yields null, and then no music line is printed.
        var bg = Get(Get(Get(SoundSystem.Instance, "soundBG"), "soundInstance"), "m_source") as AudioSource;
        if (bg) Print("music: " + (bg.clip ? bg.clip.name : "none") + (bg.mute ? " (muted)" : "") + (SoundSystem.soundEffects.isMute ? ", effects muted" : ""));
        // Sources that loop are left out, so background music does not appear among the effects.
        var fx = all.OfType<SoundInstance>().Select(x => Get(x, "m_source") as AudioSource).Where(a => a && !a.loop && a.clip).Select(a => a.clip.name).ToList();
        if (fx.Count > 0) Print("effects: " + string.Join(", ", fx));
        var banner = Get(ThirdPartySystem.Get<GoogleAdmob>(), "GA_Banner") as GoogleMobileAds.Api.BannerView;
        Print("banner: " + (banner != null && banner.isShowing ? "shown" : "hidden") + ", interstitials shown: " + GoogleMobileAds.Api.InterstitialAd.shownCount);
        foreach (var c in all)
        {
            // Line breaks are shown as " | " and trailing separators are trimmed; empty texts are
            // skipped.
            if (c is Text t && !string.IsNullOrEmpty(t.text)) Print(PathOf(t.transform) + ": " + t.text.Replace("\n", " | ").TrimEnd(' ', '|'));
            else if (c is Button b && !b.interactable) Print(PathOf(b.transform) + ": [disabled button]");
        }
    }
}
