/*
 * Runs the story screen of a scene-based game. At load it reads numbered scene text files into a
 * dictionary keyed by scene name. Each Update then works through the current scene in a fixed
 * order: dialogue lines, then choices, then an attribute award, then a stat-based fork, then the
 * next link, until a transition is chosen. DetermineFade either switches scenes at once or starts
 * a screen fade, and the fade's completion flag later makes Update call SwitchMap. The scene
 * index, the three static dialogue queues and the shared game-info stats connect scene switching,
 * drawing, music choice and save/load, while a pause menu overlays the scene and hands off to the
 * save/load screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using test.GameComponents;
using test.GameInformation;
using EasyStorage;
using System.IO;
using System.Globalization;

namespace test.GameScreens
{
    /// <summary>
    /// Screen that plays scenes in order; it relies on the inherited Content, Game and GameRef
    /// members of GameScreen.
    /// </summary>
    public class GamePlayScreen : GameScreen
    {
        /// <summary>
        /// Normal scenes are loaded under the names "0" to "128"; winning and losing scenes get the
        /// "WC" and "LC" prefixes, so "WC0" to "WC2" and "LC0" to "LC6".
        /// </summary>
        private const int NORMAL_SCENES = 129;
        private const int WINNING_SCENES = 3;
        private const int LOSING_SCENES = 7;
        private const string STARTING_SCENE = "0";
        /// <summary>
        /// Static, so it is shared by every instance; TriggerSave writes it and TriggerLoad
        /// overwrites it from the save data.
        /// </summary>
        public static string HERO_NAME = "Harry";

        string info = "";
        string info2 = "";
        string info3 = "";

        Texture2D menuTexture;
        Rectangle menuRectangle;
        /// <summary>
        /// Both fonts are static and are assigned in LoadContent; LoadMenu measures saveLoadFont,
        /// so it must run after they are loaded.
        /// </summary>
        public static SpriteFont spriteFont;
        public static SpriteFont saveLoadFont;

        /// <summary>
        /// Maps a scene name such as "12" or "WC1" to its parsed Scene. A name is absent here if
        /// its file failed to load.
        /// </summary>
        Dictionary<string, Scene> sceneDict;
        MenuComponent menu;

        string sceneIndex;

        /// <summary>
        /// Work queues for the current scene. Update removes dialogue lines from the front as they
        /// are shown, and LoadCurrentDialogue refills all three from the dictionary.
        /// </summary>
        public static List<string> currentDialogue;
        public static List<string> choiceDialogue;
        public static List<string> forkDialogue;
        Dictionary<string, Texture2D> portraitDict;

        /// <summary>
        /// Set once the current scene's attribute has been applied, so that Update does not add it
        /// again on later frames before the switch happens; SwitchMap clears it.
        /// </summary>
        bool attributeDone;
        private static bool battleInProgress;
        bool ranOnce;
        bool gameEnding;
        bool musicDeterminedOnce;
        
        string[] menuItems = new string[] { "Save", "Load", "Exit" };
        
        int timer;

        Random rand;

        /// <summary>
        /// Reused for each scene file in parseScenes and closed after each successful read.
        /// </summary>
        Stream stream;
        StreamReader streamReader;

        public ScreenManager manager;
        /// <summary>
        /// Key of the scene to switch to once a pending fade reports SwitchOK; an empty string
        /// means no target has been chosen yet.
        /// </summary>
        string next;

        Game myGame;
        public static DialogueManager gameDialogue;
        public static ScreenFader screenFader;

        /// <summary>
        /// Creates new static fader and dialogue manager objects, so building a second instance
        /// replaces the ones used by the first.
        /// </summary>
        public GamePlayScreen(Game game, ScreenManager screenManager)
            : base(game)
        {
            Content = base.Game.Content;

            manager = screenManager;

            screenFader = new ScreenFader(game);
            gameDialogue = new DialogueManager(game);
            myGame = game;

            rand = new Random();

            sceneDict = new Dictionary<string, Scene>();
            portraitDict = new Dictionary<string, Texture2D>();

            RanOnce = false;
            currentDialogue = new List<string>();
            choiceDialogue = new List<string>();
            forkDialogue = new List<string>();

            AttributeDone = false;

            next = ""; 
            sceneIndex = STARTING_SCENE;
            gameEnding = false;
        
            menuRectangle = new Rectangle(0, 0, Game1.Width, Game1.Height);

            musicDeterminedOnce = false;
        }

        public List<string> CurrentDialogue
        {
            get { return currentDialogue; }
        }

        private bool AttributeDone 
        {
            get { return attributeDone; }
            set { attributeDone = value; }
        }

        public static bool BattleInProgress
        {
            get { return battleInProgress; }
            set { battleInProgress = value; }
        }

        public bool RanOnce
        {
            get { return ranOnce; }
            set { ranOnce = value; }
        }

        /// <summary>
        /// Scenes must be parsed before LoadCurrentDialogue, which indexes the dictionary with the
        /// starting scene "0" and would throw if that scene were missing.
        /// </summary>
        protected override void LoadContent()
        {
            parseScenes("normal");
            parseScenes("winning");
            parseScenes("losing");

            screenFader.LoadContent();

            spriteFont = Content.Load<SpriteFont>("Fonts\\damageNumber");
            saveLoadFont = Content.Load<SpriteFont>("Fonts\\switchPartyFont");
           
            // A single half-transparent black pixel, which Draw stretches over the whole screen to
            // dim the scene behind the menu.
            menuTexture = new Texture2D(base.Game.GraphicsDevice, 1, 1, false, SurfaceFormat.Color);
            menuTexture.SetData<Color>(new Color[] { new Color(0, 0, 0, 125) });
            LoadMenu();

            gameDialogue.LoadContent();
            LoadCurrentDialogue();
            
            base.LoadContent();
        }

        #region Menu
        private void LoadMenu() 
        {
            menu = new MenuComponent(saveLoadFont, 0);
            // Half the size of the menu text is subtracted from the screen centre, so the block is
            // centred on the screen.
            Vector2 p = new Vector2((int)(Game1.Width / 2 - saveLoadFont.MeasureString(String.Join("\n", menuItems)).X / 2), (int)(Game1.Height / 2 - saveLoadFont.MeasureString(String.Join("\n", menuItems)).Y / 2));

            menu.SetMenuItems(menuItems.ToList());
            menu.SetPosition(p);

            // The menu starts hidden; Update toggles it with G, Y or B.
            menu.HasFocus = false;
        }

        public MenuComponent Menu
        {
            get { return menu; }
        }
        #endregion
        #region Scene Issues
        /// <summary>
        /// Reads each scene file for the given type into a Scene and adds it to sceneDict. An
        /// unknown type leaves sz at 0, so nothing is loaded.
        /// </summary>
        private void parseScenes(string type)
        {
            int sz = 0;
            string prefix = "";

            if (type.Equals("normal"))
            {
                sz = NORMAL_SCENES;
            }
            else if (type.Equals("losing"))
            {
                sz = LOSING_SCENES;
                prefix = "LC";
            }
            else if (type.Equals("winning"))
            {
                sz = WINNING_SCENES;
                prefix = "WC";
            }

            for (int i = 0; i < sz; i++)
            {
                try
                {
                    string line;
                    string sceneName = "";
                    string bg = "";
                    string portrait = "";
                    string dialogue = "";
                    string attribute = "";
                    string fork = "";
                    string choice = "";
                    string next = "";
                    sceneName = prefix + i;
                    // The file path is "Scenes\" plus the scene name plus ".txt", for example
                    // "Scenes\LC3.txt" for the fourth losing scene.
                    stream = TitleContainer.OpenStream("Scenes\\" + sceneName + ".txt");
                    streamReader = new StreamReader(stream);
                    while ((line = streamReader.ReadLine()) != null)
                    {
                        // A line starting with a key prefix sets that single value, and a later
                        // line with the same key overrides an earlier one. Replace also removes
                        // the prefix anywhere else it appears in the line.
                        if (line.StartsWith("BG:"))
                            bg = line.Replace("BG:", "").Trim();
                        else if (line.StartsWith("Portrait:"))
                            portrait = line.Replace("Portrait:", "").Trim();
                        else if (line.StartsWith("Next:"))
                            next = line.Replace("Next:", "").Trim();
                        else if (line.StartsWith("Attribute:"))
                            attribute = line.Replace("Attribute:", "").Trim();
                        else if (line.Contains("Fork:") || line.StartsWith(">"))
                        {
                            fork = fork + line + "\n";
                        }
                        else if (line.Contains("Choice:") || line.StartsWith("-"))
                        {
                            choice = choice + line + "\n";
                        }
                        else if(line.Equals(""))
                        {
                            dialogue += "\n";
                        }
                        else
                            dialogue = dialogue + line + "\n";
                    }
                    // Each block is split on newlines and entries that are empty or only
                    // whitespace are dropped. For example, "Hi\n\nBye\n" becomes ["Hi", "Bye"].
                    List<string> splitDialogue = dialogue.Split('\n').ToList();
                    List<string> splitFork = fork.Split('\n').ToList();
                    List<string> splitChoice = choice.Split('\n').ToList();
                    List<string> dialogueLines = new List<string>();
                    List<string> forkLines = new List<string>();
                    List<string> choiceLines = new List<string>();
                   
                    foreach (string s in splitDialogue)
                    {
                        if (s.Trim().Equals("") || s.Equals("\n"))
                        {
                            continue;
                        }
                        else
                            dialogueLines.Add(s);
                    }

                    foreach (string s in splitFork)
                    {
                        if (s.Trim().Equals("") || s.Equals("\n"))
                        {
                            continue;
                        }
                        else
                            forkLines.Add(s);
                    }

                    foreach (string s in splitChoice)
                    {
                        if (s.Trim().Equals("") || s.Equals("\n"))
                        {
                            continue;
                        }
                        else
                            choiceLines.Add(s);
                    }

                    Scene scene = new Scene(sceneName, bg, portrait, dialogueLines, choiceLines, attribute, forkLines, next);
                    // Dictionary.Add throws if the name is already present; that exception is
                    // caught below like a missing file.
                    sceneDict.Add(sceneName, scene);

                    streamReader.Close();
                    stream.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Loads each portrait texture once on first use and then serves it from portraitDict.
        /// </summary>
        private Texture2D getPortrait(string portraitName)
        {
            if (!portraitDict.ContainsKey(portraitName))
            {
                portraitDict.Add(portraitName, Content.Load<Texture2D>("Portraits\\" + portraitName));
            }

            return portraitDict[portraitName];
        }
        #endregion
        #region Dialogue
        /// <summary>
        /// Copies the scene's lists instead of aliasing them, so consuming the queues in Update
        /// leaves the parsed Scene intact for later visits and reloads.
        /// </summary>
        private void LoadCurrentDialogue()
        {
            currentDialogue.Clear();
            choiceDialogue.Clear();
            forkDialogue.Clear();
            foreach (string s in sceneDict[sceneIndex].Dialogue)
            {
                currentDialogue.Add(s);
            }

            foreach (string s in sceneDict[sceneIndex].Choice)
            {
                choiceDialogue.Add(s);
            }

            foreach (string s in sceneDict[sceneIndex].Fork)
            {
                forkDialogue.Add(s);
            }
        }

        /// <summary>
        /// Makes the given key the current scene, chooses music for its background, refills the
        /// queues and allows its attribute to be applied again.
        /// </summary>
        public void SwitchMap(string next)
        {
            sceneIndex = next;
            DetermineMusic();
            LoadCurrentDialogue();
            AttributeDone = false;
            next = "";
        }

        public override void Update(GameTime gameTime)
        {
            // Music is chosen on the first Update instead of in LoadContent, which runs before the
            // audio for this screen is needed.
            if (!musicDeterminedOnce)
                DetermineMusic();
            musicDeterminedOnce = true;
            gameDialogue.Update(gameTime);
            if (gameEnding)
                EndGame();
            #region InputHandling
            //Allowable Command Keys when not in menu
            if (!(gameDialogue.DrawDialogue) && !screenFader.IsFadeOut && !screenFader.IsFadeSpecial && !screenFader.IsFadeIn)
            {
                if (InputManager.KeyReleased(Keys.G) || InputManager.ButtonReleased(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), Buttons.Y))
                {
                }
                if (InputManager.KeyReleased(Keys.Z))
                {
                }
                if (InputManager.KeyReleased(Keys.X))
                {
                }
                if (InputManager.KeyDown(Keys.Up) || InputManager.ButtonDown(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), Buttons.LeftThumbstickUp) || InputManager.ButtonDown(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), Buttons.DPadUp))
                {

                }
                if (InputManager.KeyDown(Keys.Down) || InputManager.ButtonDown(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), Buttons.LeftThumbstickDown) || InputManager.ButtonDown(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), Buttons.DPadDown))
                {

                }
                if (InputManager.KeyDown(Keys.Left) || InputManager.ButtonDown(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), Buttons.LeftThumbstickLeft) || InputManager.ButtonDown(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), Buttons.DPadLeft))
                {

                }
                if (InputManager.KeyDown(Keys.Right) || InputManager.ButtonDown(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), Buttons.LeftThumbstickRight) || InputManager.ButtonDown(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), Buttons.DPadRight))
                {

                }
            
            }
            #endregion
            #region MenuHandling
            // While any fade is running, story progress and menu input are skipped, so a
            // transition that has already started is not triggered again on each frame.
            if (!screenFader.IsFadeOut && !screenFader.IsFadeSpecial && !screenFader.IsFadeIn)
            {
                // Opening the menu locks dialogue updates and closing it unlocks them, so text
                // does not advance behind the menu.
                if (InputManager.KeyReleased(Keys.G)
                    || InputManager.ButtonReleased(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), Buttons.Y)
                    || InputManager.ButtonReleased(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), Buttons.B))
                {
                    menu.HasFocus = !menu.HasFocus;
                    if (!menu.HasFocus)
                    {
                        Game1.audioManager.PlayBackSound();
                        gameDialogue.UpdateLock = false;
                    }
                    else
                        gameDialogue.UpdateLock = true;
                }
                if (menu.HasFocus)
                {
                    #region In Menu
                    menu.Update();
                    // Index 0 opens the save/load screen in save mode and index 1 opens it in load
                    // mode; both set StartScreenContext to false to mark that the call came from
                    // gameplay.
                    if (InputManager.KeyReleased(Keys.Enter) || InputManager.ButtonReleased(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), Buttons.A))
                    {
                        if (menu.SelectedIndex == 0)
                        {
                            GameRef.saveLoadScreen.ClearFlag = true;
                            GameRef.saveLoadScreen.SaveContext = true;
                            Game1.audioManager.PlaySelectSound(); 
                            GameRef.saveLoadScreen.StartScreenContext = false;
                            GameRef.gamePlayScreen.manager.ChangeScreens(GameRef.saveLoadScreen);
                        }
                        else if (menu.SelectedIndex == 1)
                        {
                            // Loading is refused in trial mode, and the buzz sound plays instead.
                            if (Guide.IsTrialMode)
                            {
                                Game1.audioManager.PlayBuzzSound();
                            }
                            else
                            {
                                GameRef.saveLoadScreen.ClearFlag = true;
                                GameRef.saveLoadScreen.SaveContext = false;
                                Game1.audioManager.PlaySelectSound();
                                GameRef.saveLoadScreen.StartScreenContext = false;
                                GameRef.gamePlayScreen.manager.ChangeScreens(GameRef.saveLoadScreen);
                            }
                            
                        }
                        else if (menu.SelectedIndex == 2)
                        {
                            GameRef.Exit();
                        }
                    }
                    #endregion
                }
                else
                {
                    // In trial mode, scene "31" shows the purchase message on every frame instead
                    // of advancing.
                    if(sceneIndex.Equals("31") && Guide.IsTrialMode)
                    {
                        gameDialogue.ShowTextDialogue("BUY THE FULL VERSION TO CONTINUE PAST THIS POINT!", false);
                    }
                    else if (currentDialogue.Count != 0)
                    {
                        // ShowTextDialogue returns true once the player has dismissed the line,
                        // and only then is the line removed, so each line stays up for as many
                        // frames as it takes.
                        if (gameDialogue.ShowTextDialogue(currentDialogue.First(), false))
                            currentDialogue.RemoveAt(0);
                    }
                    else if (choiceDialogue.Count != 0)
                    {
                        // ShowChoiceDialogue returns "" until the player picks an option, then
                        // returns the chosen scene key. Clearing the list stops the choice from
                        // being shown again.
                        next = gameDialogue.ShowChoiceDialogue(choiceDialogue);

                        if (!next.Equals(""))
                        {
                            choiceDialogue.Clear();
                            DetermineFade(next);
                        }

                    }
                    else if (!sceneDict[sceneIndex].Attribute.Equals(""))
                    {
                        if (!AttributeDone)
                        {
                           // Affection rewards are applied silently. Other stats first show
                           // "Earned ...!" and are applied when the player dismisses that message.
                           if(sceneDict[sceneIndex].Attribute.Contains("Affection"))
                           {
                               HandleAttribute();
                           }
                           else
                           {
                               if (gameDialogue.ShowTextDialogue("Earned " + sceneDict[sceneIndex].Attribute + "!", true))
                                    HandleAttribute();                               
                           }
                        }
                    }
                    else if (forkDialogue.Count != 0)
                    {
                        HandleFork();
                    }
                    else if (sceneDict[sceneIndex].Next.Equals("End"))
                    {
                        gameEnding = true;
                    }
                    else if (sceneDict.ContainsKey(sceneDict[sceneIndex].Next))
                    {
                        next = sceneDict[sceneIndex].Next;
                        DetermineFade(next);
                    }
                }
            }
            else
                menu.HasFocus = false;
                #endregion

            timer = gameTime.TotalGameTime.Seconds;

            // The fader raises SwitchOK partway through a fade-out, and the actual scene change to
            // the pending target happens here.
            if (screenFader.SwitchOK)
            {
                SwitchMap(next);
            }
                
            screenFader.Update();
            base.Update(gameTime);
        }

        /// <summary>
        /// Reads the rule from the first fork line and the two targets from the next two. For the
        /// lines "5 Fork:Strength", "&gt; 12" and "&gt; 13", the amount is 5, the attribute is
        /// "Strength", route1 is "12" and route2 is "13".
        /// </summary>
        private void HandleFork()
        {
            int amount = int.Parse(sceneDict[sceneIndex].Fork[0].Trim().Split(' ').First());
            string attribute = sceneDict[sceneIndex].Fork[0].Trim().Split(' ').Last().Replace("Fork:", "");
            string route1 = sceneDict[sceneIndex].Fork[1].Replace(">", "").Trim();
            string route2 = sceneDict[sceneIndex].Fork[2].Replace(">", "").Trim();

            string retval = "";

            // An attribute name not listed here leaves retval as "", and DetermineFade needs a key
            // that exists in sceneDict.
            switch (attribute)
            {
                case "Strength":
                    retval = compareAmounts(GameRef.gameInfo.Strength, amount, route1, route2);
                    break;
                case "Intelligence":
                    retval = compareAmounts(GameRef.gameInfo.Intelligence, amount, route1, route2);
                    break;
                case "Charisma":
                    retval = compareAmounts(GameRef.gameInfo.Charisma, amount, route1, route2);
                    break;
                case "AffectionEllie":
                    retval = compareAmounts(GameRef.gameInfo.AffectionEllie, amount, route1, route2);
                    break;
                case "AffectionLia":
                    retval = compareAmounts(GameRef.gameInfo.AffectionLia, amount, route1, route2);
                    break;
                case "AffectionVera":
                    retval = compareAmounts(GameRef.gameInfo.AffectionVera, amount, route1, route2);
                    break;
            }

            next = retval;
            DetermineFade(next);

        }

        /// <summary>
        /// The check is greater-than-or-equal, so a stat equal to the threshold takes route1; with
        /// amount 5, a stat of 5 goes to route1 and a stat of 4 goes to route2.
        /// </summary>
        private string compareAmounts(int attribute, int amount, string route1, string route2)
        {
            if(attribute >= amount)
               return route1;
            return route2;
        }

        /// <summary>
        /// The attribute text has the form "&lt;amount&gt; &lt;stat&gt;". For example, "2 Strength"
        /// adds 2 to Strength, and a negative number such as "-1 Charisma" subtracts. After
        /// applying it, the scene proceeds to its Next.
        /// </summary>
        private void HandleAttribute()
        {
            int addVal = int.Parse(sceneDict[sceneIndex].Attribute.Trim().Split(' ').First());
            switch(sceneDict[sceneIndex].Attribute.Trim().Split(' ').Last())
            {
                case "Strength":
                    GameRef.gameInfo.Strength += addVal;
                    break;
                case "Intelligence":
                    GameRef.gameInfo.Intelligence += addVal;
                    break;
                case "Charisma":
                    GameRef.gameInfo.Charisma += addVal;
                    break;
                case "AffectionEllie":
                    GameRef.gameInfo.AffectionEllie += addVal;
                    break;
                case "AffectionLia":
                    GameRef.gameInfo.AffectionLia += addVal;
                    break;
                case "AffectionVera":
                    GameRef.gameInfo.AffectionVera += addVal;
                    break;
            }

            AttributeDone = true;
            next = sceneDict[sceneIndex].Next;
            DetermineFade(next);
        }

        /// <summary>
        /// When the target scene has a different background, a fade-out begins and Update later
        /// calls SwitchMap on SwitchOK. When the background is the same, the switch happens at once
        /// with no fade.
        /// </summary>
        private void DetermineFade(string key)
        {
            if (!sceneDict[key].BG.Equals(sceneDict[sceneIndex].BG))
                screenFader.IsFadeOut = true;
            else
                SwitchMap(next);
        }

        /// <summary>
        /// Picks a track by looking up the current background name in fixed groups, checked in the
        /// order listed. A name that contains "LC" or "WC" gets the losing or winning theme, and
        /// any other name fades the music out.
        /// </summary>
        public void DetermineMusic()
        {
            string bgName = sceneDict[sceneIndex].BG;
            string[] room = new string[]{"Bath", "Kitchen", "MyHomeMorning", "MyRoom", "OutsideBath", "Living","MyHomeNight"};
            string[] nature = new string[] { "Campus", "Classroom", "Hallway", "Lab", "Stairway", "WBathroom" };
            string[] cute = new string[] { "Beach", "Fair","Playground","Library","Tennis","EllieSofa" };
            string[] airport = new string[] { "Bar", "Elevator", "Workstation" };
            string[] diner = new string[] { "Diner", "Restaurant" };       
            string[] special = new string[] { "LiaBedroom", "VeraHome", "FastFood" };

            if (room.Contains(bgName))
            {
                Game1.audioManager.PlayMapSwitch("room");
            }
            else if (nature.Contains(bgName))
            {
                Game1.audioManager.PlayMapSwitch("nature sketch loop");
            }
            else if (cute.Contains(bgName))
            {
                Game1.audioManager.PlayMapSwitch("pleasantfootstop");
            }
            else if (airport.Contains(bgName))
            {
                Game1.audioManager.PlayMapSwitch("Airport Lounge Loop");
            }
            else if (diner.Contains(bgName))
            {
                Game1.audioManager.PlayMapSwitch("Somewhere Sunny Loop");
            }
            else if (special.Contains(bgName))
            {
                Game1.audioManager.PlayMapSwitch("Porch Swing Days");
            }
            else if (bgName.Contains("LC"))
            {
                Game1.audioManager.PlayMapSwitch("pheonton - war - 01 - maintheme");
            }
            else if (bgName.Contains("WC"))
            {
                Game1.audioManager.PlayMapSwitch("AHeroisBorn");
            }
            else
            {
                Game1.audioManager.IsFadeOut = true;
            }
        }

        /// <summary>
        /// Runs on each frame while gameEnding is set. It fades both audio and screen, and once the
        /// fade value reaches 255 it moves to the end-of-game screen with that screen's fader set
        /// to fade in.
        /// </summary>
        private void EndGame()
        {
            Game1.audioManager.IsFadeOut = true;
            if (!screenFader.IsFadeScreen)
                screenFader.IsFadeScreen = true;
            if (screenFader.TransitionValue >= 255)
            {
                gameEnding = false;
                EndOfGameScreen.screenFader.FadeMeIn();
                manager.ChangeScreens(GameRef.endOfGameScreen);
            }
        }
        #endregion

        /// <summary>
        /// Draws in layers from back to front: the background, then the portrait at the top-left
        /// unless the portrait is "None", then dialogue, then the dimmed menu, and finally the
        /// screen fader over everything.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            
            GameRef.getBG(sceneDict[sceneIndex].BG).Draw(Game1.spriteBatch);
            if (!sceneDict[sceneIndex].Portrait.Equals("None"))
            {
                Game1.spriteBatch.Draw(getPortrait(sceneDict[sceneIndex].Portrait), Vector2.Zero, Color.White);
            }

            gameDialogue.Draw(Game1.spriteBatch);

            if (menu.HasFocus)
            {
                Game1.spriteBatch.Draw(menuTexture, menuRectangle, Color.White);
                menu.Draw(Game1.spriteBatch, spriteFont.LineSpacing, true);
            }
            
            screenFader.Draw();
            base.Draw(gameTime);
        }

        /// <summary>
        /// Writes eleven lines: play time, hero name, background, scene index, the six stats, and
        /// the background again. Nothing is written when the save device is not ready, and an
        /// InvalidOperationException from the device is ignored.
        /// </summary>
        public void TriggerSave(int index)
        {
            try
            {
                if (Global.SaveDevice.IsReady)
                {
                    Global.SaveDevice.SaveAsync(Global.containerName, Global.slotList[index], stream =>
                    {
                        using (StreamWriter writer = new StreamWriter(stream))
                        {
                            // The play time is written with the invariant culture so that
                            // LoadGameTimeFromSave, which parses with the same culture, reads it
                            // back the same way in any locale.
                            writer.WriteLine(GameRef.gameInfo.GameTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            writer.WriteLine(GamePlayScreen.HERO_NAME);
                            writer.WriteLine(sceneDict[sceneIndex].BG);
                            writer.WriteLine(sceneIndex);
                            writer.WriteLine(GameRef.gameInfo.Strength);
                            writer.WriteLine(GameRef.gameInfo.Intelligence);
                            writer.WriteLine(GameRef.gameInfo.Charisma);
                            writer.WriteLine(GameRef.gameInfo.AffectionEllie);
                            writer.WriteLine(GameRef.gameInfo.AffectionLia);
                            writer.WriteLine(GameRef.gameInfo.AffectionVera);
                            writer.WriteLine(sceneDict[sceneIndex].BG);
                        }
                    });
                }
            }
            catch (InvalidOperationException)
            {

            }
           
        }

        /// <summary>
        /// Reads the lines in the order TriggerSave writes them, does nothing if the slot file is
        /// missing, and ignores an InvalidOperationException from the device.
        /// </summary>
        public void TriggerLoad(int index)
        {
            try
            {
                if (Global.SaveDevice.FileExists(Global.containerName, Global.slotList[index]))
                {
                    Global.SaveDevice.Load(Global.containerName, Global.slotList[index], stream =>
                    {
                        // Create a StreamReader.
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            LoadGameTimeFromSave(reader.ReadLine());
                            HERO_NAME = reader.ReadLine();
                            // The first background line is read and discarded, because the
                            // background comes from the scene itself, and the trailing background
                            // line is never read.
                            reader.ReadLine();
                            sceneIndex = reader.ReadLine();
                            GameRef.gameInfo.Strength = int.Parse(reader.ReadLine());
                            GameRef.gameInfo.Intelligence = int.Parse(reader.ReadLine());
                            GameRef.gameInfo.Charisma = int.Parse(reader.ReadLine());
                            GameRef.gameInfo.AffectionEllie = int.Parse(reader.ReadLine());
                            GameRef.gameInfo.AffectionLia = int.Parse(reader.ReadLine());
                            GameRef.gameInfo.AffectionVera = int.Parse(reader.ReadLine());
                            // After the scene index is restored, the queues, attribute flag,
                            // pending target, menu and dialogue box are reset so the loaded scene
                            // starts from its beginning.
                            LoadCurrentDialogue();
                            AttributeDone = false;
                            gameEnding = false;
                            next = "";
                            menu.HasFocus = false;
                            gameDialogue.Reset();
                            menu.SelectedIndex = 0;
                            DetermineMusic();
                        }
                    });
                }
            }
            catch (InvalidOperationException)
            {

            }
        }

        /// <summary>
        /// Resets play time, stats and scene state to a fresh start at scene "0", and returns the
        /// save/load menu's selection to its first item when that menu exists.
        /// </summary>
        public void NewGame()
        {
            if(GameRef.saveLoadScreen.Menu != null)
                GameRef.saveLoadScreen.Menu.SelectedIndex = 0;
            GameRef.gameInfo.GameTime = 0;
            GameRef.gameInfo.PreviousTime = 0;
            GameRef.gameInfo.watch.Stop();
            GameRef.gameInfo.watch.Reset();
            GameRef.gameInfo.watch.Start();
            GameRef.gameInfo.Strength = 0;
            GameRef.gameInfo.Intelligence = 0;
            GameRef.gameInfo.Charisma = 0;
            GameRef.gameInfo.AffectionEllie = 0;
            GameRef.gameInfo.AffectionLia = 0;
            GameRef.gameInfo.AffectionVera = 0;
            gameDialogue.Reset();
            sceneIndex = STARTING_SCENE;
            LoadCurrentDialogue();
            AttributeDone = false;
            gameEnding = false;
            next = "";
            DetermineMusic();
        }

        public void LoadGameTimeFromSave(String info)
        {
            GameRef.gameInfo.watch.Stop();
            GameRef.gameInfo.watch.Reset();
            GameRef.gameInfo.watch.Start();
            // The saved play time becomes PreviousTime and the stopwatch restarts from zero; Game1
            // keeps the total time as PreviousTime plus the watch.
            GameRef.gameInfo.PreviousTime = double.Parse(info, CultureInfo.InvariantCulture);
        }
    }
}
