/*
 * Starts the game through the test host and through Program.Main with scripted console input,
 * checking that the splash ends in the Menu scene and that a failing command is logged without
 * stopping the command loop.
 */
using System;
using System.IO;
using Example;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void SplashHandsOverToTheMenu()
        {
            StartGame();
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            Assert.Null(Host.Find("VideoPlayer"));
        }

        [Fact]
        public void TheProgramLogsACommandsExceptionAndReadsTheNext()
        {
            var output = new StringWriter();
            TextReader input = Console.In;
            TextWriter console = Console.Out;
            Console.SetIn(new StringReader("wait soon\nshow\nquit\n"));
            Console.SetOut(output);
            // The finally block restores the real console streams so later tests do not read or
            // write the scripted ones.
            try { Program.Main(new[] { "--data", DataPath }); }
            finally { Console.SetIn(input); Console.SetOut(console); }
            Assert.Contains("Exception: System.FormatException", output.ToString());
            Assert.Contains("scene Menu", output.ToString());
        }
    }
}
