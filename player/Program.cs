/*
 * Reads the scene (default "0") and the data folder (default "data") from the arguments, starts a
 * GamePlayer that writes to standard output, and runs it on the script from standard input. It
 * returns 2 for bad arguments or a failed start, else 0.
 */
using System;

namespace Player
{
    /// <summary>`dotnet run --project player [-- --scene NAME|INDEX] [--data DIR]`, input script on stdin.</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string scene = "0";
            string data = "data";
            // Each flag consumes the argument after it, and a repeated flag overrides the earlier
            // one. A flag given last without a value, or any other argument, prints the usage
            // line.
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--scene" && i + 1 < args.Length)
                {
                    scene = args[++i];
                }
                else if (args[i] == "--data" && i + 1 < args.Length)
                {
                    data = args[++i];
                }
                else
                {
                    Console.Error.WriteLine("usage: Player [--scene NAME|INDEX] [--data DIR] < script");
                    return 2;
                }
            }
            GamePlayer player = new GamePlayer(data, Console.Out);
            if (!player.Start(scene))
            {
                return 2;
            }
            player.Run(Console.In);
            return 0;
        }
    }
}
