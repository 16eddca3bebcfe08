// The three scenes as their scene files would hold them, built in code (the art is blank sprites with names).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build is handed to Engine.BuildScene, which calls it at the end of a frame after clearing
/// Engine.Roots. The GameObject constructor adds every object made here to the roots, and Obj then
/// moves it under its parent. Each builder reassigns Covers, and Program reads it when listing the
/// buttons that can be tapped.
/// </summary>
public static class Scenes
{
    // The panels that cover the screen: while one is shown, only the buttons on it can be clicked.
    public static GameObject[] Covers = { };

    /// <summary>
    /// This is one static array, so the menu and game scenes share the same items and the same
    /// Sprite objects across every scene load.
    /// </summary>
    static readonly ItemsShop[] Shop =
    {
        new ItemsShop { Icon = Art("Icon Classic"), BackGround = Art("BackGround Classic"), Cost = 0 },
        new ItemsShop { Icon = Art("Icon Sea"), BackGround = Art("BackGround Sea"), Cost = 50 },
        new ItemsShop { Icon = Art("Icon Mountains"), BackGround = Art("BackGround Mountains"), Cost = 200 },
    };

    /// <summary>
    /// Any index other than 0 or 1, such as 2, builds the game scene.
    /// </summary>
    public static void Build(int index)
    {
        if (index == 0)
        {
            StartScene();
        }
        else if (index == 1)
        {
            Menu();
        }
        else
        {
            Game();
        }
    }

    /// <summary>
    /// Neither Animator has a DefaultClip, so no clip runs until a script calls Play. When the
    /// one-second TextPanel clip ends, EnterGame goes to the behaviours on TextPanel, that is, the
    /// StartSceneScript. The Image clip ends with no event.
    /// </summary>
    static void StartScene()
    {
        var canvas = Obj("Start", null);
        var script = Obj("TextPanel", canvas).AddComponent<StartSceneScript>();
        script.Text = Label("Text", canvas, "Paper Please");
        script.GoogleIcon = Picture("GoogleIcon", canvas, "Google Play");
        script.Error = Art("Error");
        script.Animators = new[] { script.gameObject.AddComponent<Animator>(), Obj("Image", canvas).AddComponent<Animator>() };
        script.Animators[0].AddClip("TextPanel", 1, "EnterGame");
        script.Animators[1].AddClip("Image", 1);
        // Each builder must reset Covers. A cover left from the earlier scene may still be active
        // in hierarchy, and then no button would lie inside it, so none could be tapped.
        Covers = new GameObject[] { };
    }

