// Stands in for the phone and its launcher: boots the app (MobileAndroid) on the Android
// stand-in's host, reads device commands one a line from standard input (see shared/DESIGN.md),
// and prints each command and the screen after it.
//
//   dotnet run --project stubs/Device -- [--set NAME=VALUE]... [--data DIR]
//
// --set replaces a values resource of the app for this run (a setting such as service_base_url);
// --data is where the app's data (SharedPreferences) is kept between runs (default .device-data).
using System;
using System.Collections.Generic;
using Android.Host;

namespace Stubs.Device
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var settings = new List<KeyValuePair<string, string>>();
            string dataDir = ".device-data";
            for (int i = 0; i < args.Length; i++)
            {
                int eq = i + 1 < args.Length ? args[i + 1].IndexOf('=') : -1;
                if (args[i] == "--set" && eq > 0)
                    settings.Add(new KeyValuePair<string, string>(args[i + 1].Substring(0, eq), args[++i].Substring(eq + 1)));
                else if (args[i] == "--data" && i + 1 < args.Length)
                    dataDir = args[++i];
                else
                {
                    Console.Error.WriteLine("usage: Device [--set NAME=VALUE]... [--data DIR]");
                    return 2;
                }
            }
            using (var device = Android.Host.Device.ForApp(typeof(Mobile.Android.Resource).Assembly, dataDir, settings))
            {
                Console.WriteLine(device.Boot());
                string line;
                while (!device.HasQuit && (line = Console.ReadLine()) != null)
                {
                    if (line.Trim().Length == 0)
                        continue;
                    Console.WriteLine();
                    Console.WriteLine("> " + line.Trim());
                    string screen = device.Execute(line);
                    if (screen.Length > 0)
                        Console.WriteLine(screen);
                }
            }
            return 0;
        }
    }
}
