using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts as a new player, PlayerPrefs cleared and the avatar loaded; what the game prints goes to the captured output only.
public abstract class PlayedFromAFreshStart
{
    protected PlayedFromAFreshStart()
    {
        PlayerPrefs.DeleteAll();
        GooglePlayGames.PlayGamesPlatform.ImageLoading = false;
        // Discard output between captures so that only Capture collects what a test reads.
        Console.SetOut(TextWriter.Null);
    }
}

// Plays the example as a user does and returns what it printed.
static class Play
{
    public static string Start(params string[] commands) => SignedIn(null, commands);

    public static string SignedIn(string player, params string[] commands)
    {
        // A null player clears the variable, so nobody is signed in.
        Environment.SetEnvironmentVariable("PLAY_GAMES_PLAYER", player);
        return Capture(() => Program.Start(), commands);
    }

    public static string Then(params string[] commands) => Capture(() => { }, commands);

    static string Capture(Action start, string[] commands)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            start();
            foreach (var command in commands)
            {
                Program.Command(command);
            }
        }
        finally
        {
            // Restored in finally so that a failing command doesn't leave the console redirected.
            Console.SetOut(console);
        }
        return output.ToString();
    }

    // The last screen printed.
    public static string Screen(string output) => output.Substring(output.LastIndexOf("----------"));

    public static T Find<T>() where T : Component =>
        Engine.Objects(false).Select(obj => obj.GetComponent<T>()).First(component => component != null);

    // What a player does: ask the three questions, then compare the answers and the face with the documents.
    public static int Differences(GameScript game)
    {
        var said = Enumerable.Range(0, 3).Select(question => { game.Talk(question); return game.Answer.text; }).ToArray();
        var written = game.DocumentsTexts.Select(text => text.text).ToArray();
        // The full names are compared word by word, so one changed name counts as 1. The face must
        // be named after the person's sprite plus " face".
        return said[0].Split(' ').Zip(written[0].Split(' ')).Count(pair => pair.First != pair.Second)
            + (said[1] == written[1] ? 0 : 1) + (said[2] == written[2] ? 0 : 1)
            + (game.PersonFace.sprite.name == game.Person.sprite.name + " face" ? 0 : 1);
    }

    // Lets travellers come until one with correct documents (honest) or with a mistake stands at the desk.
    public static void Next(GameScript game, bool honest)
    {
        // Generate until the traveller's honesty matches what was asked for.
        while ((Differences(game) == 0) != honest)
        {
            game.Generate();
        }
        Then("Wait 1");
    }
}
