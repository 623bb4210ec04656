// The start: plays the game from the "Loading" scene, or from the scene named on the command line,
// and reads the player's input from standard input, one command a line (see README.md).
using System;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Scenes.Start(args.Length > 0 ? args[0] : "Loading");
            string line;
            while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit") break;
                try { Console.Write(Commands.Run(line)); }
                catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
            }
            return 0;
        }
    }
}
