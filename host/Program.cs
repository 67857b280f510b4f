using System;
using System.IO;
using UnityEngine;

namespace ReactorHost
{
    // dotnet run --project host [-- options] [commands file]
    //   --data DIR       the data folder: player prefs, device clock, screenshots (REACTOR_DATA, ./reactor-data)
    //   --cloud DIR      the cloud folder of the sign-in stand-in's saved games (REACTOR_CLOUD, ./reactor-cloud)
    //   --language NAME  the device language, a SystemLanguage name such as English or Arabic (REACTOR_LANGUAGE, English)
    //   --away SECONDS   how long the phone ran with the game closed before this start (REACTOR_AWAY, 0)
    // Commands come one a line from the file, else from standard input; the end of input quits.
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = Environment.GetEnvironmentVariable("REACTOR_DATA") ?? "reactor-data";
            string cloud = Environment.GetEnvironmentVariable("REACTOR_CLOUD") ?? "reactor-cloud";
            string language = Environment.GetEnvironmentVariable("REACTOR_LANGUAGE") ?? "English";
            string away = Environment.GetEnvironmentVariable("REACTOR_AWAY") ?? "0";
            string script = null;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--data": data = args[++i]; break;
                    case "--cloud": cloud = args[++i]; break;
                    case "--language": language = args[++i]; break;
                    case "--away": away = args[++i]; break;
                    default: script = args[i]; break;
                }
            }

            var game = new Game(data, cloud, (SystemLanguage)Enum.Parse(typeof(SystemLanguage), language, true), double.Parse(away, System.Globalization.CultureInfo.InvariantCulture));
            TextReader commands = script != null ? new StreamReader(script) : Console.In;
            string line;
            while (!game.Over && (line = commands.ReadLine()) != null)
            {
                if (!game.Do(line))
                    Engine.Output.WriteLine("commands: click NAME [N], tap X Y, drag X1 Y1 X2 Y2, swipe X1 Y1 X2 Y2, pinch PIXELS, key escape, wait SECONDS, pause SECONDS, show, quit");
            }
            if (!game.Over)
                Engine.Quit();
            return 0;
        }
    }
}
