/*
 * Starts the plug-in through the host helpers and checks what it leaves behind: a copy of Rhino's
 * settings on the desktop, display modes, aliases, shortcut keys, counter files, and the macros
 * and plug-in ids handed to Rhino. The constructor points HOME, XDG_CONFIG_HOME and TMPDIR into a
 * fresh folder and captures console output, and Dispose restores both and deletes the folder. Each
 * test first writes setari.json, ini files or counter files under Setari, then calls Porneste and
 * reads the printed text it returns.
 */
using System;
using System.IO;
using System.Linq;
using Rhino;
using Rhino.ApplicationSettings;
using Rhino.Commands;
using Rhino.Display;
using Rhino.PlugIns;
using RhinoCodePlatform.Rhino3D.Projects.Plugin;
using Xunit;

// The plug-in and the Rhino stand-in hold static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the plug-in as example/ does, with the application-data, desktop and temp
// folders in a fresh folder. Rhino's settings outlive a test, so each test uses its own macros.
public class PluginTests : IDisposable
{
    /// <summary>
    /// Set and restored by index, so this order must match the noi array in the constructor: HOME
    /// gets casa, XDG_CONFIG_HOME gets casa/.config, TMPDIR gets casa/tmp.
    /// </summary>
    static readonly string[] Variabile = { "HOME", "XDG_CONFIG_HOME", "TMPDIR" };
    /// <summary>
    /// Read before the constructor body overwrites them; an unset variable reads null, and setting
    /// null in Dispose removes it again.
    /// </summary>
    readonly string[] vechi = Variabile.Select(Environment.GetEnvironmentVariable).ToArray();
    readonly string casa = Path.Combine(Path.GetTempPath(), "ixlenia-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Rhino's aliases and keys outlive the test, so this random suffix keeps one test's names and
    /// macros from matching another's.
    /// </summary>
    readonly string u = Guid.NewGuid().ToString("N");
    readonly TextWriter consola = Console.Out;
    readonly StringWriter iesire = new StringWriter();

    /// <summary>
    /// Lies under XDG_CONFIG_HOME as the constructor sets it; the tests expect the plug-in to read
    /// its settings and counter files here.
    /// </summary>
    string Setari => Path.Combine(casa, ".config", "IxleNia", "RhinoSetari");
    string Desktop => Path.Combine(casa, "Desktop");

    public PluginTests()
    {
        Directory.CreateDirectory(Setari);
        Directory.CreateDirectory(Desktop);
        Directory.CreateDirectory(Path.Combine(casa, "tmp"));
        string[] noi = { casa, Path.Combine(casa, ".config"), Path.Combine(casa, "tmp") };
        for (int i = 0; i < Variabile.Length; i++) Environment.SetEnvironmentVariable(Variabile[i], noi[i]);
        Console.SetOut(iesire);
    }

    public void Dispose()
    {
        Console.SetOut(consola);
        for (int i = 0; i < Variabile.Length; i++) Environment.SetEnvironmentVariable(Variabile[i], vechi[i]);
        Directory.Delete(casa, true);
    }

    string Porneste()
    {
        // Clearing first keeps earlier starts out of the returned text, which the second start in
        // the first test relies on.
        iesire.GetStringBuilder().Clear();
        Gazda.Porneste();
        return iesire.ToString();
    }

    void Scrie(string nume, string text)
    {
        // Creates any subfolder named in nume, such as DisplayModes for "DisplayModes/mod.ini".
        Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(Setari, nume)));
        File.WriteAllText(Path.Combine(Setari, nume), text);
    }

    string Marcaj(string ce) => Path.Combine(Setari, "aplica_" + ce + ".txt");

    [Fact]
    public void Setari_PrimaPornireLeAplica_ADouaPastreazaSiNumaraMarcajele()
    {
        Guid id = Guid.NewGuid();
        // An empty counter counts as three, so after the two starts below each file is expected to
        // hold 1.
        foreach (string ce in new[] { "moduri", "aliasuri", "taste" }) File.WriteAllText(Marcaj(ce), "");
        Scrie("setari.json", $$"""{"aliasuri": {"a{{u}}": "_Line", "b{{u}}": "_Box" }, "taste": {"F5": "{{u}}" } }""");
        Scrie("DisplayModes/mod.ini", $"[DisplayMode\\{id}]\nName=IxleNia\n");
        string rhino = Path.Combine(casa, ".config", "McNeel", "Rhinoceros", "8.0", "settings");
        Directory.CreateDirectory(rhino);
        // The copy is expected to hold only a.xml, so b.txt checks that other files are left out.
        File.WriteAllText(Path.Combine(rhino, "a.xml"), "<a/>");
        File.WriteAllText(Path.Combine(rhino, "b.txt"), "");
        // An existing alias with another macro is still counted, so the count below is 2: one
        // added, one changed from _Old.
        CommandAliasList.Add("b" + u, "_Old");

        string prima = Porneste();
        string copie = Directory.GetDirectories(Desktop).Single();
        Assert.Equal(new[] { "a.xml" }, Directory.GetFiles(copie).Select(Path.GetFileName));
        Assert.Contains("setările Rhino au fost copiate în: " + copie, prima);
        Assert.NotNull(DisplayModeDescription.GetDisplayMode(id));
        Assert.Equal("_Line", CommandAliasList.GetMacro("a" + u));
        Assert.Equal("_Box", CommandAliasList.GetMacro("b" + u));
        Assert.Equal(u, ShortcutKeySettings.GetMacro(ShortcutKey.F5));
        Assert.Contains("display modes / moduri de afișare: 1, aliases / aliasuri: 2, shortcut keys / taste: 1.", prima);

        string adoua = Porneste();
        Assert.Single(Directory.GetDirectories(Desktop));
        // The second start prints neither the copy line nor the counts, and no second desktop
        // folder appears.
        Assert.DoesNotContain("copiate", adoua);
        Assert.DoesNotContain("moduri de afișare", adoua);
        foreach (string ce in new[] { "moduri", "aliasuri", "taste" }) Assert.Equal("1", File.ReadAllText(Marcaj(ce)));
    }

    [Fact]
    public void Licenta_FaraPydMesajul_CuPydLansatorulDatScriptEditorului()
    {
        // With no ixlenia_license.pyd under .config/IxleNia/License, the start prints this line.
        Assert.Contains("❌ IxleNia: Fișierul de licență nu a fost găsit!", Porneste());

        string licenta = Path.Combine(casa, ".config", "IxleNia", "License");
        Directory.CreateDirectory(licenta);
        File.WriteAllText(Path.Combine(licenta, "ixlenia_license.pyd"), "");
        string text = Porneste();
        string lansator = Path.Combine(casa, "tmp", "IxleNia_Run", "ixlenia_launcher.py");
        string py = File.ReadAllText(lansator);
        Assert.Contains($"sys.path.insert(0, '{licenta}')", py);
        Assert.EndsWith("import ixlenia_license\nixlenia_license.run_init()", py);
        Assert.Equal($"_-ScriptEditor _Run \"{lansator}\"", RhinoApp.Scripts.Last());
        Assert.DoesNotContain("nu a fost găsit", text);
    }

    /// <summary>
    /// Climbs four folders from the test output folder to src/scripts, so it depends on how deep
    /// the build output sits.
    /// </summary>
    static readonly string Scripturi = Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "src", "scripts");

    [Fact]
    public void Comenzile_IsiScriuScriptulNeschimbatSiIlDauScriptEditorului()
    {
        Gazda.Porneste();
        string[] scripturi = Directory.GetFiles(Scripturi, "*.py");
        Assert.Equal(18, scripturi.Length);
        foreach (string script in scripturi)
        {
            string nume = Path.GetFileName(script);
            // Each script's file name without extension must be a command's EnglishName; otherwise
            // Ruleaza returns null and the check fails.
            Assert.Equal(Result.Success, Gazda.Ruleaza(Path.GetFileNameWithoutExtension(nume)));
            string temp = Path.Combine(casa, "tmp", "IxleNia_Run", "ixlenia_cmd_" + nume);
            // A byte comparison shows the script is written out unchanged.
            Assert.Equal(File.ReadAllBytes(script), File.ReadAllBytes(temp));
            Assert.Equal(new Guid("c9cba87a-23ce-4f15-a918-97645c05cde7"), PlugIn.Loaded.Last());
            Assert.Equal($"_-ScriptEditor _Run \"{temp}\"", RhinoApp.Scripts.Last());
        }
    }

    [Fact]
    public void GetEmbeddedScript_TextulScriptuluiLivrat_NullPentruUnulNelivrat()
    {
        ProjectPlugin plugin = Gazda.Porneste();
        Assert.Equal(File.ReadAllText(Path.Combine(Scripturi, "xBoard.py")), plugin.GetEmbeddedScript("xBoard.py"));
        Assert.Null(plugin.GetEmbeddedScript("xNuExista.py"));
    }

    [Fact]
    public void Marcaj_GolSauNenumericNumaraCaTrei_UnuSeStergeDarPasulRuleaza()
    {
        // Empty and "abc" both count as three and drop to 2; "1" deletes the file, yet the F6 key
        // is still set.
        File.WriteAllText(Marcaj("moduri"), "");
        File.WriteAllText(Marcaj("aliasuri"), "abc");
        File.WriteAllText(Marcaj("taste"), "1");
        Scrie("setari.json", $$"""{"taste": {"F6": "{{u}}" } }""");

        Porneste();
        Assert.Equal("2", File.ReadAllText(Marcaj("moduri")));
        Assert.Equal("2", File.ReadAllText(Marcaj("aliasuri")));
        Assert.False(File.Exists(Marcaj("taste")));
        Assert.Equal(u, ShortcutKeySettings.GetMacro(ShortcutKey.F6));
    }

    [Fact]
    public void FaraMarcaj_NicioCopieSiNicioSchimbare()
    {
        // No counter files exist here, so nothing is copied, no copie_facuta.txt is written and
        // the alias stays unset.
        Scrie("setari.json", $$"""{"aliasuri": {"a{{u}}": "_Line" } }""");
        Directory.CreateDirectory(Path.Combine(casa, ".config", "McNeel", "Rhinoceros", "8.0", "settings"));

        string text = Porneste();
        Assert.Empty(Directory.GetDirectories(Desktop));
        Assert.False(File.Exists(Path.Combine(Setari, "copie_facuta.txt")));
        Assert.False(CommandAliasList.IsAlias("a" + u));
        Assert.DoesNotContain("setări Rhino", text);
    }

    [Fact]
    public void SetariJson_RauFormatDaLiniaDeEroare_TastaNecunoscutaSiAliasulNeschimbatNuSeNumara()
    {
        File.WriteAllText(Marcaj("aliasuri"), "");
        // Malformed JSON gives one error line, with the error text after the colon.
        Scrie("setari.json", "{nu");
        Assert.Contains("IxleNia: Rhino settings not installed / setările Rhino nu s-au putut pune: ", Porneste());

        File.WriteAllText(Marcaj("taste"), "");
        // An alias already holding the same macro is not counted, and the unknown key name is
        // skipped, leaving only F7 counted.
        CommandAliasList.Add("a" + u, "_Line");
        Scrie("setari.json", $$"""{"aliasuri": {"a{{u}}": "_Line" }, "taste": {"Necunoscuta": "x", "F7": "{{u}}" } }""");
        Assert.Contains("aliases / aliasuri: 0, shortcut keys / taste: 1.", Porneste());
    }
}
