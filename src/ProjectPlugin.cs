/*
 * A Rhino plug-in that loads at startup and waits for Rhino's first idle moment. At that point it
 * applies bundled settings (display modes, command aliases and shortcut keys) from a per-user
 * folder, then launches a license script through the Script Editor if its module file is present.
 * The settings step runs only while marker files ask for it, makes a one-time backup of Rhino 8's
 * settings XML first, and leaves alone anything that already matches. Each command class pairs a
 * command name with an embedded Python resource, and the shared base writes that resource to a
 * temp file and runs it with the Script Editor. ProjectPlugin.Instance, set by the constructor, is
 * how commands reach the plug-in.
 */
using System;
using System.Reflection;
using Rhino;
using Rhino.Commands;
using Rhino.PlugIns;
using System.IO;

namespace RhinoCodePlatform.Rhino3D.Projects.Plugin
{
	/// <summary>
	/// The ScriptRunner style lets the command call RhinoApp.RunScript from inside RunCommand,
	/// which RunEmbeddedPythonScript does.
	/// </summary>
	[CommandStyle(Style.ScriptRunner)]
	public abstract class IxleNiaBaseCommand : Rhino.Commands.Command
	{
		/// <summary>
		/// Suffix used to find the embedded resource, and also part of the temp file name;
		/// subclasses return names such as "xAlign.py".
		/// </summary>
		protected abstract string ScriptFileName { get; }

		protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
		{
			// The result only says whether the script was dispatched or whether lookup or writing
			// failed, not how the Python script itself ended.
			return ProjectPlugin.Instance.RunEmbeddedPythonScript(ScriptFileName);
		}
	}

    // Setările Rhino (moduri de afișare, aliasuri, taste), aplicate la pornire
    // cu mesaj în consolă, cât timp există marcajele. Existent = păstrat.
    internal static class IxleNiaSetariRhino
    {
        static string App => Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        /// <summary>
        /// All inputs live here: the three markers, setari.json, DisplayModes\*.ini and the backup
        /// bookkeeping files.
        /// </summary>
        static string Dir => Path.Combine(App, "IxleNia", "RhinoSetari");

        /// <summary>
        /// The whole routine is wrapped so that any IO, JSON or RhinoCommon exception ends in one
        /// console line instead of escaping to the Idle handler.
        /// </summary>
        public static void Aplica()
        {
            try
            {
                // A value of -1 means the step did not run this time; Math.Max later reports it as
                // 0.
                int m = -1, a = -1, k = -1;
                // fără marcaj de aplicat → ieșire liniștită, fără copii în plus
                bool are = false;
                foreach (string c in new[] { "moduri", "aliasuri", "taste" })
                    are |= File.Exists(Marcaj(c));
                if (!are) return;
                // The backup happens before any change, and only when at least one marker exists.
                Copie();
                // Pas is called for each step, so an existing marker's counter drops even when
                // that step changes nothing; if a step throws, later steps are skipped, but
                // counters already decremented stay decremented.
                if (Pas("moduri")) m = Moduri();
                if (Pas("aliasuri")) a = Aliasuri();
                if (Pas("taste")) k = Taste();
                // The console line appears only when something was actually added or changed.
                if (m > 0 || a > 0 || k > 0)
                    RhinoApp.WriteLine(string.Format("IxleNia: Rhino settings / setări Rhino — display modes / moduri de afișare: {0}, aliases / aliasuri: {1}, shortcut keys / taste: {2}.",
                        Math.Max(m, 0), Math.Max(a, 0), Math.Max(k, 0)));
            }
            catch (Exception ex)
            {
                RhinoApp.WriteLine("IxleNia: Rhino settings not installed / setările Rhino nu s-au putut pune: " + ex.Message);
            }
        }

        static string Marcaj(string ce) => Path.Combine(Dir, "aplica_" + ce + ".txt");