    static void Menu()
    {
        var canvas = Obj("Menu", null);
        var push = canvas.AddComponent<Push>();
        push.ItemsShops = Shop;
        push.BestScore = Label("BestScore", canvas);
        Picture("Coin", canvas, "Coin");
        push.MoneyText = Label("MoneyText", canvas);
        // These five buttons sit straight under the canvas, inside no cover. They can be tapped
        // only while RatePanel, ErrorGooglePlayPanel and LoadPanel are all hidden.
        foreach (var method in new[] { "StartGame", "OpenShop", "OpenMenu", "OpenTop", "CloseAll" })
        {
            Button(canvas, push, method);
        }
        push.ShopPanel = Obj("ShopPanel", canvas);
        push.ContentShop = Obj("ContentShop", push.ShopPanel).transform;
        // Engine.Objects(true) skips hidden objects, so ReselectMode is offered only after a
        // script shows MenuPanel.
        push.MenuPanel = Obj("MenuPanel", canvas, false);
        push.ModeText = Label("ModeText", push.MenuPanel);
        Button(push.MenuPanel, push, "ReselectMode");
        // RatePanel starts shown and is a cover, so right after the menu loads only Rate and
        // NeverRate can be tapped.
        push.RatePanel = Obj("RatePanel", canvas);
        Label("Text", push.RatePanel, "Do you like the game? Rate it!");
        Button(push.RatePanel, push, "Rate");
        Button(push.RatePanel, push, "NeverRate");
        push.ErrorGooglePlayPanel = Obj("ErrorGooglePlayPanel", canvas, false);
        Label("Text", push.ErrorGooglePlayPanel, "Google Play Games is not connected");
        push.LoadPanel = Obj("LoadPanel", canvas, false);
        Label("Text", push.LoadPanel, "Loading...");
        // The Load clip's EndAnim event goes only to behaviours on LoadPanel itself, which is why
        // MenuLoadAnimScript sits there.
        push.LoadPanel.AddComponent<MenuLoadAnimScript>().Push = push;
        var load = push.LoadPanel.AddComponent<Animator>();
        load.AddClip("Load", 1, "EndAnim");
        // With a DefaultClip set, the one-second Load clip restarts each time LoadPanel goes from
        // hidden to shown.
        load.DefaultClip = "Load";

        // Prefabs is a hidden root, so the template never gets Start or Update and never shows up
        // as a button. Copies made by Instantiate keep ShopBlock shown. CostText, IconCoin and
        // Status sit inside ShopBlock, so each copied ShopBlockScript points at its own copy's
        // children.
        push.PrefBlock = Obj("ShopBlock", Obj("Prefabs", null, false));
        Picture("IconImage", push.PrefBlock, null);
        // This object carries both the ShopBlockScript and the button that targets it. Every copy
        // is labelled Click, so with two copies shown, Program offers Click 0 and Click 1.
        var block = Obj("Button", push.PrefBlock).AddComponent<ShopBlockScript>();
        block.CostText = Label("Text", push.PrefBlock).gameObject;
        block.IconCoin = Picture("IconCoin", push.PrefBlock, "Coin").gameObject;
        block.Status = Label("Status", push.PrefBlock, "", false);
        Clickable(block.gameObject, block, "Click");
        Covers = new[] { push.RatePanel, push.ErrorGooglePlayPanel, push.LoadPanel };
    }

    static void Game()
    {
        var root = Obj("Game", null);
        var game = root.AddComponent<GameScript>();
        game.BackGroundImage = Picture("BackGround", root, null);
        game.ItemsShops = Shop;
        game.PlayTime = 10;
        var person = Obj("Person", root);
        game.Person = person.AddComponent<Image>();
        // The three half-second Person clips end with Enter or Exit. Those events go to the
        // PersonAnimScript on Person, which holds the GameScript.
        game.Person_Anim = person.AddComponent<Animator>();
        game.Person_Anim.AddClip("Person_enter", 0.5f, "Enter");
        game.Person_Anim.AddClip("Person_Exit", 0.5f, "Exit");
        game.Person_Anim.AddClip("Person_Exit_Reject", 0.5f, "Exit");
        person.AddComponent<PersonAnimScript>().GameScript = game;

        game.PlayPanel = Obj("PlayPanel", root);
        game.TimeText = Label("TimeText", game.PlayPanel);
        game.WeightText = Label("WeightText", game.PlayPanel, "Weight");
        game.KGText = Label("KGText", game.WeightText.gameObject);
        foreach (var method in new[] { "Say", "SeeDocuments", "CloseAllPanels", "Allow", "Reject" })
        {
            Button(game.PlayPanel, game, method);
        }
        game.SayPanel = Obj("SayPanel", game.PlayPanel, false);
        game.Answer = Label("Answer", game.SayPanel);
        for (int i = 0; i < 3; i++)
        {
            // Arguments 0, 1 and 2 give objects named Talk0, Talk1 and Talk2 and labels Talk 0,
            // Talk 1 and Talk 2. Each click calls Talk with its number.
            Button(game.SayPanel, game, "Talk", i);
        }
        game.DocumentsPanel = Obj("DocumentsPanel", game.PlayPanel, false);
        game.DocumentsTexts = new[] { "FullName", "Age", "Purpose" }.Select(name => Label(name, game.DocumentsPanel)).ToArray();
        game.PersonFace = Picture("PersonFace", game.DocumentsPanel, null);
        game.WrongAnswerSound = Obj("WrongAnswerSound", root).AddComponent<AudioSource>();

        // DeadPanel and Tutorial start hidden and are covers. While DeadPanel is shown, only
        // DeadPanelActive can be tapped. While Tutorial is shown, no button can be tapped, since
        // it holds none. DeadInfoPanel is not a cover.
        game.DeadPanel = Obj("DeadPanel", root, false);
        Label("Text", game.DeadPanel, "You lost");
        Button(game.DeadPanel, game, "DeadPanelActive");
        game.DeadInfoPanel = Obj("DeadInfoPanel", root, false);
        game.InfoPanel = Label("InfoPanel", game.DeadInfoPanel);
        Button(game.DeadInfoPanel, game, "Back");
        game.TutorialObj = Obj("Tutorial", root, false);
        Label("Text", game.TutorialObj, "Question the traveller, read the documents, then allow or reject. Tap to start.");

        game.Male_Sprites = Arts("Man 1", "Man 2", "Man 3");
        game.Female_Sprites = Arts("Woman 1", "Woman 2", "Woman 3");
        // Faces line up with Male_Sprites and then Female_Sprites: index 0 is "Man 1 face" and
        // index 3 is "Woman 1 face".
        game.Faces_Sprites = game.Male_Sprites.Concat(game.Female_Sprites).Select(sprite => Art(sprite.name + " face")).ToArray();
        game.Targets = new[] { "Work", "Study", "Tourism" };
        game.Male_Surname = new[] { "Ivanov", "Petrov" };
        game.Male_Name = new[] { "Ivan", "Pyotr" };
        game.Male_Middle_name = new[] { "Ivanovich", "Petrovich" };
        game.Female_Surname = new[] { "Ivanova", "Petrova" };
        game.Female_Name = new[] { "Anna", "Maria" };
        game.Female_Middle_name = new[] { "Ivanovna", "Petrovna" };
        Covers = new[] { game.TutorialObj, game.DeadPanel };
    }

