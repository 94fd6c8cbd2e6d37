// Stand-in for an Android phone: the console around the Handset.
using System;
using System.IO;

namespace AndroidDevice
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int i = Array.IndexOf(args, "--api");
            var handset = new Handset(Console.Out, Console.IsInputRedirected);
            handset.Start(i >= 0 && i + 1 < args.Length ? args[i + 1] : null, Path.Combine(AppContext.BaseDirectory, "bradalio.settings.json"));
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                handset.Do(line);
            handset.Stop();
        }
    }
}