        // fiecare deschidere scade contorul din marcaj (implicit 3); la zero marcajul se șterge
        static bool Pas(string ce)
        {
            // Marker text is the number of startups left. Example: "2" becomes 1 and is rewritten,
            // then on the next startup it reaches 0 and the file is deleted, so the step ran
            // twice. Pas returns true whenever the marker existed.
            string f = Marcaj(ce);
            if (!File.Exists(f)) return false;
            int n;
            if (!int.TryParse(File.ReadAllText(f).Trim(), out n)) n = 3;
            if (--n <= 0) File.Delete(f); else File.WriteAllText(f, n.ToString());
            return true;
        }

        // O singură copie pe mașină: settings-urile Rhino 8 înainte de aplicare,
        // în folderul ales (implicit pe desktop).
        static void Copie()
        {
            // copie_facuta.txt guards the backup: once it is written, no later startup copies
            // again, even if the markers are recreated.
            string cop = Path.Combine(Dir, "copie_facuta.txt");
            if (File.Exists(cop)) return;
            string unde = "";
            string unde_txt = Path.Combine(Dir, "copie_unde.txt");
            if (File.Exists(unde_txt)) unde = File.ReadAllText(unde_txt).Trim();
            // Falls back to the desktop when copie_unde.txt is absent, empty, or names a folder
            // that does not exist.
            if (unde == "" || !Directory.Exists(unde))
                unde = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            string sursa = Path.Combine(App, "McNeel", "Rhinoceros", "8.0", "settings");
            string dest = Path.Combine(unde, "IxleNia - copie setari Rhino " +
                DateTime.Now.ToString("yyyy.MM.dd_HH.mm"));
            if (Directory.Exists(sursa))
            {
                Directory.CreateDirectory(dest);
                foreach (string f in Directory.GetFiles(sursa, "*.xml"))
                    File.Copy(f, Path.Combine(dest, Path.GetFileName(f)), true);
            }
            // Written even when the Rhino 8 settings folder is missing, so the recorded path may
            // not exist and no retry happens.
            File.WriteAllText(cop, dest);   // confirmarea copiei de siguranță
            RhinoApp.WriteLine("IxleNia: Rhino settings backed up to / setările Rhino au fost copiate în: " + dest);
        }

        static int Moduri()
        {
            int adaugate = 0;
            string dir = Path.Combine(Dir, "DisplayModes");
            if (!Directory.Exists(dir)) return 0;
            // Each .ini file is one display mode. A mode whose id, read from the file, is already
            // registered is skipped, while a file whose id can't be read is imported anyway. Only
            // imports that return a non-empty Guid are counted.
            foreach (string f in Directory.GetFiles(dir, "*.ini"))
            {
                // existent = păstrat: dacă id-ul modului există, îl lăsăm intact
                Guid id = IdDinIni(f);
                if (id != Guid.Empty && Rhino.Display.DisplayModeDescription.GetDisplayMode(id) != null) continue;
                if (Rhino.Display.DisplayModeDescription.ImportFromFile(f) != Guid.Empty) adaugate++;
            }
            return adaugate;
        }

        /// <summary>
        /// Re-reads and parses setari.json on every call; a missing file or key gives null, while
        /// malformed JSON throws to Aplica's catch.
        /// </summary>
        static System.Text.Json.JsonElement? Sectiune(string nume)
        {
            string f = Path.Combine(Dir, "setari.json");
            if (!File.Exists(f)) return null;
            using var doc = System.Text.Json.JsonDocument.Parse(File.ReadAllText(f));
            // Clone is needed because doc is disposed when the method returns, which would
            // invalidate an element taken directly from it.
            return doc.RootElement.TryGetProperty(nume, out var el) ? el.Clone() : null;
        }

