/*
 * Checks the rules behind the jobs by calling the game's methods directly. Three thousand
 * travellers are drawn and judged as a player would judge them, a wrong reject at zero loses, and
 * the ad comes only on the third loss.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The rules that the jobs rest on.
public class RuleTests : PlayedFromAFreshStart
{
    // Who the travellers are, and that judging them as a player does scores every time.
    [Fact]
    public void TravellersAreDrawnByTheRulesAndAPlayerWhoComparesScoresEveryTime()
    {
        Play.Start("StartGame", "Say");
        var game = Play.Find<GameScript>();
        int honest = 0;
        Sprite last = null;
        for (int traveller = 1; traveller <= 3000; traveller++)
        {
            // The left argument is read before the assignment, so each traveller's sprite is
            // compared with the one before it; the first is compared with null.
            Assert.NotEqual(last, last = game.Person.sprite);
            bool male = game.Male_Sprites.Contains(game.Person.sprite);
            game.Talk(0);
            var names = game.Answer.text.Split(' ');
            Assert.Contains(names[0], male ? game.Male_Surname : game.Female_Surname);
            Assert.Contains(names[1], male ? game.Male_Name : game.Female_Name);
            Assert.Contains(names[2], male ? game.Male_Middle_name : game.Female_Middle_name);
            Assert.InRange(game.Years, 15, 37);
            Assert.InRange(game.Weight, 40, 70);
            game.Talk(2);
            if (game.Years < 18)
            {
                // A traveller under 18 must not give the first target as this answer.
                Assert.NotEqual(game.Targets[0], game.Answer.text);
            }

            int differences = Play.Differences(game);
            Assert.InRange(differences, 0, 1);
            if (differences == 0)
            {
                honest++;
                game.Allow();
            }
            else
            {
                game.Reject();
            }
            // Every judgement made by comparison scores, so the score equals the number of
            // travellers judged.
            Assert.Equal(traveller, game.Score);
            Engine.Frame(1);
            Engine.Frame(1);
        }
        // About half are honest: 1300 to 1700 of 3000.
        Assert.InRange(honest, 1300, 1700);
    }

    [Fact]
    public void AWrongRejectAtScoreZeroLoses()
    {
        Play.Start("StartGame", "Say");
        Play.Next(Play.Find<GameScript>(), honest: true);
        Assert.Contains("DeadPanel", Play.Screen(Play.Then("Reject")));
    }

    [Fact]
    public void TheInterstitialComesOnTheThirdLoss()
    {
        PlayerPrefs.SetString("Rate", "Rate_False");
        Play.Start();
        for (int loss = 1; loss <= 3; loss++)
        {
            Play.Then("StartGame", "Say");
            Play.Next(Play.Find<GameScript>(), honest: true);
            // Only the third loss shows the interstitial.
            Assert.Equal(loss == 3, Play.Then("Reject").Contains("Ad: interstitial shown"));
            Play.Then("DeadPanelActive", "Back");
        }
    }
}
