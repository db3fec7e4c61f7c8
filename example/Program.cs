// The engine's part, in place of Unity's scene and player loop: builds the canvas with the four
// screens and the mascots and the World object, calls Awake and Start, then clicks the button
// named on each input line, runs one frame and prints what is in view.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Game.Enums;
using Assets.Game.World;
using Assets.Packs;
using Assets.UI;
using Assets.UI.Controls;
using Assets.UI.Enums;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Load fills Canvas and _world, and Send visits these two roots only, so a behaviour outside them
/// never gets Awake, Start or Update.
/// </summary>
public static class Program
{
    private static GameObject _world;
    /// <summary>
    /// The quitting handler sets this flag. The loop checks it before each read and again after
    /// each click, so a click that quits runs no further frame and prints nothing more.
    /// </summary>
    private static bool _quit;

    public static GameObject Canvas { get; private set; }

    public static void Main()
    {
        // This handler is hooked up before Load, so a quit raised during Awake or Start also stops
        // the loop.
        Application.quitting += () => _quit = true;
        Load();
        // Update runs once before any input, so the first description already shows one frame's
        // work on the Splash screen.
        Frame();
        Console.WriteLine(Describe());
        string line;
        // The loop ends at the end of input, when ReadLine gives null, or once quitting has been
        // raised.
        while (!_quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            // Spaces around the name are trimmed before matching. A name that is not found still
            // runs a frame and prints the state.
            if (!Click(line.Trim()))
                Console.WriteLine("No button named \"" + line.Trim() + "\" on this screen");
            if (_quit)
                break;
            Frame();
            Console.WriteLine(Describe());
        }
    }

    /// <summary>Builds the scene, then calls Awake and Start on every active behaviour.</summary>
    public static void Load()
    {
        // Canvas must exist before World gets it and before Send walks it.
        Canvas = BuildCanvas();
        _world = new GameObject("World");
        // Canvas is set before Awake, which copies it into Gui.Canvas for Cicle.StateChange.
        _world.AddComponent<World>().Canvas = Canvas;
        // Every behaviour gets Awake before any gets Start, so World.Instance and Cicle exist when
        // World.Start shows Splash. The screens are still inactive here, so their managers get
        // neither message.
        Send("Awake");
        Send("Start");
    }

    /// <summary>One frame: Update on every active, enabled behaviour.</summary>
    public static void Frame()
    {
        Send("Update");
    }

    /// <summary>Clicks the visible, interactable button of that name on the screen in view.</summary>
    public static bool Click(string name)
    {
        // Only the screen in view and its active descendants are searched. For example,
        // "BackButton" exists on Settings, Store and SelectGame, but only the one on the shown
        // screen can match. Mascots sit outside every screen, so input can never click them.
        var button = Visible(ScreenInView()).Where(o => o.name == name)
            .Select(o => o.GetComponent<Button>())
            .FirstOrDefault(b => b != null && b.enabled && b.interactable);
        if (button == null)
            return false;
        // Invoke runs whatever listeners the button has. With none, the click does nothing but
        // still counts as found.
        button.onClick.Invoke();
        return true;
    }

    /// <summary>The state, the screen in view, its buttons, visible texts and control states.</summary>
    public static string Describe()
    {
        // World.Instance is set in Awake, so Describe works only after Load.
        var cicle = World.Instance.Cicle;
        var screen = ScreenInView();
        var objects = Visible(screen).ToList();
        var buttons = objects.Where(o => o.GetComponent<Button>() != null)
            .Select(o => o.name + (o.GetComponent<Button>().interactable ? "" : " (disabled)"));
        var texts = objects.Select(o => o.GetComponent<Text>()).Where(t => t != null && t.enabled)
            .Select(t => t.name + "=\"" + t.text + "\" " + t.color);
        var controls = objects.Where(o => o.GetComponent<StatesControl>() != null)
            .Select(o => o.name + " " + (o.transform.FindChild("On").gameObject.activeSelf ? "On" : "Off"));
        return "State: " + cicle.State + "   Screen: " + screen.name + "   Game: pack " + PackManager.CurentPackId
            + ", " + cicle.Mode + ", level " + cicle.Level + "   Coins: " + GameCenterHelper.GetCoins()
            + "\n  Buttons: " + string.Join(", ", buttons)
            + "\n  Texts: " + string.Join(", ", texts)
            + (controls.Any() ? "\n  Controls: " + string.Join(", ", controls) : "");
    }

    private static GameObject ScreenInView()
    {
        // Cicle.StateChange sets the manager from the shown screen's component, so its object is
        // that screen.
        return ((Component)Gui.CurrentManager).gameObject;
    }

    /// <summary>
    /// The root is yielded even when inactive. Children follow depth-first in child order, and an
    /// inactive child hides its whole subtree. For example, the store's inactive "Sold" and its
    /// "Menu_Sold" label are skipped.
    /// </summary>
    private static IEnumerable<GameObject> Visible(GameObject root)
    {
        yield return root;
        foreach (Transform child in root.transform)
        {
            if (child.gameObject.activeSelf)
            {
                foreach (var visible in Visible(child.gameObject))
                    yield return visible;
            }
        }
    }