        static int Aliasuri()
        {
            int adaugate = 0;
            var el = Sectiune("aliasuri");
            if (el == null) return 0;
            // Object keys are alias names and string values are macros, with a null value becoming
            // "". The count includes both new aliases and replaced macros, but only when Add or
            // SetMacro reports success.
            foreach (var p in el.Value.EnumerateObject())
            {
                string macro = p.Value.GetString() ?? "";
                // alias care are deja același macro → neatins
                if (Rhino.ApplicationSettings.CommandAliasList.IsAlias(p.Name) &&
                    Rhino.ApplicationSettings.CommandAliasList.GetMacro(p.Name) == macro)
                    continue;
                bool ok = Rhino.ApplicationSettings.CommandAliasList.IsAlias(p.Name)
                    ? Rhino.ApplicationSettings.CommandAliasList.SetMacro(p.Name, macro)
                    : Rhino.ApplicationSettings.CommandAliasList.Add(p.Name, macro);
                if (ok) adaugate++;
            }
            return adaugate;
        }

        static int Taste()
        {
            int adaugate = 0;
            var el = Sectiune("taste");
            if (el == null) return 0;
            foreach (var p in el.Value.EnumerateObject())
            {
                // doar tastele cunoscute de acest Rhino; necunoscutele se sar
                if (!Enum.TryParse<Rhino.ApplicationSettings.ShortcutKey>(p.Name, out var cheie)) continue;
                string macro = p.Value.GetString() ?? "";
                // existent = păstrat: dacă tasta are deja macro-ul nostru, nu atingem nimic
                if (Rhino.ApplicationSettings.ShortcutKeySettings.GetMacro(cheie) == macro)
                    continue;
                // SetMacro's outcome isn't checked, so every key whose macro differed is counted.
                Rhino.ApplicationSettings.ShortcutKeySettings.SetMacro(cheie, macro);
                adaugate++;
            }
            return adaugate;
        }

        static Guid IdDinIni(string ini)
        {
            try
            {
                string txt = File.ReadAllText(ini);
                // The id sits between the "[DisplayMode\" prefix (13 characters) and the next ']'.
                // A missing prefix, a missing ']' or text that isn't a Guid each give Guid.Empty,
                // the last two through the catch or through TryParse.
                int i = txt.IndexOf("[DisplayMode\\", StringComparison.Ordinal);
                if (i < 0) return Guid.Empty;
                int j = txt.IndexOf(']', i);
                return Guid.TryParse(txt.Substring(i + 13, j - i - 13), out Guid g) ? g : Guid.Empty;
            }
            catch { return Guid.Empty; }
        }
    }

	public class ProjectPlugin : PlugIn
	{
		/// <summary>
		/// Instance is set here, and it is what every command's RunCommand uses.
		/// </summary>
		public ProjectPlugin() { Instance = this; }
		public static ProjectPlugin Instance { get; private set; }
		/// <summary>
		/// Loading at startup is what makes OnLoad, and so the idle-time settings and license run,
		/// happen without any command being called.
		/// </summary>
		public override PlugInLoadTime LoadTime => PlugInLoadTime.AtStartup;

		protected override LoadReturnCode OnLoad(ref string errorMessage)
		{
			// Subscribe to the Idle event to wait for Rhino to be completely ready
			RhinoApp.Idle += RhinoApp_Idle;
			// OnLoad does nothing else; all the work waits for the first Idle.
			return LoadReturnCode.Success;
		}

