/*
 * Sets up the shared pieces in a fixed order and runs the frame loop. Initialize builds the sprite
 * batch, audio, play-time record and save device first. It then adds the screen manager as a
 * component and builds the four screens around it. Each Update polls input before anything else,
 * so every screen sees this frame's keys, then advances the music fade and play time before
 * base.Update runs the current screen. Screens draw into the batch Draw has already begun.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EasyStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using test.GameComponents;
using test.GameInformation;
using test.GameScreens;

namespace test
{
    /// <summary>
    /// The game: it creates the screens and what they share, reads input and keeps the play time
    /// each frame, and draws the current screen inside one sprite batch.
    /// </summary>
    public class Game1 : Game
    {
        /// <summary>
        /// Used both as the back-buffer size and by the screens for layout; only the constructor
        /// passes them to the graphics device.
        /// </summary>
        public static int Width = 1280;
        public static int Height = 720;
        public static SpriteBatch spriteBatch;
        public static AudioManager audioManager;

        GraphicsDeviceManager graphics;
        Dictionary<string, Background> bgDict = new Dictionary<string, Background>();

        public GameInfo gameInfo;
        public ScreenManager screenManager;
        public StartScreen startScreen;
        public GamePlayScreen gamePlayScreen;
        public SaveLoadScreen saveLoadScreen;
        public EndOfGameScreen endOfGameScreen;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = Width;
            graphics.PreferredBackBufferHeight = Height;
            Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            audioManager = new AudioManager();
            gameInfo = new GameInfo();
            // Saves are kept under a "test" folder in the user's local application data.
            Global.SaveDevice = new SaveDevice(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "test"));

            screenManager = new ScreenManager(this);
            Components.Add(screenManager);
            startScreen = new StartScreen(this, screenManager);
            gamePlayScreen = new GamePlayScreen(this, screenManager);
            saveLoadScreen = new SaveLoadScreen(this, screenManager);
            endOfGameScreen = new EndOfGameScreen(this, screenManager);
            // Each screen loads its content here, before any screen runs.
            startScreen.Initialize();
            gamePlayScreen.Initialize();
            saveLoadScreen.Initialize();
            endOfGameScreen.Initialize();
            // ScreenManager.Update calls the current screen without a null check, so one must be
            // set before the first frame.
            screenManager.ChangeScreens(startScreen);

            base.Initialize();
        }

        /// <summary>
        /// Each background is loaded once and cached by name.
        /// </summary>
        public Background getBG(string name)
        {
            if (!bgDict.ContainsKey(name))
                bgDict.Add(name, new Background(Content.Load<Texture2D>("Backgrounds\\" + name)));
            return bgDict[name];
        }

        protected override void Update(GameTime gameTime)
        {
            InputManager.Update();
            audioManager.Update(gameTime);
            // Example: a loaded save with PreviousTime 120 and a stopwatch at 30 seconds gives
            // GameTime 150.
            gameInfo.GameTime = gameInfo.PreviousTime + gameInfo.watch.Elapsed.TotalSeconds;
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin();
            base.Draw(gameTime);
            spriteBatch.End();
        }
    }
}
