/*
 * Draws the closing text centred, with the fader's black overlay on top. A released Enter or A
 * from the first player sends the program back to the start screen. The fader is static: it is
 * built in the constructor and given its texture in LoadContent. It is updated every frame here
 * even when nothing has started a fade.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using test.GameComponents;

namespace test.GameScreens
{
    /// <summary>
    /// Shown once the story has ended; Enter returns to the start screen.
    /// </summary>
    public class EndOfGameScreen : GameScreen
    {
        private const string END_TEXT = "THE END";

        public static ScreenFader screenFader;
        SpriteFont spriteFont;
        ScreenManager manager;

        public EndOfGameScreen(Game game, ScreenManager screenManager)
            : base(game)
        {
            Content = Game.Content;
            manager = screenManager;
            screenFader = new ScreenFader(game);
        }

        protected override void LoadContent()
        {
            spriteFont = Content.Load<SpriteFont>("Fonts\\switchPartyFont");
            screenFader.LoadContent();
            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            // The switch applies from the next frame, so the fader still updates on this one.
            if (InputManager.KeyReleased(Keys.Enter) || InputManager.ButtonReleased(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), Buttons.A))
                manager.ChangeScreens(GameRef.startScreen);
            screenFader.Update();
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            Vector2 size = spriteFont.MeasureString(END_TEXT);
            Game1.spriteBatch.DrawString(spriteFont, END_TEXT, new Vector2((int)(Game1.Width / 2 - size.X / 2), (int)(Game1.Height / 2 - size.Y / 2)), Color.White);
            screenFader.Draw();
            base.Draw(gameTime);
        }
    }
}
