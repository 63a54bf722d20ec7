// Stand-in for Rhino 8 (a CAD host program that cannot run here) and its SDK, RhinoCommon (not
// served by the package registry): only the members that src/ProjectPlugin.cs uses, in Rhino's
// namespaces and with its signatures. Rhino's settings live in memory only, and RunScript runs no
// Python. The few members marked "host-side" are how example/ and the tests do Rhino's part.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Rhino
{
    public static class RhinoApp
    {
        public static event EventHandler Idle;

        public static void WriteLine(string message) => Console.WriteLine(message);

        public static bool RunScript(string script, bool echo)
        {
            Console.WriteLine("RunScript: " + script);
            Scripts.Add(script);
            return true;
        }

        // host-side: the macros handed to RunScript, in order
        public static List<string> Scripts { get; } = new List<string>();

        // host-side: Rhino raises Idle once it has nothing else to do
        public static void RaiseIdle() => Idle?.Invoke(null, EventArgs.Empty);
    }

    public class RhinoDoc { }
}

namespace Rhino.Commands
{
    public enum Result { Success, Failure }

    public enum RunMode { Interactive }

    [Flags]
    public enum Style { ScriptRunner = 2 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CommandStyleAttribute : Attribute
    {
        public CommandStyleAttribute(Style styles) { }
    }

    public abstract class Command
    {
        public abstract string EnglishName { get; }

        protected abstract Result RunCommand(RhinoDoc doc, RunMode mode);

        // host-side: Rhino runs a command typed at its command line
        public Result Run(RhinoDoc doc) => RunCommand(doc, RunMode.Interactive);
    }
}

namespace Rhino.PlugIns
{
    public enum PlugInLoadTime { WhenNeeded, AtStartup }

    public enum LoadReturnCode { Success }

    public abstract class PlugIn
    {
        public virtual PlugInLoadTime LoadTime => PlugInLoadTime.WhenNeeded;

        protected virtual LoadReturnCode OnLoad(ref string errorMessage) => LoadReturnCode.Success;

        // host-side: Rhino runs OnLoad when it loads the plug-in
        public LoadReturnCode Load()
        {
            string errorMessage = "";
            return OnLoad(ref errorMessage);
        }

        public static bool LoadPlugIn(Guid pluginId)
        {
            Loaded.Add(pluginId);
            return true;
        }

        // host-side: the ids handed to LoadPlugIn
        public static List<Guid> Loaded { get; } = new List<Guid>();
    }
}

namespace Rhino.Display
{
    public class DisplayModeDescription
    {
        static readonly Dictionary<Guid, DisplayModeDescription> Modes = new Dictionary<Guid, DisplayModeDescription>();

        public static DisplayModeDescription GetDisplayMode(Guid id) => Modes.TryGetValue(id, out var mode) ? mode : null;

        // The id is read from the ini's [DisplayMode\<guid>] section header; Guid.Empty when it has none.
        public static Guid ImportFromFile(string filename)
        {
            Match m = Regex.Match(File.ReadAllText(filename), @"\[DisplayMode\\([^\]]*)\]");
            if (!m.Success || !Guid.TryParse(m.Groups[1].Value, out Guid id)) return Guid.Empty;
            Modes[id] = new DisplayModeDescription();
            return id;
        }
    }
}

namespace Rhino.ApplicationSettings
{
    public static class CommandAliasList
    {
        static readonly Dictionary<string, string> Aliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static bool IsAlias(string alias) => Aliases.ContainsKey(alias);

        public static string GetMacro(string alias) => Aliases.TryGetValue(alias, out var macro) ? macro : null;

        public static bool SetMacro(string alias, string macro)
        {
            if (!IsAlias(alias)) return false;
            Aliases[alias] = macro;
            return true;
        }

        public static bool Add(string alias, string macro) => Aliases.TryAdd(alias, macro);
    }

    public enum ShortcutKey
    {
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        CtrlF1, CtrlF2, CtrlF3, CtrlF4, CtrlF5, CtrlF6, CtrlF7, CtrlF8, CtrlF9, CtrlF10, CtrlF11, CtrlF12,
        Ctrl0, Ctrl1, Ctrl2, Ctrl3, Ctrl4, Ctrl5, Ctrl6, Ctrl7, Ctrl8, Ctrl9,
        CtrlA, CtrlB, CtrlC, CtrlD, CtrlE, CtrlF, CtrlG, CtrlH, CtrlI, CtrlJ, CtrlK, CtrlL, CtrlM,
        CtrlN, CtrlO, CtrlP, CtrlQ, CtrlR, CtrlS, CtrlT, CtrlU, CtrlV, CtrlW, CtrlX, CtrlY, CtrlZ
    }

    public static class ShortcutKeySettings
    {
        static readonly Dictionary<ShortcutKey, string> Macros = new Dictionary<ShortcutKey, string>();

        public static string GetMacro(ShortcutKey key) => Macros.TryGetValue(key, out var macro) ? macro : "";

        public static void SetMacro(ShortcutKey key, string macro) => Macros[key] = macro;
    }
}
