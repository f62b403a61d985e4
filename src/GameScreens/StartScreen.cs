/*
 * Centres a three-item menu and acts on the selected index when the first player releases Enter or
 * A. Index 0 starts a new game and fades the game screen in from black. Index 1 opens the save
 * slots for loading. Index 2 exits. New Game and Load play a sound before switching.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using test.GameComponents;

namespace test.GameScreens
{
    /// <summary>
    /// The screen the program opens on: New Game, Load and Exit.
    /// </summary>
    public class StartScreen : GameScreen
    {
        List<string> menuItems = new List<string> { "New Game", "Load", "Exit" };
        SpriteFont spriteFont;
        MenuComponent menu;
        ScreenManager manager;

        public StartScreen(Game game, ScreenManager screenManager)
            : base(game)
        {
            Content = Game.Content;
            manager = screenManager;
        }

        protected override void LoadContent()
        {
            spriteFont = Content.Load<SpriteFont>("Fonts\\switchPartyFont");
            menu = new MenuComponent(spriteFont, 0);
            menu.SetMenuItems(menuItems);
            // Joining the items with newlines measures the whole block, so its width is the widest
            // item and its height spans all three lines, which centres the menu as drawn.
            Vector2 size = spriteFont.MeasureString(string.Join("\n", menuItems));
            menu.SetPosition(new Vector2((int)(Game1.Width / 2 - size.X / 2), (int)(Game1.Height / 2 - size.Y / 2)));
            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            // Updating the menu first lets a move and a confirm on the same frame act on the new
            // selection.
            menu.Update();
            if (InputManager.KeyReleased(Keys.Enter) || InputManager.ButtonReleased(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), Buttons.A))
            {
                if (menu.SelectedIndex == 0)
                {
                    Game1.audioManager.PlaySelectSound();
                    // The game state is reset before the screen switch.
                    GameRef.gamePlayScreen.NewGame();
                    GamePlayScreen.screenFader.FadeMeIn();
                    manager.ChangeScreens(GameRef.gamePlayScreen);
                }
                else if (menu.SelectedIndex == 1)
                {
                    // Loading is refused in trial mode, as in the in-game menu.
                    if (Guide.IsTrialMode)
                    {
                        Game1.audioManager.PlayBuzzSound();
                    }
                    else
                    {
                        Game1.audioManager.PlaySelectSound();
                        // ClearFlag makes the slot screen refresh its labels and ignore input on
                        // its first frame, so this Enter picks no slot.
                        GameRef.saveLoadScreen.ClearFlag = true;
                        GameRef.saveLoadScreen.SaveContext = false;
                        // Going back from the slot screen then returns here rather than to the
                        // game.
                        GameRef.saveLoadScreen.StartScreenContext = true;
                        manager.ChangeScreens(GameRef.saveLoadScreen);
                    }
                }
                else if (menu.SelectedIndex == 2)
                {
                    GameRef.Exit();
                }
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            menu.Draw(Game1.spriteBatch, spriteFont.LineSpacing, true);
            base.Draw(gameTime);
        }
    }
}
