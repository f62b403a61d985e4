/*
 * Update reads the first player's released keys and buttons from InputManager and moves
 * SelectedIndex. Draw writes each item below the position. The items list passed in is kept as
 * given, and SelectedIndex is not clamped when the list changes, so callers reset the index when
 * they swap items.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace test.GameComponents
{
    /// <summary>
    /// A list of items, one a line, with one selected. Up and Down move the selection and wrap.
    /// </summary>
    public class MenuComponent
    {
        SpriteFont spriteFont;
        List<string> menuItems = new List<string>();
        Vector2 position;

        public MenuComponent(SpriteFont spriteFont, int selectedIndex)
        {
            this.spriteFont = spriteFont;
            SelectedIndex = selectedIndex;
        }

        public bool HasFocus { get; set; }

        public int SelectedIndex { get; set; }

        public void SetMenuItems(List<string> items)
        {
            menuItems = items;
        }

        public void SetPosition(Vector2 position)
        {
            this.position = position;
        }

        public void Update()
        {
            PlayerIndex player = LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One);
            if (InputManager.KeyReleased(Keys.Up) || InputManager.ButtonReleased(player, Buttons.DPadUp) || InputManager.ButtonReleased(player, Buttons.LeftThumbstickUp))
                SelectedIndex = (SelectedIndex + menuItems.Count - 1) % menuItems.Count;
            if (InputManager.KeyReleased(Keys.Down) || InputManager.ButtonReleased(player, Buttons.DPadDown) || InputManager.ButtonReleased(player, Buttons.LeftThumbstickDown))
                SelectedIndex = (SelectedIndex + 1) % menuItems.Count;
        }

        /// <summary>
        /// With highlight set, the selected item is drawn in yellow, the others in white.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, int lineSpacing, bool highlight)
        {
            for (int i = 0; i < menuItems.Count; i++)
            {
                Color color = highlight && i == SelectedIndex ? Color.Yellow : Color.White;
                // Item i is drawn i line spacings below the position.
                spriteBatch.DrawString(spriteFont, menuItems[i], position + new Vector2(0, i * lineSpacing), color);
            }
        }
    }
}