    private static void Send(string message)
    {
        // Canvas behaviours get each message before World does. So in Start,
        // ScreenResolutionManager runs before World shows Splash.
        foreach (var root in new[] { Canvas, _world })
        {
            // The list is taken before any call. A screen activated during this pass, such as
            // Splash by World.Start, gets no message until the next pass, so its manager never
            // gets Start.
            foreach (var behaviour in root.GetComponentsInChildren<MonoBehaviour>(false).Where(b => b.enabled))
            {
                var method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method != null)
                    method.Invoke(behaviour, null);
            }
        }
    }

    private static GameObject BuildCanvas()
    {
        var canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<ScreenResolutionManager>();

        // Screen names match GameState names so that StateChange can find them with FindChild.
        // AddScreen builds them inactive.
        var splash = AddScreen<SplashManager>(canvas, "Splash", "SettingsButton", "RealmsButton", "PlayButton",
            "LevelsButton", "KittensButton", "RateUsButton", "MoreButton", "StarsRaitingButton", "CoinsRatingButton", "PowerButton");
        AddLabel(AddButton(splash, "GiftsButton"), "Count");
        AddLabel(AddButton(splash, "StoreButton"), "Menu_Store");

        var settings = AddScreen<SettingsManager>(canvas, "Settings", "ColorBlindButton", "SoundButton", "MusicButton",
            "LangButton", "CloudButton", "StarsRaitingButton", "CoinsRatingButton", "LeadersButton");
        AddLabel(settings, "Menu_Settings");
        foreach (var name in new[] { "ColorBlindImage", "SoundStateImage", "MusicStateImage" })
        {
            var image = AddChild(settings, name);
            image.AddComponent<StatesControl>();
            AddChild(image, "On");
            AddChild(image, "Off");
        }
        AddLabel(AddButton(settings, "BackButton"), "Menu_Back");

        var store = AddScreen<StoreManager>(canvas, "Store");
        AddLabel(AddChild(store, "ConnButton"), "Text");
        // There is one button per PurchaseType. For example, mbbuy1500 becomes "Buy1500Button"
        // with the Amount text "1500", and mbdisableads becomes "DisableAdsButton".
        foreach (PurchaseType type in Enum.GetValues(typeof(PurchaseType)))
        {
            var coins = type.ToString().Replace("mbbuy", "");
            var button = AddButton(store, type == PurchaseType.mbdisableads ? "DisableAdsButton" : "Buy" + coins + "Button");
            button.AddComponent<SellButton>().Type = type;
            if (type == PurchaseType.mbdisableads)
            {
                AddLabel(button, "Menu_DisableAds");
            }
            else
            {
                AddLabel(button, "Menu_Coins");
                AddLabel(button, "Amount").text = coins;
            }
            // "Sold" starts inactive, so it stays out of view until it is set active.
            AddLabel(AddChild(button, "Sold", false), "Menu_Sold");
        }
        AddLabel(AddButton(store, "BackButton"), "Menu_Back");

        var packs = AddScreen<ModSelectManager>(canvas, "SelectGame");
        AddLabel(packs, "Menu_Realms");
        // Pack ids 0 to 3 match the four entries of UnityUiHelper.PackColors.
        for (int packId = 0; packId < 4; packId++)
            AddLabel(AddButton(packs, "Realm_" + packId), "Count");
        AddLabel(AddButton(packs, "BackButton"), "Menu_Back");

        var mascots = AddChild(canvas, "Mascots");
        // This builds 4 packs × 3 mascots = 12 inactive buttons named like "2_mb3". mb0 is
        // skipped.
        for (int packId = 0; packId < 4; packId++)
        {
            foreach (MascotType mascot in Enum.GetValues(typeof(MascotType)))
            {
                if (mascot != MascotType.mb0)
                    AddButton(mascots, packId + "_" + mascot).SetActive(false);
            }
        }
        return canvas;
    }

    /// <summary>
    /// The new() constraint is needed because AddComponent requires it.
    /// </summary>
    private static GameObject AddScreen<T>(GameObject canvas, string name, params string[] buttons) where T : MonoBehaviour, new()
    {
        var screen = AddChild(canvas, name, false);
        screen.AddComponent<T>();
        foreach (var button in buttons)
            AddButton(screen, button);
        return screen;
    }

    private static GameObject AddChild(GameObject parent, string name, bool active = true)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.SetActive(active);
        return child;
    }

    private static GameObject AddButton(GameObject parent, string name)
    {
        var button = AddChild(parent, name);
        button.AddComponent<Button>();
        return button;
    }

    private static Text AddLabel(GameObject parent, string name)
    {
        return AddChild(parent, name).AddComponent<Text>();
    }
}
