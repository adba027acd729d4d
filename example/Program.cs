// The host's part, as Unity plays it on the phone: builds the scene the game's scripts expect, runs the
// frames at 1/60 s of game time and turns lines of standard input into a player's input.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Scene
{
    /// <summary>
    /// Name to object for each object Build makes, the table Do searches by a command's second
    /// word; hidden objects are in it too, and a repeated name keeps only the last object.
    /// </summary>
    public static readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

    static GameObject Make(string name, GameObject parent, bool active = true)
    {
        // SetParent comes before SetActive, so the activation is judged under the parent: under
        // the still inactive root, no show or hide line is printed and no script wakes.
        var go = objects[name] = new GameObject(name);
        go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, GameObject parent) where T : Component, new() => Make(name, parent).AddComponent<T>();

    /// <summary>The scene, built inactive with its fields set, then woken: the SDK objects first.</summary>
    public static void Build()
    {
        objects.Clear();
        var settings = Resources.Load<ConsoleBuildSetting>("AndroidBuildSetting");
        Android.Java.Classes[settings.mainActivityClassName] = typeof(Android.UnityActivity);
        var root = objects["Scene"] = new GameObject("Scene");
        // The root stays inactive while fields are wired, so no script's Awake or OnEnable can see
        // an unset field.
        root.SetActive(false);
        Add<MELNETO>("MELNETO", root);
        Add<ZYAdAggregate>("ZYAdAggregate", root);
        Add<InAppPurchase>("InAppPurchase", root);
        Add<TestZyAds>("TestZyAds", root);
        Add<start>("start", root);
        var lvFSM = Add<PlayMakerFSM>("Stage", root);
        // The stage starts at 1; HelpPlane copies this value each time it is enabled.
        lvFSM.FsmVariables.GetFsmInt("Stage Array Local").Value = 1;

        var subscriptions = Add<Subscriptions>("Subscriptions", root);
        subscriptions.lvFSM = lvFSM;
        subscriptions.VIPbtn = Make("VIPbtn", root);
        // Each name must match a public field of Subscriptions, which reflection sets to a new
        // stage FSM of that name.
        foreach (var planet in new[] { "Venus", "Earth", "Mars", "Jupiter", "Saturn", "Uranus", "Neptune", "Moon", "Pluto" })
            typeof(Subscriptions).GetField(planet).SetValue(subscriptions, Add<PlayMakerFSM>(planet, root));

        var screen = Make("subscription_Image", root, false);
        var image = screen.AddComponent<subscription_Image>();
        image.BuyBtn = Make("BuyBtn", screen);
        image.BuyBtn.AddComponent<BoxCollider>();
        image.BuyBtn.AddComponent<SpriteRenderer>();
        image.BuyHint = Make("BuyHint", screen);
        image.subscriptionOK = Make("subscriptionOK", screen, false);
        foreach (var text in new[] { "BuysubscriptionText", "BuysubscriptionText1", "BuysubscriptionText2" })
            typeof(subscription_Image).GetField(text).SetValue(image, Add<TextMeshPro>(text, screen).gameObject);
        Add<recoverBuyBtn>("recoverBuyBtn", screen);
        var subscription = Add<Subscription>("Subscription", root);
        subscription.buttonBG = Make("SubscriptionBG", subscription.gameObject, false);
        subscription.Subscriptionimage = screen;
        subscription.UIcamera = Make("UICamera", root);

        // Each stage of the hint panel holds its picture, then (child 1) its hint steps.
        var help = Make("HelpPlane", root, false);
        help.AddComponent<HelpPlane>().lvFSM = lvFSM;
        var layout = Make("Layoutparent", help);
        // Stage 3, for example, makes Stage3 holding Picture3 and Steps3, with hidden children
        // Step3.1 to Step3.3.
        for (int stage = 1; stage <= 10; stage++)
        {
            var parent = Make("Stage" + stage, layout);
            Make("Picture" + stage, parent);
            var steps = Make("Steps" + stage, parent);
            for (int step = 1; step <= 3; step++) Make($"Step{stage}.{step}", steps, false);
        }
        var hint = Add<voidButton>("voidButton", help);
        hint.Layoutparent = layout;
        hint.VoidBG = Make("VoidBG", hint.gameObject, false);
        hint.maximum = Make("maximum", help);
        hint.voidUnlock = Make("voidUnlock", help, false);
        hint.NotVoid = Make("NotVoid", help, false);

        var next = Make("NextImage", root, false).AddComponent<NextImage>();
        next.lvFSM = lvFSM;
        next.EvaluatePlane = Make("EvaluatePlane", next.gameObject, false);

        var wheel = Add<Rigidbody>("Wheel", root).gameObject;
        var controller = wheel.AddComponent<ExampleWheelController>();
        controller.acceleration = 10;
        controller.motionVectorRenderer = Add<Renderer>("MotionVectors", wheel);

        var proxy = Make("RPCProxy", root);
        proxy.AddComponent<PlayMakerFSM>();
        proxy.AddComponent<PlayMakerFSM>();
        proxy.AddComponent<PlayMakerRPCProxy>().Reset();
        // Showing the root wakes its scripts in order: each object's components, then its active
        // children in the order they were parented. Objects made hidden stay asleep until shown.
        root.SetActive(true);
    }
}

