// The scenes, built in code from the scripts' own classes and wired as the Unity scenes would be. The art is
// blank: each sprite is a named placeholder, one object per name, shared by all scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public partial class Host {
    /// <summary>
    /// Shared by every scene and kept across loads, so one name always gives the same Sprite
    /// object, and Show prints that name.
    /// </summary>
    static Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
    /// <summary>
    /// Read once, when Host is first used, from levels.txt beside the program; blank lines and
    /// lines starting with # are skipped, each other line is split on single spaces and keyed by
    /// its first word, and a repeated first word makes ToDictionary throw.
    /// </summary>
    static Dictionary<string, string[]> Levels = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "levels.txt"))
        .Where(line => line.Length > 0 && !line.StartsWith("#")).Select(line => line.Split(' ')).ToDictionary(level => level[0]);

    static Sprite S(string name) {
        Sprite sprite;
        if (!sprites.TryGetValue(name, out sprite)) sprites[name] = sprite = new Sprite { name = name };
        return sprite;
    }

    static GameObject Node(GameObject parent, string name) {
        GameObject gameObject = new GameObject(name);
        // A null parent makes the object a scene root; otherwise it becomes a child, keeping its
        // local position.
        if (parent == null) Player.roots.Add(gameObject);
        else gameObject.transform.SetParent(parent.transform, false);
        return gameObject;
    }

    static GameObject Animated(GameObject parent, string name) {
        GameObject gameObject = Node(parent, name);
        gameObject.AddComponent<Animation>();
        return gameObject;
    }

    static Image Picture(GameObject parent, string name, string sprite) {
        Image image = Node(parent, name).AddComponent<Image>();
        image.sprite = S(sprite);
        return image;
    }

    static Text Label(GameObject parent, string name) { return Node(parent, name).AddComponent<Text>(); }

    /// <summary>
    /// Appends rather than replaces, so registering a name twice makes press run both handlers, in
    /// order.
    /// </summary>
    void Button(string name, Action handler) {
        if (!Buttons.ContainsKey(name)) Buttons[name] = new List<Action>();
        Buttons[name].Add(handler);
    }

    void Build(string scene) {
        // Press, drag and scroll work through these fields, so they are reset before the new
        // scene's objects exist; Player.Load has already emptied the roots.
        Buttons.Clear();
        Game = null;
        ScrollPanel = null;
        GameObject canvas = Node(null, "Canvas");
        canvas.AddComponent<Canvas>();
        GameObject fader = Animated(canvas, "Fader");
        // Menu must be tested before the EndsWith check, or it would become a level menu; only
        // LevelRealisticMenu gives a realistic one, and any other name must be a key of Levels, or
        // the lookup throws.
        if (scene == "Menu") BuildMenu(canvas, fader);
        else if (scene == "Shop") BuildShop(canvas, fader);
        else if (scene.EndsWith("Menu")) BuildLevelMenu(canvas, fader, scene == "LevelRealisticMenu");
        else BuildLevel(canvas, fader, Levels[scene]);
    }

    void BuildMenu(GameObject canvas, GameObject fader) {
        GameObject gameplay = Animated(canvas, "Gameplay");
        MenuClickListeners menu = Animated(gameplay, "Play").AddComponent<MenuClickListeners>();
        menu.MenuPanel = (RectTransform)Animated(canvas, "MenuPanel").transform;
        menu.Fader = fader;
        // Play runs Animate and then OnPlayButtonClicked, in the order they are registered here.
        Button("Play", menu.Animate);
        Button("Play", menu.OnPlayButtonClicked);
        Button("Menu", () => menu.OnMenuStrated(gameplay));
        Button("MenuClose", () => menu.OnMenuClosed(gameplay));
        GameObject music = Node(canvas, "Music");
        // The Music script and the AudioSource it is given sit on the same object, so Show reports
        // that source's state on Music.
        music.AddComponent<Music>().music = music.AddComponent<AudioSource>();
        GameObject musicButton = Animated(gameplay, "MusicButton");
        musicButton.AddComponent<Image>();
        // The muter sits on an object that has an Image, and it is handed the MusicOn and MusicOff
        // sprites.
        MusicMuter muter = musicButton.AddComponent<MusicMuter>();
        muter.TurnedOn = S("MusicOn");
        muter.TurnedOff = S("MusicOff");
        Button("Music", muter.TurnOnOffMusic);
        ShopLauncher shop = Node(gameplay, "Shop").AddComponent<ShopLauncher>();
        Button("Shop", () => shop.StartShop(fader));
        StarController spinner = Node(canvas, "Spinner").AddComponent<StarController>();
        spinner.sprite = Picture(spinner.gameObject, "Star", "Star").gameObject;
        spinner.speed = 30;
    }

    /// <summary>
    /// Attaches listeners with the shared fader and the three level star sprites; used both for a
    /// scene-wide Listeners object and for each level button.
    /// </summary>
    LevelMenuClickListeners Listeners(GameObject gameObject, GameObject fader) {
        LevelMenuClickListeners listeners = gameObject.AddComponent<LevelMenuClickListeners>();
        listeners.Fader = fader;
        listeners.spinStarEmpty = S("StarEmpty");
        listeners.spinStarFilled = S("StarFilled");
        listeners.spinStarLocked = S("StarLocked");
        return listeners;
    }

    void BuildLevelMenu(GameObject canvas, GameObject fader, bool realistic) {
        LevelMenuClickListeners listeners = Listeners(Node(canvas, "Listeners"), fader);
        Button("Back", listeners.OnBackClicked);
        // The Realistic button exists only on the plain level menu.
        if (!realistic) Button("Realistic", () => listeners.StartLevel("LevelRealisticMenu"));
        ShopLauncher shop = Node(canvas, "Shop").AddComponent<ShopLauncher>();
        Button("Shop", () => shop.StartShop(fader));
        GameObject panel = Node(canvas, "Panel");
        panel.AddComponent<ScrollPanelCoordinates>();
        // This panel is what the scroll command moves.
        ScrollPanel = (RectTransform)panel.transform;
        GameObject set1 = Node(panel, "Set1"), set2 = Node(panel, "Set2");
        GameObject lockObject = Node(set2, "Lock");
        LockedLevelController locked = lockObject.AddComponent<LockedLevelController>();
        locked.Parent = lockObject;
        locked.Needed = 2;
        // The lock in Set2 needs 2, with type 2 in the realistic menu and type 1 in the plain one;
        // its count label is a child of the lock.
        locked.Type = realistic ? 2 : 1;
        locked.count = Label(lockObject, "Count");
        string[] names = { "1-1", "1-2", "2-1" };
        for (int i = 0; i < names.Length; i++) {
            // number is copied inside the loop because all passes share i; a handler using i + 1
            // directly would read 3 + 1 = 4 for every button instead of 1, 2 and 3.
            int number = i + 1;
            // Names starting with 1 go to Set1, so 1-1 and 1-2 are there, and 2-1 joins the Lock
            // in Set2.
            GameObject button = Node(names[i].StartsWith("1") ? set1 : set2, names[i]);
            Picture(button, "Image", "StarLocked").gameObject.AddComponent<Animation>();
            LevelMenuClickListeners level = Listeners(button, fader);
            Button(names[i], () => { if (realistic) level.OnRealisticStart(number); else level.OnLevelStart(number); });
        }
        LevelController levels = Node(canvas, "Levels").AddComponent<LevelController>();
        levels.LevelSets = new[] { set1, set2 };
        levels.Avaliable = S("StarEmpty");
        levels.Completed = S("StarFilled");
        levels.Locked = S("StarLocked");
        levels.SimpleCount = Label(canvas, "SimpleCount");
        levels.RealCount = Label(canvas, "RealCount");
    }

    // level: scene, NextLevelName, Pairs, then each star as name,x,y,slots (see levels.txt).
    void BuildLevel(GameObject canvas, GameObject fader, string[] level) {
        GameObject gameplay = Animated(canvas, "Gameplay");
        // Game is kept for drag, which looks stars up by name among its starsFrames.
        StarsGameController game = Game = gameplay.AddComponent<StarsGameController>();
        game.canvas = canvas.GetComponent<Canvas>();
        game.Parent = gameplay;
        game.Fader = fader;
        game.NextLevelName = level[1];
        game.Pairs = level[2].Split(',').ToList();
        game.LineHeight = 10;
        game.lineDestroySpeed = 20;
        game.Filled = S("Filled");
        game.Empty = S("Empty");
        game.Avaliable = S("Avaliable");
        game.Unavaliable = S("Unavaliable");
        game.UnDraggable = S("UnDraggable");
        game.LevelStarEmpty = S("StarEmpty");
        game.LevelStarFilled = S("StarFilled");
        // The line template is made with new GameObject rather than Node, so it is not a scene
        // root and Show skips it; Instantiate makes each copy a root.
        game.Prefab = new GameObject("Line");
        game.Prefab.AddComponent<Image>();
        game.Prefab.AddComponent<BoxCollider2D>();
        List<Image> frames = new List<Image>(), images = new List<Image>();
        // A star given as A,0,200,FEU becomes frame A at (0,200), 100 wide with a circle of radius
        // 50 and a Star child, plus Slot1 Filled with Dot1 Avaliable, Slot2 Empty with Dot2
        // Unavaliable, and an UnDraggable picture in place of slot 3.
        foreach (string[] star in level.Skip(3).Select(star => star.Split(','))) {
            Image frame = Picture(gameplay, star[0], "Frame");
            RectTransform rect = (RectTransform)frame.transform;
            rect.localPosition = new Vector3(float.Parse(star[1]), float.Parse(star[2]), 0);
            rect.sizeDelta = new Vector2(100, 100);
            frame.gameObject.AddComponent<CircleCollider2D>().radius = 50;
            Image image = Picture(frame.gameObject, "Star", "Star");
            image.gameObject.AddComponent<Animation>();
            // Slot numbers follow the character's position, so a U uses up its number; any
            // character other than U or F counts as empty.
            for (int i = 0; i < star[3].Length; i++) {
                if (star[3][i] == 'U') {
                    Picture(frame.gameObject, "UnDraggable", "UnDraggable");
                } else {
                    Picture(frame.gameObject, "Slot" + (i + 1), star[3][i] == 'F' ? "Filled" : "Empty");
                    Picture(frame.gameObject, "Dot" + (i + 1), star[3][i] == 'F' ? "Avaliable" : "Unavaliable");
                }
            }
            frames.Add(frame);
            images.Add(image);
        }
        // Both arrays keep the order of levels.txt, so index k in each belongs to the same star.
        game.starsFrames = frames.ToArray();
        game.starsImages = images.ToArray();
        GameObject complete = Animated(canvas, "LevelComplete");
        GameObject connectall = Node(Node(complete, "Stars"), "Connectall");
        for (int i = 1; i <= 3; i++) Picture(connectall, "Star" + i, "StarEmpty");
        game.levelCompletePanel = complete;
        Label(canvas, "LevelText").gameObject.AddComponent<LevelTextShow>();
        LevelMenuClickListeners listeners = Listeners(Node(canvas, "Listeners"), fader);
        listeners.MenuPanel = (RectTransform)Animated(canvas, "MenuPanel").transform;
        Button("Reload", listeners.OnReloadLevel);
        Button("Next", listeners.OnNextLevel);
        // Scenes whose name starts with Levelr get the realistic back handler; the cast gives the
        // conditional a type, which two method groups alone lack.
        Button("Back", level[0].StartsWith("Levelr") ? listeners.OnRealisticBackPressed : (Action)listeners.OnLevelBackPressed);
        Button("Menu", () => listeners.OnMenuStarted(gameplay));
        Button("MenuClose", () => listeners.OnMenuClose(gameplay));
        // The same hint object goes to both ShowHint and HideHint.
        GameObject hint = Animated(canvas, "Hint");
        Button("Hint", () => game.ShowHint(hint));
        Button("HintOff", () => game.HideHint(hint));
    }

    void BuildShop(GameObject canvas, GameObject fader) {
        ShopControllers shop = Node(canvas, "Shop").AddComponent<ShopControllers>();
        shop.SimpleText = Label(canvas, "SimpleText");
        shop.RealText = Label(canvas, "RealText");
        // Each product ID is also its button's name, and each foreach pass captures its own id, so
        // pressing an ID buys that product.
        foreach (string id in new[] { ShopControllers.kProductID5SimpleStars, ShopControllers.kProductID10SimpleStars,
            ShopControllers.kProductID20SimpleStars, ShopControllers.kProductID40SimpleStars, ShopControllers.kProductID5RealStars,
            ShopControllers.kProductID10RealStars, ShopControllers.kProductID15RealStars, ShopControllers.kProductID20RealStars })
            Button(id, () => shop.BuyConsumable(id));
        Button("noads", shop.BuyNonConsumable);
        Button("Restore", shop.RestorePurchases);
        Button("Home", () => shop.Home(fader));
    }
}
