using Microsoft.Xna.Framework;
using test.GameScreens;

namespace test.GameComponents
{
    /// <summary>
    /// Updates and draws one screen at a time. A change takes effect from the next frame.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        public ScreenManager(Game game)
            : base(game)
        {
        }

        public GameScreen CurrentScreen { get; private set; }

        public void ChangeScreens(GameScreen screen)
        {
            CurrentScreen = screen;
        }

        public override void Update(GameTime gameTime)
        {
            CurrentScreen.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            CurrentScreen.Draw(gameTime);
        }
    }
}
