// The start: builds the game's scene in code (Scene.cs), starts the backend stand-in, runs frames and plays the
// commands typed on standard input as the device would:
//   click <button> [true|false]   set <field> <value>   hold <key> <seconds>   swipe left|right|up|down   tap [n]
//   wait <seconds>   screen   quit
// `example` as the argument starts Example.cs's save-system demo scene instead of the game.
using System;
using System.Globalization;

public static class Program
{
	public static int Main(string[] args)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		GameServer.BackendServer server = null;
		if (args.Length > 0 && args[0] == "example")
			Scene.BuildExample();
		else
		{
			server = Scene.StartBackend();
			if (server != null)
				Console.WriteLine("backend: " + server.Url + " (a second device's GAME_SERVER_URL)");
			Scene.Build();
		}
		Device.Wait(3f);
		Console.WriteLine("ready: click <button> | set <field> <value> | hold <key> <seconds> | swipe left|right|up|down | tap [n] | wait <seconds> | screen | quit");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			Console.WriteLine("> " + line);
			if (!Device.Command(line))
				break;
		}
		Device.Quit();
		if (server != null)
			server.Stop();
		return 0;
	}
}
