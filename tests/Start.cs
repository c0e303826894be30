using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

// Tests that build a scene in the test process share the engine's statics (Host, GameData), so the
// test classes run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the built start (example.dll) as its own process: a data folder, a command script on standard input, a timeout of 60 s.</summary>
public sealed class Start
{
	public string Output { get; private set; }
	public string Data { get; private set; }

	/// <summary>A fresh data folder, holding the given saved PlayerPrefs (JSON) if any.</summary>
	public static string NewData(string prefsJson = null)
	{
		string dir = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		if (prefsJson != null) File.WriteAllText(Path.Combine(dir, "playerprefs.json"), prefsJson);
		return dir;
	}

	/// <summary>Runs the script; data is a folder from NewData (a fresh one when null); args are more options (e.g. "--seed 3").</summary>
	public static Start Run(string script, string data = null, string args = "")
	{
		data = data ?? NewData();
		string dll = Path.Combine(AppContext.BaseDirectory, "example.dll");
		ProcessStartInfo psi = new ProcessStartInfo("dotnet", "\"" + dll + "\" --data \"" + data + "\" " + args)
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false,
		};
		using (Process p = Process.Start(psi))
		{
			Task<string> output = p.StandardOutput.ReadToEndAsync();
			Task<string> errors = p.StandardError.ReadToEndAsync();
			p.StandardInput.Write(script.Replace("\r", string.Empty));
			p.StandardInput.Close();
			if (!p.WaitForExit(60000))
			{
				p.Kill(true);
				Assert.Fail("the start did not end within 60 s; its output:\n" + output.Result);
			}
			Assert.True(p.ExitCode == 0, "the start failed:\n" + errors.Result);
			return new Start { Output = output.Result, Data = data };
		}
	}

	/// <summary>The PlayerPrefs saved in the data folder.</summary>
	public JObject Prefs
	{
		get { return JObject.Parse(File.ReadAllText(Path.Combine(Data, "playerprefs.json"))); }
	}

	/// <summary>The lines of the n-th screen print (0 the first, -1 the last), from its "state" line to the next one.</summary>
	public string Screen(int n = -1)
	{
		string[] prints = ("\n" + Output).Split("\nstate ");
		return "state " + prints[n < 0 ? prints.Length + n : n + 1];
	}
}
