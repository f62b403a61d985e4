/*
 * Tests saving and loading through the in-game menu, which is opened with G and moved through by
 * key presses via the Driver helpers. A save written to a fresh folder is loaded into a second new
 * game and must bring back the scene, stats, hero name and play time. In trial mode the load is
 * refused and focus stays in the menu.
 */
using System;
using System.IO;
using EasyStorage;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using test;
using test.GameScreens;
using Xunit;

namespace tests
{
    [Collection("Game")]
    public class MenuTests : Driver
    {
        public MenuTests(GameFixture fixture)
            : base(fixture)
        {
        }

        [Fact]
        public void ASaveThenALoadRestoresTheSceneStatsNameAndPlayTime()
        {
            // A GUID-named folder under the temp path keeps this run's save apart from any other,
            // and the finally deletes it.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Global.SaveDevice = new SaveDevice(folder);
            // Trial mode blocks loading (see the second test), so it is switched off for the round
            // trip.
            Guide.IsTrialMode = false;
            try
            {
                StartNewGame();
                Line();
                Line();
                Settle();
                // Six different values from 1 to 6, so a save or load that mixed up two fields
                // would fail the array compare below.
                game.gameInfo.Strength = 1;
                game.gameInfo.Intelligence = 2;
                game.gameInfo.Charisma = 3;
                game.gameInfo.AffectionEllie = 4;
                game.gameInfo.AffectionLia = 5;
                game.gameInfo.AffectionVera = 6;
                game.gameInfo.GameTime = 42.5;
                GamePlayScreen.HERO_NAME = "Sam";
                // G opens the menu and Enter picks the first entry, the save; the test then
                // expects to be back on the gameplay screen.
                Step(Keys.G);
                Step(Keys.Enter);
                Step();
                Step(Keys.Enter);
                Assert.Same(game.gamePlayScreen, game.screenManager.CurrentScreen);

                // A second new game clears the stats and the name is reset, so the values asserted
                // later can only come from the file.
                StartNewGame();
                GamePlayScreen.HERO_NAME = "Harry";
                Step(Keys.G);
                // Down moves to the second entry, the load.
                Step(Keys.Down);
                Step(Keys.Enter);
                Step();
                Step(Keys.Enter);

                Assert.Same(game.gamePlayScreen, game.screenManager.CurrentScreen);
                Assert.Equal(new[] { "Ellie: Morning! How will you spend the day before the quiz?" }, game.gamePlayScreen.CurrentDialogue);
                Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, new[] { game.gameInfo.Strength, game.gameInfo.Intelligence, game.gameInfo.Charisma, game.gameInfo.AffectionEllie, game.gameInfo.AffectionLia, game.gameInfo.AffectionVera });
                Assert.Equal("Sam", GamePlayScreen.HERO_NAME);
                // The saved GameTime of 42.5 comes back as PreviousTime.
                Assert.Equal(42.5, game.gameInfo.PreviousTime);
            }
            finally
            {
                // Trial mode and HERO_NAME are static, so both are put back before the folder is
                // removed.
                Guide.IsTrialMode = true;
                GamePlayScreen.HERO_NAME = "Harry";
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void InTrialModeLoadFromTheGameMenuIsRefused()
        {
            StartNewGame();
            Step(Keys.G);
            Step(Keys.Down);
            Step(Keys.Enter);
            Step();

            // The refused load leaves play on the gameplay screen with focus still in the menu.
            Assert.Same(game.gamePlayScreen, game.screenManager.CurrentScreen);
            Assert.True(game.gamePlayScreen.Menu.HasFocus);
        }
    }
}
