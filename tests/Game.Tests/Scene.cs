using System;
using System.IO;
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Shared by the tests: each test starts the engine stand-in afresh, with its own save folder and the game's
/// singletons new, and makes the objects that a scene would hold.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(saveDir);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saveDir);
        PlayerLoop.Reset();
        SteamAPI.Shutdown();
        Physics2D.ResetIgnores();
        UnityEngine.Random.InitState(7);
        Singleton<UserData>._instence.Clear();
        Singleton<GameInfo>._instence.Clear();
        Singleton<LanguageManager>._instence.Clear();
        Singleton<DataManager>._instence.Clear();
        Singleton<UnitManager>._instence.Clear();
        Singleton<AchieveMentManager>._instence.Clear();
        Singleton<BossManager>._instence.Clear();
        Singleton<SteamData>._instence.Clear();
        Singleton<EventManager>._instence.Clear();
        Singleton<NewPlayerData>._instence.Clear();
    }

    public void Dispose()
    {
        PlayerLoop.Reset();
        Directory.Delete(saveDir, true);
    }

    /// <summary>Boots as the game starts: the boot scene's objects, then frames until "Main" is loaded.</summary>
    protected static void Boot()
    {
        PlayerLoop.Load(BootScene.Build);
        PlayerLoop.Frames(2);
    }

    /// <summary>A scene object carrying T, made as the engine loads a scene (Awake runs after <paramref name="setUp"/>).</summary>
    protected static T Make<T>(string name = null, Action<T> setUp = null, Transform parent = null) where T : Component
    {
        T made = null;
        PlayerLoop.Load(() =>
        {
            made = new GameObject(name ?? typeof(T).Name).AddComponent<T>();
            if (parent != null) made.transform.SetParent(parent, false);
            setUp?.Invoke(made);
        });
        return made;
    }

    /// <summary>What the game logs (Debug.Log) while <paramref name="act"/> runs.</summary>
    protected static string Log(Action act)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { act(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    protected static object Get(object target, string field)
    {
        return target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).GetValue(target);
    }

    // ---- The building blocks of scene objects, shared by the test files and BattleScene ----

    /// <summary>A prefab asset carrying <paramref name="components"/> (outside the scene until instantiated).</summary>
    internal static GameObject Asset(string name, params Type[] components) { return PlayerLoop.NewAsset(name, components); }

    internal static T Asset<T>(string name, params Type[] more) where T : Component { return Asset(name, more.Append(typeof(T)).ToArray()).GetComponent<T>(); }

    /// <summary>A child of <paramref name="parent"/> (none for a root), its components added once it is placed, so
    /// that a prefab's parts stay outside the scene.</summary>
    internal static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent?.transform, false);
        foreach (Type type in components) child.AddComponent(type);
        return child;
    }

    internal static GameObject Hidden(GameObject parent, string name, params Type[] components)
    {
        GameObject hidden = Child(parent, name, components);
        hidden.SetActive(false);
        return hidden;
    }

    /// <summary>A UI object (with a RectTransform) under <paramref name="parent"/> (none for a root).</summary>
    internal static GameObject UI(string name, Transform parent, params Type[] components)
    {
        return Child(parent?.gameObject, name, new[] { typeof(RectTransform) }.Concat(components).ToArray());
    }

    internal static T UI<T>(string name, Transform parent) where T : Component { return UI(name, parent, typeof(T)).GetComponent<T>(); }

    internal static Text Txt(Transform parent) { return UI<Text>("Text", parent); }

    internal static Sprite[] Sprites(int count, string name = "Sprite") { return Enumerable.Range(0, count).Select(i => new Sprite(name + i)).ToArray(); }

    /// <summary>Runs frames of <paramref name="dt"/> until <paramref name="s"/> seconds have passed.</summary>
    internal static void Seconds(float s, float dt = 1f / 60f) { PlayerLoop.Frames((int)(s / dt) + 1, dt); }

    internal static void PressKey(KeyCode key)
    {
        Input.SetKey(key, true);
        PlayerLoop.Frame();
        Input.SetKey(key, false);
    }

    /// <summary>Loads a slot as LoadGame.LoadGameData does.</summary>
    internal static void LoadSlot(int slot)
    {
        UserData._instence.LoadEvent(slot);
        UserData._instence.LoadCustom(slot);
        UserData._instence.LoadWorld(slot);
        GameInfo._instence.currentGameInfo = slot;
    }

    /// <summary>A slot past the story's first steps: every dialogue already seen.</summary>
    internal static void SeenStory()
    {
        foreach (EventScene e in UserData._instence.eventScene) e.event_Scene = true;
    }

    /// <summary>The world map's shop tab: choice mark, product list, state panel and a product prefab.</summary>
    internal static Shop MakeShop(Transform parent)
    {
        GameObject product = Asset("Product", typeof(RectTransform), typeof(SHopChoice));
        UI("Image", product.transform, typeof(Image));
        Txt(UI("Level", product.transform, typeof(Text)).transform);
        UI("Sold", product.transform);
        Shop shop = UI<Shop>("Shop", parent);
        UI("Choice", shop.transform, typeof(Image));
        UI("List", shop.transform);
        UI("State", shop.transform);
        shop.product = product.GetComponent<SHopChoice>();
        shop.sprite = Sprites(6, "Unit");
        shop.gratSprite = Sprites(6, "Grey");
        shop.statusExplanation = Txt(shop.transform);
        shop.priceText = Txt(shop.transform);
        shop.myGold = Txt(shop.transform);
        shop.memberName = Txt(shop.transform);
        shop.notBuyMessage = UI<ObjActiveOff>("NotBuy", shop.transform);
        Txt(UI("Box", shop.notBuyMessage.transform).transform);
        shop.notBuyMessage.gameObject.SetActive(false);
        shop.notification = UI("Notification", shop.transform);
        return shop;
    }

    internal static void Tap(Component c)
    {
        PointerEventData e = new PointerEventData(EventSystem.current) { position = c.transform.position };
        ((IPointerDownHandler)c).OnPointerDown(e);
        (c as IPointerUpHandler)?.OnPointerUp(e);
    }

    /// <summary>The dialogue box a story object holds under <paramref name="owner"/>, hidden until a talk starts: two
    /// speaker panels (portrait, frame, name, line, next mark), the typewriter with the event texts (and any older
    /// per-event <paramref name="scripts"/>), a Skip button.</summary>
    internal static TalkSystem MakeTalk(Transform owner, params Type[] scripts)
    {
        GameObject box = Hidden(owner.gameObject, "TalkSystem");
        for (int i = 0; i < 2; i++)
        {
            GameObject panel = Hidden(box, "Chat" + i, typeof(Animator), typeof(ChatSystem));
            foreach (Type part in new[] { typeof(Image), typeof(Image), typeof(Text), typeof(Text), typeof(Button) }) Child(panel, part.Name, part);
            panel.GetComponent<ChatSystem>().btn = panel.transform.GetChild(4).GetComponent<Button>();
        }
        TalkSystem talk = box.AddComponent<TalkSystem>();
        talk.humanImage = Sprites(11, "Face");
        talk.textSaveCotroller = Child(owner.gameObject, "TextSave", new[] { typeof(Text_Event), typeof(TextSaveCotroller) }.Concat(scripts).ToArray()).GetComponent<TextSaveCotroller>();
        talk.skipButton = Child(owner.gameObject, "Skip", typeof(Button));
        return talk;
    }

    /// <summary>The story object (TalkEvent2) of the world map and the battles: its dialogue box, the gamepad cursor it
    /// borrows and the hidden ending page, on a canvas.</summary>
    internal static TalkEvent2 Dialogue()
    {
        GameObject canvas = UI("Canvas", null, typeof(GraphicRaycaster));
        TalkEvent2 story = UI<TalkEvent2>("TalkEvent", canvas.transform);
        story.talkSystem = MakeTalk(story.transform);
        story.joyStick = UI<JoyStick_UI>("JoyStick", canvas.transform);
        story.EndingImage = Hidden(canvas, "EndingImage");
        return story;
    }

    /// <summary>A city's hp bar: 0 the trailing bar (an Image and ImageFill, its 0 the fill), 1 the hp text.</summary>
    internal static ImageFill CityHp(Transform parent)
    {
        ImageFill bar = UI<ImageFill>("CityHp", parent);
        UI("Fill", UI("Trail", bar.transform, typeof(Image), typeof(ImageFill)).transform, typeof(Image));
        Txt(bar.transform);
        return bar;
    }

    /// <summary>A list of units (UnitZip): 0 a title, 1 the small units' row (0 its contents), hidden; its slot prefab
    /// holds 0 the level (1 its text), 1 the name (0 its text), 2 a bar, 3 the damage, 4 and 5 the hidden level-up and
    /// dead badges.</summary>
    internal static UnitZip UnitList(Transform parent)
    {
        GameObject slot = Asset("Slot", typeof(RectTransform), typeof(Image));
        GameObject level = UI("Level", slot.transform);
        UI("Icon", level.transform);
        Txt(level.transform);
        Txt(UI("Name", slot.transform).transform);
        UI("Bar", slot.transform, typeof(Image));
        Txt(slot.transform);
        Hidden(slot, "LevelUp", typeof(RectTransform));
        Hidden(slot, "Dead", typeof(RectTransform));
        UnitZip zip = UI<UnitZip>("UnitZip", parent);
        Txt(zip.transform);
        UI("Contents", Hidden(zip.gameObject, "SmallMonsters", typeof(RectTransform)).transform);
        zip.small = slot.GetComponent<Image>();
        zip.unitImages = Sprites(40, "Unit");
        return zip;
    }
}