    /// <summary>
    /// Each call makes a new Sprite, so two calls with the same name give different objects.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };
    static Sprite[] Arts(params string[] names) => names.Select(Art).ToArray();

    /// <summary>
    /// The GameObject constructor adds the object to Engine.Roots. Setting parent then takes it out
    /// again and files it under the parent, or back in the roots when parent is null.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, bool shown = true)
    {
        var obj = new GameObject(name);
        obj.transform.parent = parent?.transform;
        obj.SetActive(shown);
        return obj;
    }

    static Text Label(string name, GameObject parent, string text = "", bool shown = true)
    {
        var label = Obj(name, parent, shown).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// A null sprite name leaves the image without a sprite, and Print then adds no bracketed name.
    /// </summary>
    static Image Picture(string name, GameObject parent, string sprite)
    {
        var picture = Obj(name, parent).AddComponent<Image>();
        picture.sprite = sprite == null ? null : Art(sprite);
        return picture;
    }

    /// <summary>
    /// The object name is the method and argument run together: "Talk" with 1 gives Talk1, and with
    /// no argument it is just the method name, such as Say.
    /// </summary>
    static void Button(GameObject parent, Component target, string method, int? arg = null) =>
        Clickable(Obj(method + arg, parent), target, method, arg);

    static void Clickable(GameObject obj, Component target, string method, int? arg = null)
    {
        var button = obj.AddComponent<Button>();
        button.Target = target;
        button.Method = method;
        button.Arg = arg;
    }
}

// A button: its click calls a method by name, with its argument, on a component, as Unity's Button calls its listener.
public class Button : Component
{
    /// <summary>
    /// Engine.Send finds the method by reflection, public or not. If Target has no such method, the
    /// click does nothing.
    /// </summary>
    public Component Target;
    public string Method;
    public int? Arg;

    /// <summary>
    /// Program matches typed commands against this label; for example, Talk with Arg 2 gives "Talk
    /// 2".
    /// </summary>
    public string Label => Arg == null ? Method : Method + " " + Arg;

    /// <summary>
    /// Arg is passed as one boxed int, so the target method must take exactly one int when Arg is
    /// set and no arguments otherwise.
    /// </summary>
    public void Click() => Engine.Send(Target, Method, Arg == null ? new object[0] : new object[] { Arg.Value });
}
