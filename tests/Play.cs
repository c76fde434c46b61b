using System.Linq;
using Example;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Plays the game through the start's commands, from a fresh title screen.</summary>
    public class Play
    {
        readonly Shell shell = new Shell();

        /// <summary>Runs the commands; returns what the last one answered.</summary>
        public string Do(params string[] commands)
        {
            string output = "";
            foreach (var command in commands)
                output = shell.Run(command);
            return output;
        }

        /// <summary>What show says of the first active object with this name, after the name; null when none.</summary>
        public string Line(string name) =>
            Do("show").Split('\n').FirstOrDefault(l => l.StartsWith(name + " ("))?.Substring(name.Length + 1);

        public string Scene => Do("show").Split('\n')[0];
        public string Camera => Do("show").Split('\n')[1];

        /// <summary>From the title into a new game.</summary>
        public Play Game()
        {
            Do("button StartButton", "wait 1.2");
            return this;
        }
    }
}
