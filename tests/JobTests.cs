/*
 * Plays each job of the game through the host and checks the printed screens and PlayerPrefs.
 * Play.Start and Play.SignedIn reload scene 0 and replay taps, Play.Then goes on in the same
 * scene, and Play.Screen keeps only the last screen, which prints names indented two spaces a
 * level, texts in quotes and sprite names in brackets. PlayerPrefs outlive Program.Start and
 * Program.Quit within a test, so prefs set before a restart stand for a saved game. Leaderboards
 * live in one static platform for the whole run, so each test that reports scores signs in a
 * different player.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// One test a job the game offers, played through the example's scenes and commands.
public class JobTests : PlayedFromAFreshStart
{
    [Fact]
    public void StartSignsInAndEntersTheMenu()
    {
        string signedIn = Play.SignedIn("Ann");
        // SignedIn output holds both screens that Start prints; the bracketed name is the texture
        // the platform returns for the signed-in player, so the avatar replaced the icon's own
        // sprite.
        Assert.Contains("Text: \"Hello: Ann\"\n  GoogleIcon [avatar of Ann]", signedIn);
        Assert.Contains("Buttons: StartGame", Play.Screen(signedIn));
        // Start sets the player variable to null, so Authenticate reports failure and the menu
        // keeps its title and default icon.
        string guest = Play.Start();
        Assert.Contains("Text: \"Paper Please\"\n  GoogleIcon [Google Play]", guest);
        Assert.Contains("Buttons: StartGame", Play.Screen(guest));
        // While the avatar is still loading, the platform returns no texture, so the greeting
        // shows but the default icon stays.
        GooglePlayGames.PlayGamesPlatform.ImageLoading = true;
        Assert.Contains("Text: \"Hello: Bob\"\n  GoogleIcon [Google Play]", Play.SignedIn("Bob"));
    }

    [Fact]
    public void MenuRestoresTheSaveAndAsksForARatingAfterALoss()
    {
        string first = Play.Screen(Play.Start());
        Assert.Contains("BestScore: \"\"", first);
        Assert.DoesNotContain("RatePanel", first);
        // These are set before the second Start, which reloads scene 0 so the menu reads them
        // again; the JSON holds which shop items are bought and the hard-mode flag.
        PlayerPrefs.SetInt("BestScore", 7);
        PlayerPrefs.SetInt("AdLose", 1);
        PlayerPrefs.SetString("SV", "{\"TrueBuyItemsSv\":[true,true,false],\"HardMode\":true}");
        string menu = Play.Screen(Play.Start());
        Assert.Contains("BestScore: \"Best score\\n7\"", menu);
        Assert.Contains("RatePanel", menu);
        var push = Play.Find<Push>();
        Assert.Equal("Hard Mode", push.ModeText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("Mode"));
        Assert.Equal(new[] { 0, 1, 2 }, push.shopBlockScripts.Select(block => block.id));
        Assert.Equal(new[] { true, true, false }, push.shopBlockScripts.Select(block => block.Sale));
    }

    [Fact]
    public void ShopBuysWhatTheCoinsPayForAndInstallsTheChoice()
    {
        PlayerPrefs.SetInt("Coins", 60);
        // Buttons with the same label are numbered from 0 by their place among shown buttons. 60 -
        // 50 = 10 shows that Click 2 spent nothing, the first Click 1 bought for 50 and the second
        // installed that item.
        string shop = Play.Screen(Play.Start("OpenShop", "Click 2", "Click 1", "Click 1"));
        Assert.Contains("MoneyText: \"10\"", shop);
        Assert.Equal(10, PlayerPrefs.GetInt("Coins"));
        Assert.Contains("[Icon Sea]\n        Status: \"Installed\"\n", shop);
        Assert.Contains("[Icon Classic]\n        Status: \"Bought\"\n", shop);
        Assert.Contains("[Icon Mountains]\n        Text: \"200\"", shop);
        // Quit sends OnApplicationQuit, after which the installed background's index is saved; a
        // fresh Start then shows it installed again.
        Program.Quit();
        Assert.Equal(1, PlayerPrefs.GetInt("BackGround"));
        Assert.Contains("[Icon Sea]\n        Status: \"Installed\"\n", Play.Screen(Play.Start("OpenShop")));
    }

    [Fact]
    public void ModeSwitchesAndIsSaved()
    {
        Assert.Contains("ModeText: \"Hard Mode\"", Play.Screen(Play.Start("OpenMenu", "ReselectMode")));
        Assert.Equal(1, PlayerPrefs.GetInt("Mode"));
        Program.Quit();
        Assert.Contains("ModeText: \"Hard Mode\"", Play.Screen(Play.Start("OpenMenu")));
        // Then taps in the scene left by the last Start, so a second ReselectMode flips back to
        // Normal and stores 0.
        Assert.Contains("ModeText: \"Normal Mode\"", Play.Screen(Play.Then("ReselectMode")));
        Assert.Equal(0, PlayerPrefs.GetInt("Mode"));
    }

    [Fact]
    public void LeaderboardNeedsSignInElseTheErrorPanelStaysUntilTheNextTap()
    {
        Assert.Contains("ErrorGooglePlayPanel", Play.Screen(Play.Start("OpenTop")));
        // The next tap removes the error panel but does not open the shop behind it.
        string tapped = Play.Screen(Play.Then("OpenShop"));
        Assert.DoesNotContain("ErrorGooglePlayPanel", tapped);
        Assert.DoesNotContain("ShopPanel", tapped);
        // Once signed in, OpenTop reaches ShowLeaderboardUI, which prints the boards, and no error
        // panel appears.
        string signedIn = Play.SignedIn("Bob", "OpenTop");
        Assert.Contains("Leaderboards:", signedIn);
        Assert.DoesNotContain("ErrorGooglePlayPanel", Play.Screen(signedIn));
    }

    [Fact]
    public void RateOpensTheStoreAndNeverRateStopsAsking()
    {
        PlayerPrefs.SetInt("AdLose", 1);
        string rated = Play.Start("Rate");
        Assert.Contains("Open URL: https://play.google.com/store/apps/details?id=com.MelreTo.PaperPlease", rated);
        Assert.DoesNotContain("RatePanel", Play.Screen(rated));
        // Rate hides the panel only until the next Start, which asks again; NeverRate keeps it
        // away across restarts.
        Assert.Contains("RatePanel", Play.Screen(Play.Start()));
        Assert.DoesNotContain("RatePanel", Play.Screen(Play.Then("NeverRate")));
        Assert.DoesNotContain("RatePanel", Play.Screen(Play.Start()));
    }

    [Fact]
    public void MenuPanelOpensAndCloseAllClosesItAndTheShop()
    {
        string open = Play.Screen(Play.Start("OpenMenu", "OpenShop"));
        Assert.Contains("MenuPanel", open);
        Assert.Contains("ShopPanel", open);
        string closed = Play.Screen(Play.Then("CloseAll"));
        Assert.DoesNotContain("MenuPanel", closed);
        Assert.DoesNotContain("ShopPanel", closed);
    }

    [Fact]
    public void PlaySavesAndLoadsTheGameAfterTheLoadPanel()
    {
        // After the load panel the scene is replaced, so Game is the first root printed, and the
        // game has been saved under SV.
        Assert.StartsWith("----------\nGame\n", Play.Screen(Play.Start("StartGame")));
        Assert.True(PlayerPrefs.HasKey("SV"));
        // The editor attaches a script's component only when the file has the class's name.
        var files = Directory.GetFiles(AppContext.BaseDirectory + "../../../../src/Assets/Scripts");
        // Each no-namespace type deriving UnityEngine.Object in the game's assembly must have a
        // file of its own name in the script folder, and each file must match such a type; the
        // path climbs from the test output folder to the source tree.
        var components = typeof(Push).Assembly.GetTypes().Where(type => type.Namespace == null && type.IsSubclassOf(typeof(UnityEngine.Object)));
        Assert.Equal(components.Select(type => type.Name + ".cs").Order(), files.Select(Path.GetFileName).Order());
    }

    [Fact]
    public void GameStartsInTheSavedModeWithTheTutorialOnTheFirstGame()
    {
        // With no saved best score this is the first game, so the tutorial shows, and the default
        // mode shows the weight rather than a timer.
        string game = Play.Screen(Play.Start("StartGame"));
        Assert.Contains("Tutorial", game);
        Assert.Contains("KGText", game);
        Assert.DoesNotContain("TimeText", game);
        Assert.Matches("Person \\[(Man|Woman) \\d\\]", game);
        string tapped = Play.Screen(Play.Then("Say"));
        Assert.DoesNotContain("Tutorial", tapped);
        Assert.DoesNotContain("SayPanel", tapped);

        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("BestScore", 1);
        // The scene loaded here is replaced at the end of the next frame. Wait 1 runs 60 frames,
        // and the saved best score keeps the tutorial away.
        SceneManager.LoadScene(2);
        string hard = Play.Screen(Play.Then("Wait 1"));
        Assert.Contains("TimeText", hard);
        Assert.DoesNotContain("KGText", hard);
        Assert.DoesNotContain("Tutorial", hard);
    }

    [Fact]
    public void QuestioningAnswersTheDocumentsOfAnHonestTraveller()
    {
        Play.Start("StartGame", "Say");
        var game = Play.Find<GameScript>();
        Play.Next(game, honest: true);
        // Next leaves the last comparison's answer in place; tapping Say clears it.
        Assert.Contains("Answer: \"\"", Play.Then("Say"));
        for (int question = 0; question < 3; question++)
        {
            // For an honest traveller, each spoken answer equals the document line with the same
            // index.
            Assert.Contains("Answer: \"" + game.DocumentsTexts[question].text + "\"", Play.Then("Talk " + question));
        }
        string documents = Play.Screen(Play.Then("SeeDocuments"));
        Assert.Contains("FullName: \"" + game.DocumentsTexts[0].text + "\"", documents);
        Assert.Contains("KGText: \"" + game.Weight + "KG\"", documents);
        string closed = Play.Screen(Play.Then("CloseAllPanels"));
        Assert.DoesNotContain("SayPanel", closed);
        Assert.DoesNotContain("DocumentsPanel", closed);
    }

    [Fact]
    public void DecisionsScoreCostAPointOrLose()
    {
        Play.Start("StartGame", "Say");
        var game = Play.Find<GameScript>();
        Play.Next(game, honest: true);
        Play.Then("Allow");
        Play.Next(game, honest: false);
        Play.Then("Reject");
        Assert.Equal(2, game.Score);
        Assert.True(game.ActiveCommands);
        Play.Next(game, honest: true);
        // Rejecting an honest traveller plays the wrong-answer sound and takes a point, from 2 to
        // 1.
        Assert.Contains("Sound: WrongAnswerSound", Play.Then("Reject"));
        Assert.Equal(1, game.Score);
        Play.Next(game, honest: false);
        // A wrong Allow loses even with a point left.
        Assert.Contains("DeadPanel", Play.Screen(Play.Then("Allow")));
    }

    [Fact]
    public void HardTimerCountsDownAndLosesAtZero()
    {
        string game = Play.Screen(Play.SignedIn("Dan", "OpenMenu", "ReselectMode", "StartGame", "Say"));
        // Hard mode is chosen in the menu; after Say and the tap waits, the timer shows one digit
        // from 6 to 9.
        Assert.Matches("TimeText: \"[6-9]\"", game);
        Assert.Contains("DeadPanel", Play.Screen(Play.Then("Wait 9")));
        // The lost game's score of 0 is reported to the hard board; SortedDictionary entries print
        // as [key, value].
        Assert.Contains("Leaderboard LEADERBOARD_ID_HARD: [Dan, 0]", Play.Then("DeadPanelActive", "Back", "NeverRate", "OpenTop"));
        Play.Then("StartGame", "Say");
        var next = Play.Find<GameScript>();
        Play.Next(next, honest: true);
        Play.Then("Allow");
        Play.Next(next, honest: false);
        // The second game scores 1 with a right Allow and then loses on a wrong one. The coins
        // come to 1, so the first game, lost at 0, added none.
        Play.Then("Allow", "Wait 11");
        Assert.Equal(1, PlayerPrefs.GetInt("Coins"));
    }

    [Fact]
    public void LossShowsTheInfoAndSavesAndReportsTheScoreAndCoins()
    {
        Play.SignedIn("Cleo", "StartGame", "Say");
        var game = Play.Find<GameScript>();
        // Two right Allows give 2, a wrong Reject brings it to 1 with one mistake, and a wrong
        // Allow then loses.
        foreach (bool honest in new[] { true, true })
        {
            Play.Next(game, honest);
            Play.Then("Allow");
        }
        Play.Next(game, honest: true);
        Play.Then("Reject");
        Play.Next(game, honest: false);
        Assert.Contains("DeadPanel", Play.Screen(Play.Then("Allow")));
        Assert.Contains("InfoPanel: \"Info\\n\\nmistakes: 1\\nscore: 1\\n\\n\\nNew Best Score!\"", Play.Screen(Play.Then("DeadPanelActive")));
        string menu = Play.Then("Back", "NeverRate", "OpenTop");
        Assert.Contains("BestScore: \"Best score\\n1\"", menu);
        Assert.Contains("MoneyText: \"1\"", menu);
        Assert.Contains("Leaderboard LEADERBOARD_ID_RICHES: [Cleo, 1]", menu);
        Assert.Contains("Leaderboard LEADERBOARD_ID_TOP: [Cleo, 1]", menu);
    }

    [Fact]
    public void TheInstalledBackgroundIsTheGamesBackground()
    {
        PlayerPrefs.SetInt("Coins", 50);
        // With 50 coins the two taps buy and install the second shop item, and the game scene then
        // draws that background.
        Assert.Contains("BackGround [BackGround Sea]", Play.Screen(Play.Start("OpenShop", "Click 1", "Click 1", "StartGame")));
        PlayerPrefs.DeleteAll();
        Assert.Contains("BackGround [BackGround Classic]", Play.Screen(Play.Start("StartGame")));
    }
}
