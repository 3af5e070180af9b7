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
}
