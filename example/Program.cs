// Starts the game as the engine would: loads the Splash scene, then reads one command a line from
// standard input, running frames of game time in between. See README.md for the commands.
using System;
using System.IO;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".dispatch-game");
            for (int i = 0; i < args.Length - 1; i++)
                if (args[i] == "--data") data = Path.GetFullPath(args[i + 1]);
            Host.Start(data);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    if (!Host.Command(line, Console.Out)) break;
                }
                catch (ArgumentException e)
                {
                    Console.WriteLine(e.Message);
                }
                catch (Exception e)
                {
                    // As the engine does with a handler's exception: logged, and the game goes on.
                    UnityEngine.Debug.LogException(e);
                }
            }
            return 0;
        }
    }
}
