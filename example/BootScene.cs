using System.Linq;
using Steamworks;
using UnityEngine;

/// <summary>
/// The engine's part of loading the boot scene: the objects that scene holds, with the game's components
/// and their inspector values. Also used by the tests.
/// </summary>
public static class BootScene
{
    public static readonly string[] Music = { "B_Menu", "B_War", "B_World" };

    public static readonly string[] Effects = new[]
    {
        "E_Button", "E_Complete", "E_Failed", "E_Jump", "E_Landing", "E_Dash", "E_Wall", "E_Shield", "E_Heal",
        "E_HealHit", "E_ThrowBomb", "E_ExplosionBomb", "E_ReRoad1", "E_ReRoad2", "E_ReRoad3", "E_ReRoad4", "E_ObjDestroy", "E_RescueHelp", "E_RescueClear",
        "Boss_Defence", "E_Gun1", "E_Gun2", "E_Gun3", "E_Gun4", "E_GunHit1", "E_GunHit2", "E_GunHit3", "E_GunHit4",
        "E_DiePeople01", "E_DiePeople02", "E_DiePeople11", "E_DiePeople12", "E_MoleMove", "E_MoleAppear",
        "E_MoleBeShot", "E_ChickRush", "E_ChickPeek", "E_SheepLamb", "E_HedgehogBullet", "E_SharkRush", "E_DogBullet",
        "E_DogBeShot", "E_DogJump", "E_DiestrammenaJump", "E_RabbitJump", "E_StartFishAttack", "E_MantisAttack",
        "E_ArmadilloAttack", "E_HermitCrabAttack",
    }.Concat(
        from who in new[] { "mark", "kate", "dean", "suzy", "turb", "nia" }
        from line in new[] { "_go", "_win", "_medic", "_bound", "_damage", "_dead", "_help", "_cover", "_boast", "_praise" }
        select who + line).ToArray();

    /// <summary>Makes the boot scene's objects; Awake and Start run as the engine runs them.</summary>
    public static void Build()
    {
        new GameObject("SteamManager", typeof(SteamManager));
        GameObject sound = new GameObject("SoundSystem");
        new GameObject("BGM", typeof(AudioSource)).transform.SetParent(sound.transform);
        new GameObject("Effect", typeof(AudioSource)).transform.SetParent(sound.transform);
        GameObject audioPlay = PlayerLoop.NewAsset("AudioPlay", typeof(AudioSource), typeof(AudioPlay));
        SoundPool pool = new GameObject("SoundPool", typeof(SoundPool)).GetComponent<SoundPool>();
        pool.transform.SetParent(sound.transform);
        pool.obj_audio = audioPlay.GetComponent<AudioPlay>();
        SoundSystem soundSystem = sound.AddComponent<SoundSystem>();
        soundSystem.soundPool = pool;
        soundSystem.sound_Data = ScriptableObject.CreateInstance<SoundData>();
        soundSystem.sound_Data.back_Sound = Music.Select(Clip).ToArray();
        soundSystem.sound_Data.effect_Sound = Effects.Select(Clip).ToArray();
        new GameObject("SceneSystem", typeof(SceneSystem));

        GameObject intro = new GameObject("IntroScene");
        intro.AddComponent<IntroScene>().cursorTex = new Texture2D(32, 32);
        SaveXML xml = intro.AddComponent<SaveXML>();
        Inspector.Set(xml, "XMLData", new[] { XMLDATANUMBER.UnitData, XMLDATANUMBER.BossData });
        Inspector.Set(xml, "saveLocateType", SaveLocateType.Resources);
        SaveJson json = intro.AddComponent<SaveJson>();
        Inspector.Set(json, "dataLoadType", new[] { new DataLoadType { JsonData = JSONDATANUMBER.MainMission, saveLocateType = SaveLocateType.Resources } });
    }

    static SoundInfo Clip(string name)
    {
        return new SoundInfo { soundName = name, soundFile = new AudioClip(name, 1f) };
    }
}

/// <summary>Sets a component's inspector field, private ones included, as the editor does.</summary>
public static class Inspector
{
    public static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
    }
}
