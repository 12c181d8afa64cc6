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
    }
}
