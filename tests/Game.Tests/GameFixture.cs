using System;
using System.IO;
using Example;

namespace Game.Tests
{
    /// <summary>Each test gets a fresh world on its own temporary save folder.</summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

        protected void StartGame(int seed = 1)
        {
            Host.Start(DataPath, seed);
        }

        public void Dispose()
        {
            try { Directory.Delete(DataPath, true); } catch (IOException) { }
        }
    }
}
