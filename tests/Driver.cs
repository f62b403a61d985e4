using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using test;
using test.GameComponents;
using test.GameScreens;

namespace tests
{
    /// <summary>
    /// Plays the game frame by frame as Game1 does, with key presses handed to InputManager.
    /// </summary>
    public abstract class Driver
    {
        protected readonly Game1 game;

        protected Driver(GameFixture fixture)
        {
            game = fixture.Game;
        }

        /// <summary>
        /// One frame of the current screen; key, if given, is released on this frame.
        /// </summary>
        protected void Step(Keys key = Keys.None, double seconds = 10)
        {
            InputManager.LastKeyboardState = key == Keys.None ? new KeyboardState() : new KeyboardState(key);
            InputManager.KeyboardState = new KeyboardState();
            game.screenManager.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(seconds)));
        }

        /// <summary>
        /// Runs frames until the fade in progress has ended.
        /// </summary>
        protected void Settle()
        {
            Step();
            for (int i = 0; i < 100 && (GamePlayScreen.screenFader.IsFadeOut || GamePlayScreen.screenFader.IsFadeIn); i++)
                Step();
        }

        /// <summary>
        /// Shows the current line and takes it with Enter.
        /// </summary>
        protected void Line()
        {
            Step();
            Step(Keys.Enter);
        }

        protected void StartNewGame()
        {
            // An earlier test may have left the game's menu open.
            game.gamePlayScreen.Menu.HasFocus = false;
            game.screenManager.ChangeScreens(game.startScreen);
            Step(Keys.Enter);
            Settle();
        }

        /// <summary>
        /// Plays to scene 1's choice and picks the option that many places below the first.
        /// </summary>
        protected void Choose(int downs)
        {
            StartNewGame();
            Line();
            Line();
            Settle();
            Line();
            Step();
            for (int i = 0; i < downs; i++)
                Step(Keys.Down);
            Step(Keys.Enter);
            Settle();
        }
    }
}