		private void RhinoApp_Idle(object sender, System.EventArgs e)
		{
			// Unsubscribe to execute only once
			RhinoApp.Idle -= RhinoApp_Idle;
            
            // Setările Rhino livrate cu IxleNia (moduri de afișare, aliasuri,
            // taste), aplicate înainte de verificarea licenței, tot la Idle
            try { IxleNiaSetariRhino.Aplica(); } catch { }

			// Initialize License sequence after Rhino is loaded
			try
			{
				// Same ApplicationData root as IxleNiaSetariRhino, under IxleNia\License.
				string appData = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
				string licenseDir = System.IO.Path.Combine(appData, "IxleNia", "License");
				string pydPath = System.IO.Path.Combine(licenseDir, "ixlenia_license.pyd");
				
				// Without the module file, only an error line is printed and no launcher is
				// written.
				if (System.IO.File.Exists(pydPath))
				{
                    // Create a small launcher script
                    string pyDir = licenseDir.Replace("\\", "\\\\").Replace("'", "\\'");
                    // The folder is added to sys.path only once, and at the front, so this
                    // ixlenia_license takes precedence over any other module of that name.
                    string pyCode = $"import sys\n" +
                                    $"if '{pyDir}' not in sys.path:\n" +
                                    $"    sys.path.insert(0, '{pyDir}')\n" +
                                    $"import ixlenia_license\n" +
                                    $"ixlenia_license.run_init()";
                    
                    // This temp folder is shared with RunEmbeddedPythonScript, and the launcher
                    // file is overwritten on every startup.
                    string tempDir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "IxleNia_Run");
                    System.IO.Directory.CreateDirectory(tempDir);
                    string tempScriptPath = System.IO.Path.Combine(tempDir, "ixlenia_launcher.py");
                    System.IO.File.WriteAllText(tempScriptPath, pyCode);
                    
                    string unixPath = tempScriptPath.Replace("\\", "/");
                    
                    // Run the launcher through the Script Editor
                    RhinoApp.RunScript($"_-ScriptEditor _Run \"{unixPath}\"", false);
				}
				else
				{
					RhinoApp.WriteLine("❌ IxleNia: Fișierul de licență nu a fost găsit!");
				}
			}
			catch (System.Exception ex)
			{
				RhinoApp.WriteLine("Eroare la pornirea verificării licenței: " + ex.Message);
			}
		}

		public Result RunEmbeddedPythonScript(string scriptFileName)
		{
			try
			{
				Assembly asm = Assembly.GetExecutingAssembly();
				string resourceFound = null;
				
				// Picks the first manifest resource whose name ends with the file name, since
				// embedded resource names carry a namespace prefix.
				foreach (string name in asm.GetManifestResourceNames())
				{
					if (name.EndsWith(scriptFileName))
					{
						resourceFound = name;
						break;
					}
				}
				
				if (resourceFound == null)
				{
					RhinoApp.WriteLine("❌ IxleNia: Nu am găsit scriptul " + scriptFileName + " în resurse.");
					return Result.Failure;
				}
				
				string pyCode;
				using (Stream stream = asm.GetManifestResourceStream(resourceFound))
				using (StreamReader reader = new StreamReader(stream))
				{
					pyCode = reader.ReadToEnd();
				}
				
				// A temporary script file per command
				string tempDir = Path.Combine(Path.GetTempPath(), "IxleNia_Run");
				if (!Directory.Exists(tempDir))
				{
					Directory.CreateDirectory(tempDir);
				}
				// One file per command name, overwritten each time that command runs.
				string tempScriptPath = Path.Combine(tempDir, "ixlenia_cmd_" + scriptFileName);
				File.WriteAllText(tempScriptPath, pyCode);
				
				string unixPath = tempScriptPath.Replace("\\", "/");
				
				// Ensure the required plugin is loaded
				Guid pyPlugId = new Guid("c9cba87a-23ce-4f15-a918-97645c05cde7");
				// LoadPlugIn's return value is ignored, and the script is run regardless.
				Rhino.PlugIns.PlugIn.LoadPlugIn(pyPlugId);
				
				// Use ScriptEditor Run to execute this specific file via the plugin
				RhinoApp.RunScript($"_-ScriptEditor _Run \"{unixPath}\"", false);
				
				// Success here means the Script Editor command was issued; RunScript's own result
				// is not checked.
				return Result.Success;
			}
			catch (System.Exception ex)
			{
				RhinoApp.WriteLine("❌ IxleNia Eroare la executare comandă: " + ex.Message);
				return Result.Failure;
			}
		}

