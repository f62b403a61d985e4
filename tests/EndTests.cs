/*
 * Checks how the story ends and how a scene behaves in trial mode, using the shared game and the
 * Driver helpers. The end scene hands over to the end-of-game screen once the fader reaches 255,
 * and Enter then returns to the start screen. A new game resets the fade. A scene that holds while
 * Guide.IsTrialMode is true moves on once it is false.
 */
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using test.GameScreens;
using Xunit;

namespace tests
{
    [Collection("Game")]
    public class EndTests : Driver
    {
        public EndTests(GameFixture fixture)
            : base(fixture)
        {
        }

        [Fact]
        public void TheEndSceneChangesToTheEndScreenOnceBlackAndANewGameIsVisibleAgain()
        {
            Choose(0);
            Line();
            Step();
            Step(Keys.Enter);
            Settle();
            Line();
            Settle();
            Line();
            // Capped at 100 frames, so a scene that never changes screens fails at the assert
            // below instead of looping forever.
            for (int i = 0; i < 100 && game.screenManager.CurrentScreen == game.gamePlayScreen; i++)
                Step();

            Assert.Same(game.endOfGameScreen, game.screenManager.CurrentScreen);
            // The switch is expected only once the static fader stands at 255, the value a
            // fade-out ends on.
            Assert.Equal(255, GamePlayScreen.screenFader.TransitionValue);
            Step(Keys.Enter);
            Assert.Same(game.startScreen, game.screenManager.CurrentScreen);
            StartNewGame();
            // GamePlayScreen.screenFader is static, so a new game must bring it back to 0 rather
            // than keep the end's value; the opening scene then shows its two lines.
            Assert.Equal(0, GamePlayScreen.screenFader.TransitionValue);
            Assert.Equal(2, game.gamePlayScreen.CurrentDialogue.Count);
        }

        [Fact]
        public void SceneThirtyOneHoldsInTrialModeAndGoesOnOncePaid()
        {
            Choose(2);
            Line();
            Settle();
            Assert.Equal(new[] { "You win the match and rest in the shade." }, game.gamePlayScreen.CurrentDialogue);

            // Guide.IsTrialMode is global and other tests expect it true, so the finally restores
            // it even when an assertion fails.
            Guide.IsTrialMode = false;
            try
            {
                Line();
                Settle();
                Assert.Equal(new[] { "The quiz begins." }, game.gamePlayScreen.CurrentDialogue);
            }
            finally
            {
                Guide.IsTrialMode = true;
            }
        }
    }
}