public static class Program
{
    /// <summary>
    /// False while the engine launches and the scene is built; once it is set, each frame also
    /// sleeps 16 ms of real time (1000 / 60 in integers).
    /// </summary>
    static bool paced;

    static void Main()
    {
        Engine.Launch();
        // Launch sets the platform to the editor, so Android must be set after it and before
        // Build.
        Application.platform = RuntimePlatform.Android;
        Scene.Build();
        paced = true;
        var lines = new BlockingCollection<string>();
        // ReadLine blocks, so a background thread queues the lines; CompleteAdding at end of input
        // lets the loop end once the queue is empty.
        new Thread(() =>
        {
            for (string line; (line = Console.ReadLine()) != null;) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();
        // Game time advances only while no command is waiting, so queued lines run back to back
        // with no frame between them.
        while (!lines.IsCompleted)
        {
            if (lines.TryTake(out var line)) Do(line);
            else Frame();
        }
    }

    static void Frame()
    {
        Engine.Frame();
        if (paced) Thread.Sleep(1000 / 60);
    }

    static void Wait(string seconds)
    {
        // Seconds become whole frames, truncated: "1.5" gives 90 frames, while "0.01" gives 0.6
        // and so none. An unreadable number ends in "not understood".
        for (int frames = (int)(float.Parse(seconds, CultureInfo.InvariantCulture) * 60); frames > 0; frames--) Frame();
    }

    /// <summary>One line of the player's input; see the README.</summary>
    public static void Do(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        try
        {
            // The object comes from the scene's table rather than from a search of active objects,
            // so hidden objects can still be shown, set or messaged.
            var target = w.Length > 1 && Scene.objects.TryGetValue(w[1], out var o) ? o : null;
            if (target == null && w[0] != "wait" && w[0] != "key" && w[0] != "gui") throw new FormatException();
            // Only the pointer commands need the object on screen, active together with all its
            // parents.
            if ((w[0] == "click" || w[0] == "enter" || w[0] == "exit") && !target.activeInHierarchy)
            {
                Console.WriteLine(w[1] + " is not on screen");
                return;
            }
            switch (w[0])
            {
                case "wait": Wait(w[1]); break;
                case "click":
                    // Each handler gets a fresh, empty PointerEventData; an object without
                    // handlers takes the click silently.
                    foreach (var handler in target.GetComponents<IPointerClickHandler>()) handler.OnPointerClick(new PointerEventData());
                    break;
                case "enter": target.SendMessage("MouseEnter"); break;
                case "exit": target.SendMessage("MouseExit"); break;
                case "show": target.SetActive(true); break;
                case "hide": target.SetActive(false); break;
                // The words between the object and the last word name the variable, which may hold
                // spaces: "fsm Stage Stage Array Local 3" sets Stage Array Local to 3.
                case "fsm": target.GetComponent<PlayMakerFSM>().FsmVariables.GetFsmInt(string.Join(" ", w[2..^1])).Value = int.Parse(w[^1]); break;
                case "key":
                    // The key is held across the waited frames, then released; an unknown key name
                    // throws an ArgumentException, which is read as not understood.
                    var key = Enum.Parse<KeyCode>(w[1]);
                    Input.Hold(key, true);
                    Wait(w[2]);
                    Input.Hold(key, false);
                    break;
                // Everything after "gui" is passed on with its inner spaces kept: "gui  Buy now"
                // presses "Buy now".
                case "gui": GUILayout.Press(line.Trim().Substring(3).Trim()); break;
                case "send": target.SendMessage(w[2], w.Length > 3 ? w[3] : null); break;
                default: throw new FormatException();
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            Console.WriteLine("not understood: " + line);
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }
}
