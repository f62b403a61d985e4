using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace test.GameComponents
{
    /// <summary>
    /// A black overlay over the whole screen whose alpha, TransitionValue, runs from 0 (clear) to
    /// 255 (black) and back, one step a frame.
    /// </summary>
    public class ScreenFader
    {
        private const int STEP = 15;

        Game game;
        Texture2D pixel;

        public ScreenFader(Game game)
        {
            this.game = game;
        }

        public int TransitionValue { get; private set; }
        public bool IsFadeOut { get; set; }
        public bool IsFadeIn { get; private set; }
        public bool IsFadeScreen { get; set; }
        public bool IsFadeSpecial { get; set; }
        public bool SwitchOK { get; private set; }

        public void LoadContent()
        {
            pixel = new Texture2D(game.GraphicsDevice, 1, 1);
            pixel.SetData(new Color[] { Color.White });
        }

        /// <summary>
        /// A fade-out ends at black with SwitchOK set for one frame and the fade-in begun; a
        /// fade-screen holds at black.
        /// </summary>
        public void Update()
        {
            SwitchOK = false;
            if (IsFadeOut || IsFadeScreen)
            {
                TransitionValue = System.Math.Min(255, TransitionValue + STEP);
                if (IsFadeOut && TransitionValue == 255)
                {
                    IsFadeOut = false;
                    SwitchOK = true;
                    IsFadeIn = true;
                }
            }
            else if (IsFadeIn)
            {
                TransitionValue = System.Math.Max(0, TransitionValue - STEP);
                if (TransitionValue == 0)
                    IsFadeIn = false;
            }
        }

        public void FadeMeIn()
        {
            IsFadeScreen = false;
            IsFadeOut = false;
            TransitionValue = 255;
            IsFadeIn = true;
        }

        public void Draw()
        {
            Game1.spriteBatch.Draw(pixel, new Rectangle(0, 0, Game1.Width, Game1.Height), Color.Black * (TransitionValue / 255f));
        }
    }
}
