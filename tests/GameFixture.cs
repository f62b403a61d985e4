using System;
using test;
using Xunit;

namespace tests
{
    /// <summary>
    /// One Game1 for all tests (MonoGame allows one Game per process), run for one frame so that
    /// every screen has loaded. The tests then drive the current screen's Update themselves.
    /// </summary>
    public class GameFixture : IDisposable
    {
        public Game1 Game { get; private set; }

        public GameFixture()
        {
            Game = new Game1();
            Game.RunOneFrame();
        }

        public void Dispose()
        {
            Game.Dispose();
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
