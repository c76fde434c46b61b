// The start: not one of the game's scripts. It does the engine's part: loads TitleScene and turns each
// typed command (see Shell) into input and frames, until the input ends or the game quits.
using System;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            var shell = new Shell();
            string line;
            while (Application.isPlaying && (line = Console.ReadLine()) != null)
            {
                string output = shell.Run(line);
                if (output.Length > 0)
                    Console.WriteLine(output);
            }
        }
    }
}
