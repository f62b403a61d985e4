/*
 * Its caller sets three flags before making it current: ClearFlag to refresh, SaveContext to
 * choose saving or loading, and StartScreenContext to choose where going back leads. The menu
 * items are built from the slot list in order, so a menu index is also an index into
 * Global.slotList. Saving and loading are handed to GamePlayScreen, which then becomes current.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using test.GameComponents;

namespace test.GameScreens
{
    /// <summary>
    /// Lists the save slots. With SaveContext, Enter saves the game in the selected slot;
    /// otherwise it loads the slot's save, if it holds one.
    /// </summary>
    public class SaveLoadScreen : GameScreen
    {
        SpriteFont spriteFont;
        ScreenManager manager;

        public SaveLoadScreen(Game game, ScreenManager screenManager)
            : base(game)
        {
            Content = Game.Content;
            manager = screenManager;
        }

        public MenuComponent Menu { get; private set; }
        public bool ClearFlag { get; set; }
        public bool SaveContext { get; set; }
        public bool StartScreenContext { get; set; }

        protected override void LoadContent()
        {
            spriteFont = Content.Load<SpriteFont>("Fonts\\switchPartyFont");
            Menu = new MenuComponent(spriteFont, 0);
            Menu.SetPosition(new Vector2(Game1.Width / 3, Game1.Height / 3));
            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            PlayerIndex player = LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One);
            // The frame the screen opens on takes no input, so the key that opened it picks
            // nothing.
            if (ClearFlag)
            {
                ClearFlag = false;
                // The labels are rebuilt on each opening so they show saves written since the last
                // visit.
                Menu.SelectedIndex = 0;
                SetSlotItems();
            }
            else if (InputManager.KeyReleased(Keys.G) || InputManager.ButtonReleased(player, Buttons.B))
            {
                Game1.audioManager.PlayBackSound();
                // The cast gives both branches of the conditional the common type GameScreen.
                manager.ChangeScreens(StartScreenContext ? (GameScreen)GameRef.startScreen : GameRef.gamePlayScreen);
            }
            else
            {
                Menu.Update();
                // Menu.Update runs first, so a move and a confirm on the same frame act on the
                // moved selection.
                if (InputManager.KeyReleased(Keys.Enter) || InputManager.ButtonReleased(player, Buttons.A))
                    PickSlot(Menu.SelectedIndex);
            }
            base.Update(gameTime);
        }

        private void PickSlot(int index)
        {
            // Saving writes over whatever the slot holds, with no confirmation.
            if (SaveContext)
            {
                Game1.audioManager.PlaySelectSound();
                GameRef.gamePlayScreen.TriggerSave(index);
                manager.ChangeScreens(GameRef.gamePlayScreen);
            }
            else if (Global.SaveDevice.FileExists(Global.containerName, Global.slotList[index]))
            {
                Game1.audioManager.PlaySelectSound();
                GameRef.gamePlayScreen.TriggerLoad(index);
                // Starts the game screen from full black and fades it in.
                GamePlayScreen.screenFader.FadeMeIn();
                manager.ChangeScreens(GameRef.gamePlayScreen);
            }
        }

        private void SetSlotItems()
        {
            // Example label: "Slot2.sav - Empty" when that file is not in the container.
            Menu.SetMenuItems(Global.slotList.Select(slot => slot + (Global.SaveDevice.FileExists(Global.containerName, slot) ? " - Saved" : " - Empty")).ToList());
        }

        public override void Draw(GameTime gameTime)
        {
            Menu.Draw(Game1.spriteBatch, spriteFont.LineSpacing, true);
            base.Draw(gameTime);
        }
    }
}