		/// <summary>
		/// Uses the same lookup as RunEmbeddedPythonScript but returns the source text instead of
		/// running it. It returns null when no resource matches or when reading fails, printing the
		/// error in the second case.
		/// </summary>
		public string GetEmbeddedScript(string scriptFileName)
		{
			try
			{
				Assembly asm = Assembly.GetExecutingAssembly();
				foreach (string name in asm.GetManifestResourceNames())
				{
					if (name.EndsWith(scriptFileName))
					{
						using (Stream stream = asm.GetManifestResourceStream(name))
						using (StreamReader reader = new StreamReader(stream))
						{
							return reader.ReadToEnd();
						}
					}
				}
				return null;
			}
			catch (System.Exception ex)
			{
				RhinoApp.WriteLine("❌ IxleNia GetEmbeddedScript(" + scriptFileName + "): " + ex.Message);
				return null;
			}
		}
	}

	/// <summary>
	/// Each subclass only supplies the command's English name and its script resource, and the two
	/// match here, for example xAlign and xAlign.py.
	/// </summary>
	public class xAlign : IxleNiaBaseCommand
	{
		public override string EnglishName => "xAlign";
		protected override string ScriptFileName => "xAlign.py";
	}

	public class xBoard : IxleNiaBaseCommand
	{
		public override string EnglishName => "xBoard";
		protected override string ScriptFileName => "xBoard.py";
	}

	public class xCollision : IxleNiaBaseCommand
	{
		public override string EnglishName => "xCollision";
		protected override string ScriptFileName => "xCollision.py";
	}

	public class xDimOnePt : IxleNiaBaseCommand
	{
		public override string EnglishName => "xDimOnePt";
		protected override string ScriptFileName => "xDimOnePt.py";
	}

	public class xDimSettings : IxleNiaBaseCommand
	{
		public override string EnglishName => "xDimSettings";
		protected override string ScriptFileName => "xDimSettings.py";
	}

	public class xLanguage : IxleNiaBaseCommand
	{
		public override string EnglishName => "xLanguage";
		protected override string ScriptFileName => "xLanguage.py";
	}

	public class xLayDetails : IxleNiaBaseCommand
	{
		public override string EnglishName => "xLayDetails";
		protected override string ScriptFileName => "xLayDetails.py";
	}

	public class xLayManager : IxleNiaBaseCommand
	{
		public override string EnglishName => "xLayManager";
		protected override string ScriptFileName => "xLayManager.py";
	}

	public class xLists : IxleNiaBaseCommand
	{
		public override string EnglishName => "xLists";
		protected override string ScriptFileName => "xLists.py";
	}
	public class xLeader : IxleNiaBaseCommand
	{
		public override string EnglishName => "xLeader";
		protected override string ScriptFileName => "xLeader.py";
	}
	public class xLine : IxleNiaBaseCommand
	{
		public override string EnglishName => "xLine";
		protected override string ScriptFileName => "xLine.py";
	}
	public class xxLicense : IxleNiaBaseCommand
	{
		public override string EnglishName => "xxLicense";
		protected override string ScriptFileName => "xxLicense.py";
	}
	public class xLaySheet : IxleNiaBaseCommand
	{
		public override string EnglishName => "xLaySheet";
		protected override string ScriptFileName => "xLaySheet.py";
	}
	public class xLaySection : IxleNiaBaseCommand
	{
		public override string EnglishName => "xLaySection";
		protected override string ScriptFileName => "xLaySection.py";
	}
	public class xUnroll : IxleNiaBaseCommand
	{
		public override string EnglishName => "xUnroll";
		protected override string ScriptFileName => "xUnroll.py";
	}
	public class xNest : IxleNiaBaseCommand
	{
		public override string EnglishName => "xNest";
		protected override string ScriptFileName => "xNest.py";
	}
	public class xBoardEdit : IxleNiaBaseCommand
	{
		public override string EnglishName => "xBoardEdit";
		protected override string ScriptFileName => "xBoardEdit.py";
	}
	public class xBoxSort : IxleNiaBaseCommand
	{
		public override string EnglishName => "xBoxSort";
		protected override string ScriptFileName => "xBoxSort.py";
	}
}
