// The console device: starts the app and reads commands, one a line, from stdin (see README.md).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Vangsten.Device
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string server = null, data = null, app = "Vangsten";
            var deny = new List<string>();
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--server") server = args[i + 1];
                else if (args[i] == "--data") data = args[i + 1];
                else if (args[i] == "--app") app = args[i + 1];
                else if (args[i] == "--deny") deny.Add(args[i + 1]);
                else { Console.Error.WriteLine("usage: Device [--server URL] [--data DIR] [--app NAME|FILE.dll] [--deny PERMISSION]..."); return 2; }
            }
            var asm = app.EndsWith(".dll") ? Assembly.LoadFrom(Path.GetFullPath(app)) : Assembly.Load(app);
            using (var host = new DeviceHost(data, server, asm))
            {
                foreach (var d in deny) host.DeniedPermissions.Add(d);
                Console.WriteLine(host.Start());
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0 || line.StartsWith("#")) continue;
                    if (line == "quit") break;
                    Console.WriteLine("> " + line);
                    Console.WriteLine(host.Execute(line));
                }
            }
            return 0;
        }
    }
}
