using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace test.GameScreens
{
    /// <summary>
    /// The base of the screens that the ScreenManager updates and draws one at a time.
    /// </summary>
    public class GameScreen : DrawableGameComponent
    {
        public GameScreen(Game game)
            : base(game)
        {
        }

        public ContentManager Content { get; set; }

        public Game1 GameRef
        {
            get { return (Game1)Game; }
        }
    }
}
