using System;
using System.IO;
using GTA;
using Xunit;

// The world and the host side are the game's one state: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ScriptTests
{
    // Gives each test a new world, a game folder of its own with the shipped files it names, and what the game shows.
    public abstract class ScriptTest : IDisposable
    {
        private readonly StringWriter shown = new StringWriter();
        /// <summary>
        /// The original output is kept so Dispose can restore it.
        /// </summary>
        private readonly TextWriter standardOutput = Console.Out;
        private readonly string previousFolder = Environment.CurrentDirectory;
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        protected ScriptTest(params string[] gameFiles)
        {
            // This clears state left by the previous test.
            Host.Reset();
            Directory.CreateDirectory(folder);
            foreach (string file in gameFiles)
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(folder, file));
            }
            // The script and tests use relative paths, which now resolve in this folder.
            Environment.CurrentDirectory = folder;
            Console.SetOut(shown);
        }

        // What the game has shown since the last call.
        protected string Shown()
        {
            string text = shown.ToString();
            // Clearing makes each call return only what was written since the last one.
            shown.GetStringBuilder().Clear();
            return text;
        }

        public void Dispose()
        {
            Console.SetOut(standardOutput);
            // The current directory leaves the folder before the folder is deleted.
            Environment.CurrentDirectory = previousFolder;
            Directory.Delete(folder, true);
        }
    }
}
