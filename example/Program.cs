// Plays Rhino's part, and no more: loads the plug-in at start, raises the first Idle, then runs
// each command named on the command line, as Rhino would when it is typed.
using System;
using System.Linq;
using Rhino;
using Rhino.Commands;
using RhinoCodePlatform.Rhino3D.Projects.Plugin;

public static class Gazda
{
    // pornirea Rhino: plug-in-ul se încarcă (AtStartup), apoi vine primul Idle
    public static ProjectPlugin Porneste()
    {
        var plugin = new ProjectPlugin();
        plugin.Load();
        RhinoApp.RaiseIdle();
        return plugin;
    }

    // comanda cu acest EnglishName dintre clasele Command ale plug-in-ului; null dacă nu există
    public static Result? Ruleaza(string nume)
    {
        Command comanda = typeof(ProjectPlugin).Assembly.GetTypes()
            .Where(t => t.IsSubclassOf(typeof(Command)) && !t.IsAbstract)
            .Select(t => (Command)Activator.CreateInstance(t))
            .FirstOrDefault(c => c.EnglishName == nume);
        return comanda?.Run(new RhinoDoc());
    }

    public static void Main(string[] args)
    {
        Porneste();
        foreach (string nume in args)
            Console.WriteLine(nume + ": " + (Ruleaza(nume)?.ToString() ?? "unknown command / comandă necunoscută"));
    }
}
