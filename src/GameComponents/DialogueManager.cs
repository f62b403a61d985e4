using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using test.GameScreens;

namespace test.GameComponents
{
    /// <summary>
    /// The dialogue box along the bottom of the screen. It shows one line, revealed a few
    /// characters at a time, or one choice, and reports when the player has finished with it.
    /// </summary>
    public class DialogueManager
    {
        private const float CHARACTERS_PER_SECOND = 40f;
        private const int MARGIN = 40;
        private const int BOX_HEIGHT = 180;

        Game game;
        Texture2D boxTexture;
        Rectangle boxRectangle;
        MenuComponent choiceMenu;

        string text = "";
        bool highlighted;
        float revealed;
        bool finished;
        List<string> options = new List<string>();

        public DialogueManager(Game game)
        {
            this.game = game;
        }

        public bool DrawDialogue { get; private set; }

        public bool UpdateLock { get; set; }

        public void LoadContent()
        {
            boxTexture = new Texture2D(game.GraphicsDevice, 1, 1);
            boxTexture.SetData(new Color[] { new Color(0, 0, 0, 190) });
            boxRectangle = new Rectangle(MARGIN, Game1.Height - BOX_HEIGHT - MARGIN / 2, Game1.Width - 2 * MARGIN, BOX_HEIGHT);
            choiceMenu = new MenuComponent(GamePlayScreen.spriteFont, 0);
            choiceMenu.SetPosition(new Vector2(boxRectangle.X + 2 * MARGIN, boxRectangle.Y + MARGIN / 2 + GamePlayScreen.spriteFont.LineSpacing));
        }

        public void Update(GameTime gameTime)
        {
            // A line or choice finished on the last frame leaves the screen unless it is shown
            // again.
            if (finished)
                DrawDialogue = finished = false;
            else if (DrawDialogue && !UpdateLock)
                revealed += (float)gameTime.ElapsedGameTime.TotalSeconds * CHARACTERS_PER_SECOND;
        }

        /// <summary>
        /// Returns true on the frame the player confirms the fully shown line. A highlighted line
        /// is drawn in gold.
        /// </summary>
        public bool ShowTextDialogue(string line, bool highlighted)
        {
            if (!DrawDialogue || options.Count != 0 || !line.Equals(text))
            {
                Open(line, new List<string>());
                this.highlighted = highlighted;
            }
            if (UpdateLock || !Confirmed())
                return false;
            if (revealed < text.Length)
            {
                revealed = text.Length;
                return false;
            }
            finished = true;
            return true;
        }

        /// <summary>
        /// The lines are "Choice: question" and the options "-text>scene". Returns "" until the
        /// player picks an option, then that option's scene.
        /// </summary>
        public string ShowChoiceDialogue(List<string> lines)
        {
            if (!DrawDialogue || options.Count == 0)
            {
                string question = lines.FirstOrDefault(l => !l.StartsWith("-")) ?? "";
                Open(question.Substring(question.IndexOf(':') + 1).Trim(), lines.Where(l => l.StartsWith("-")).ToList());
                choiceMenu.SelectedIndex = 0;
                choiceMenu.SetMenuItems(options.Select(o => o.Substring(1, o.LastIndexOf('>') - 1)).ToList());
            }
            if (UpdateLock)
                return "";
            choiceMenu.Update();
            if (!Confirmed())
                return "";
            finished = true;
            string picked = options[choiceMenu.SelectedIndex];
            return picked.Substring(picked.LastIndexOf('>') + 1).Trim();
        }

        public void Reset()
        {
            DrawDialogue = finished = UpdateLock = false;
            text = "";
            options.Clear();
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (!DrawDialogue)
                return;
            spriteBatch.Draw(boxTexture, boxRectangle, Color.White);
            string shown = text.Substring(0, (int)Math.Min(revealed, text.Length));
            Vector2 position = new Vector2(boxRectangle.X + MARGIN, boxRectangle.Y + MARGIN / 2);
            spriteBatch.DrawString(GamePlayScreen.spriteFont, shown, position, highlighted ? Color.Gold : Color.White);
            if (options.Count != 0)
                choiceMenu.Draw(spriteBatch, GamePlayScreen.spriteFont.LineSpacing, true);
        }

        private void Open(string line, List<string> choiceOptions)
        {
            text = line;
            options = choiceOptions;
            revealed = 0;
            finished = false;
            DrawDialogue = true;
        }

        private bool Confirmed()
        {
            return InputManager.KeyReleased(Keys.Enter) || InputManager.ButtonReleased(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), Buttons.A);
        }
    }
}
