// The host's part, which Unity plays in the real game: it builds the two scenes from the game's
// scripts and sets their fields as the scene files would, connects four gamepads, runs the frames
// and reads typed gamepad input from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Experimental.Input;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static void Main()
    {
        Start();
        Console.WriteLine(Screen());
        for (string line; (line = Console.ReadLine()) != null;) Command(line);
    }

    /// <summary>
    /// Connects four pads and loads the scene, as the game starts.
    /// </summary>
    public static void Start(int scene = 0)
    {
        Time.timeScale = 1;
        Gamepad.all.Clear();
        for (int i = 0; i < 4; i++) Gamepad.all.Add(new Gamepad());
        SceneManager.Register(0, Tutorial);
        SceneManager.Register(1, Ship);
        SceneManager.LoadScene(scene);
        PlayerLoop.Frame();
    }

    /// <summary>
    /// "P BUTTON", "P stick X Y" or "wait SECONDS", with P from 1 to 4.
    /// </summary>
    public static void Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int player = 0;
        bool isPlayer = words.Length > 1 && int.TryParse(words[0], out player) && player >= 1 && player <= 4;
        if (isPlayer && words.Length == 2 && Gamepad.all[player - 1][words[1]] != null)
            Press(player, words[1]);
        else if (isPlayer && words.Length == 4 && words[1] == "stick" && Number(words[2], out var x) && Number(words[3], out var y))
            Stick(player, x, y);
        else if (words.Length == 2 && words[0] == "wait" && Number(words[1], out var seconds))
        {
            Wait(seconds);
            Console.WriteLine(Screen());
        }
        else Console.WriteLine($"not understood: {line}");
    }

    static bool Number(string word, out float value) => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    /// <summary>
    /// The player's button goes down for one frame.
    /// </summary>
    public static void Press(int player, string button)
    {
        var control = Gamepad.all[player - 1][button];
        control.Press();
        PlayerLoop.Frame();
        control.Release();
    }

    public static void Stick(int player, float x, float y) => Gamepad.all[player - 1].leftStick.value = new Vector2(x, y);

    /// <summary>
    /// Runs frames for that much unscaled time.
    /// </summary>
    public static void Wait(float seconds)
    {
        for (var frames = (int)Math.Round(seconds / PlayerLoop.step); frames > 0; frames--) PlayerLoop.Frame();
    }

    static object Get(object script, string field) => script.GetType().GetField(field, Fields).GetValue(script);

    /// <summary>
    /// The keys that the player's QteUI shows, by their sprites.
    /// </summary>
    public static string[] ShownKeys(PlayerActor player) =>
        ((List<SpriteRenderer>)Get(player.GetComponent<QteUI>(), "buttons")).Select(b => b.sprite.name).Where(n => n != "empty").ToArray();

    public static float BarFill(PlayerActor player) => ((SpriteRenderer)Get(player.GetComponent<QteUI>(), "bar")).transform.localScale.x;

    public static string Screen()
    {
        var lines = new List<string> { $"scene {SceneManager.GetActiveScene().buildIndex}" };
        foreach (var tutorial in Object.FindObjectsOfType<TutorialEnd>())
            lines.Add($"tutorial, brightness {((Image)Get(tutorial, "image")).color.r:0.00}: any button starts the flight");
        foreach (var engine in Object.FindObjectsOfType<Engine>())
        {
            var radiation = Object.FindObjectsOfType<Radiation>()[0];
            lines.Add($"progress bar {Object.FindObjectsOfType<Slider>()[0].value:0.000}, morale {Object.FindObjectsOfType<Morale>()[0].Value:0.000}, fuel {engine.FuelValue:0.0} of {engine.MaxFuel:0}");
            lines.Add($"pilot chair: {Object.FindObjectsOfType<TextMeshPro>()[0].text}");
            lines.Add($"breakdowns: {string.Join(", ", EventInteraction.Instances.Where(e => e.IsActive).Select(e => e.gameObject.name))}; " +
                $"O2 leak {(Object.FindObjectsOfType<O2>().Any() ? "on" : "off")}; radiation {((bool)Get(radiation, "isActive") ? "on" : "off")}");
            foreach (var player in Object.FindObjectsOfType<PlayerActor>())
                lines.Add($"{player.gameObject.name} at {player.transform.position} carries [{string.Join(", ", ((List<Item>)Get(player, "inventory")).Select(i => i.gameObject.name))}]" +
                    $" keys [{string.Join(" ", ShownKeys(player))}] bar {BarFill(player):0.00}");
            lines.Add($"loose: {string.Join(", ", Item.Instances.Where(i => !i.IsPickedUp).Select(i => $"{i.gameObject.name} {i.transform.position}"))}");
            lines.Add($"icons: {string.Join(", ", Object.FindObjectsOfType<PlusLogic>().Select(i => $"{i.gameObject.name} {i.transform.position}"))}");
        }
        foreach (var end in Object.FindObjectsOfType<TextMeshProUGUI>().Where(t => t.text != ""))
            lines.Add($"end: {end.text}");
        return string.Join("\n", lines);
    }

    static GameObject Make(string name, float x, float y, bool prefab = false)
    {
        var g = new GameObject(name, prefab);
        g.transform.position = new Vector3(x, y, 0);
        return g;
    }

    /// <summary>
    /// Adds a component and sets its serialized fields, as the scene file would.
    /// </summary>
    static T Add<T>(GameObject g, params (string field, object value)[] fields) where T : Component, new()
    {
        var component = g.AddComponent<T>();
        foreach (var (field, value) in fields) typeof(T).GetField(field, Fields).SetValue(component, value);
        return component;
    }

    static BoxCollider2D Box(GameObject g, float width, float height, bool trigger = false)
    {
        var box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// A blank placeholder sprite, named after what it shows.
    /// </summary>
    static SpriteRenderer Sprite(GameObject g, string shows)
    {
        var renderer = g.AddComponent<SpriteRenderer>();
        renderer.sprite = new Sprite { name = shows };
        return renderer;
    }

    static UnityEvent On(params UnityAction[] calls)
    {
        var e = new UnityEvent();
        foreach (var call in calls) e.AddListener(call);
        return e;
    }

    static GameObject ItemObject<T>(string name, float x, float y, bool prefab, params (string, object)[] fields) where T : Item, new()
    {
        var g = Make(name, x, y, prefab);
        g.AddComponent<Rigidbody2D>();
        Box(g, 0.5f, 0.5f);
        Sprite(g, name);
        Add<T>(g, fields);
        return g;
    }

    static GameObject Icon(string shows)
    {
        var icon = Make(shows, 0, 0, true);
        Sprite(icon, shows);
        Add<PlusLogic>(icon, ("lifetime", 1.5f), ("speed", 1f));
        return icon;
    }

    static void Tutorial()
    {
        var screen = Make("Tutorial", 0, 0);
        var image = screen.AddComponent<Image>();
        image.color = new Color(1, 1, 1, 1);
        Add<TutorialEnd>(screen, ("image", image));
    }

    /// <summary>
    /// The ship from the side: a lower deck, an upper deck that ends at the ladder's shaft, and at
    /// the stern a shelter that spans both decks.
    /// </summary>
    static void Ship()
    {
        Box(Make("Lower deck", 0, -0.25f), 28, 0.5f);
        Box(Make("Upper deck", -2.25f, 3.75f), 23.5f, 0.5f);
        var ladder = Make("Ladder", 11, 2.15f);
        ladder.tag = "Ladder";
        Box(ladder, 2, 4.3f, true);

        var bridge = Make("Progress", 0, 9);
        var progress = Add<Progress>(bridge, ("timeNeeded", 180f), ("progressBar", bridge.AddComponent<Slider>()),
            ("stars", Make("Stars", 0, 0).AddComponent<ParticleSystem>()), ("exhaust", Make("Exhaust", 14, 2).AddComponent<ParticleSystem>()),
            ("startSound", bridge.AddComponent<AudioSource>()), ("endSound", bridge.AddComponent<AudioSource>()));
        var morale = Add<Morale>(Make("Morale", 0, 9), ("decay", 1 / 240f));
        var text = Make("End text", 0, 0);
        text.AddComponent<RectTransform>().localScale = new Vector3(1, 0, 1);
        var endScreen = Make("End screen", 0, 0);
        Add<WinCondition>(endScreen, ("progress", progress), ("morale", morale), ("endScreen", endScreen.AddComponent<Image>()),
            ("text", text.AddComponent<TextMeshProUGUI>()));

        var engine = Add<Engine>(Make("Engine", -7, 0.8f), ("maxFuel", 60f), ("fuelDecay", 1f), ("fuelRefillValue", 30f), ("progress", progress));
        Add<ReactorFuelIndicator>(Make("Fuel indicator", -7, 2.5f), ("engine", engine));

        var rawFood = ItemObject<Food>("Raw food", 0, 0, true);
        var meal = ItemObject<Food>("Meal", 0, 0, true, ("isProcessed", true));
        var fuel = ItemObject<Fuel>("Fuel", 0, 0, true);
        foreach (var x in new[] { -8.5f, -9, -9.5f }) ItemObject<Fuel>("Fuel", x, 0.25f, false);
        ItemObject<Food>("Raw food", -5.5f, 0.25f, false);
        var plus = Icon("Plus");
        var minus = Icon("Minus");
        Add<Stove>(Make("Stove", -4, 0.8f), ("processedFoodPrefab", meal));
        Add<Table>(Make("Table", -1, 0.8f), ("plus", plus), ("offsetPlus", new Vector3(0, 1.5f, 0)), ("morale", morale));

        var area = Make("Item spawner", -1, 2);
        var spawner = Add<ItemSpawner>(area, ("spawnArea", Box(area, 4, 1, true)), ("items", new List<GameObject> { rawFood, fuel }),
            ("rawFood", rawFood), ("processedFood", meal), ("fuel", fuel), ("minTime", 10f), ("maxTime", 20f));

        var shelter = Make("Shelter", -12, 4);
        Box(shelter, 4, 8, true);
        var glow = Make("Radiation glow", -2, 4);
        var radiation = Add<Radiation>(shelter, ("duration", 15f), ("modifier", 4f), ("morale", morale),
            ("particles", new List<ParticleSystem> { glow.AddComponent<ParticleSystem>() }));
        glow.SetActive(false);
        var leak = Make("O2 leak", 0, 4.8f);
        Add<O2>(leak, ("duration", 8f), ("keyCount", 10), ("moraleMultiplier", 3f), ("morale", morale));
        leak.SetActive(false);

        void Breakdown(string name, float x, QuickTimeMode mode, float duration, int keyCount, params ItemCategory[] items) =>
            Add<EventInteraction>(Make(name, x, 0.8f), ("mode", mode), ("duration", duration), ("keyCount", keyCount), ("requiredItems", items),
                ("interactionCategory", InteractionCategory.Repairing), ("onActivate", On(() => morale.Multi(1.5f))), ("onDeactivate", On(() => morale.Multi(1 / 1.5f))));
        Breakdown("Cooling", 5, QuickTimeMode.Keys, 6, 6);
        Breakdown("Power cut", 8, QuickTimeMode.Single, 4, 8, ItemCategory.Fuel, ItemCategory.Fuel);
        Add<EventSpawner>(Make("Event spawner", 0, 9), ("minSpawnTime", 20f), ("maxSpawnTime", 40f));

        PilotChair chair = null;
        PilotChair.Event Call(string title, params UnityAction[] calls) => new PilotChair.Event { title = title, onAccepted = On(calls) };
        chair = Add<PilotChair>(Make("Pilot chair", -4, 4.8f), ("label", Make("Radio label", -4, 6.5f).AddComponent<TextMeshPro>()),
            ("plus", plus), ("minus", minus), ("offsetPlus", new Vector3(0, 1.5f, 0)), ("eventDuration", 15f), ("events", new List<PilotChair.Event>
            {
                Call("Hyperraumsprung freigegeben", progress.Hyperspace, () => chair.SpawnPlus()),
                Call("Tankstelle in Reichweite", () => spawner.SpawnFuel(2), () => chair.SpawnPlus()),
                Call("Vorräte an Bord", () => spawner.SpawnRawFood(2), () => chair.SpawnPlus()),
                Call("Essen von der Station", () => spawner.SpawnProcessedFood(1), () => chair.SpawnPlus()),
                Call("Rückenwind", () => progress.Add(10), () => engine.AddFuel(20), () => chair.SpawnPlus()),
                Call("Sonnensturm! Alle in den Schutzraum", radiation.Trigger, () => chair.SpawnMinus()),
                Call("Meteoritenschauer", () => leak.SetActive(true), () => chair.SpawnMinus()),
            }));
        Add<Reciever>(Make("Radio", 2, 0.8f), ("duration", 6f), ("keyCount", 4), ("pilot", chair));

        var keySprites = new[] { "empty", "A", "B", "X", "Y" }.Select(shows => new Sprite { name = shows }).ToList();
        float[] startX = { 0, 3, -2, 2 };
        for (int i = 0; i < 4; i++)
        {
            var player = Make("P" + (i + 1), startX[i], i < 2 ? 0.8f : 4.8f);
            player.AddComponent<Rigidbody2D>();
            Add<PlayerInputProvider>(player, ("gamepadIndex", i));
            Box(player, 0.8f, 1.6f);
            Sprite(player, "crew member");
            player.AddComponent<Animator>();
            var ui = Add<QteUI>(player, ("buttons", Enumerable.Range(0, 4).Select(k => Sprite(Make("Key slot", 0, 0), "empty")).ToList()),
                ("bar", Sprite(Make("Timer bar", 0, 0), "timer bar")), ("sprites", keySprites));
            Add<QTE>(player, ("ui", ui));
            Add<PlayerActor>(player, ("inventory", new List<Item>()), ("carryingCapacity", 2), ("speed", 4f), ("interactRange", 2f),
                ("specialization", i == 0 ? InteractionCategory.Cooking : i == 2 ? InteractionCategory.Repairing : InteractionCategory.Undefined),
                ("interactionHelper", Sprite(Make("Interaction helper", 0, 0), "arrow")));
        }
    }
}
