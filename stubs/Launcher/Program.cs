// Stand-in for the device: the Launcher is the host that plays Android for the app, a stand-in renderer. It starts
// the app through its launcher activity and then reads commands from standard input (see Host.Help), printing the
// screen as numbered text after each one. "--data DIR" names the folder that holds the app's data; "--staff" starts
// the staff beacon manager instead of the member app.
using System;

namespace ElteVan.Stubs.Launcher
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			AppStrings.OverrideFile = Array.IndexOf(args, "--staff") >= 0 ? "AdminAppStrings.json" : null;
			var host = new Host(args.Length > 1 && args[0] == "--data" ? args[1] : null);
			Console.WriteLine(host.Start());
			Console.WriteLine(Host.Prompt);
			string line;
			while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			{
				string output;
				try
				{
					output = host.Execute(line);
				}
				catch (Exception e)
				{
					output = "error: " + e.Message;
				}
				Console.WriteLine(output);
				Console.WriteLine(Host.Prompt);
			}
		}
	}
}
