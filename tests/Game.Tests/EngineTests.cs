using UnityEngine;
using Xunit;

public class EngineTests : GameTest
{
    [Fact]
    public void SoundPoolIsMadeInAwakeFilledInStartAndItsPlayersTurnOffInUpdate()
    {
        GameObject prefab = PlayerLoop.NewAsset("AudioPlay", typeof(AudioSource), typeof(AudioPlay));
        SoundPool pool = Make<SoundPool>("SoundPool", p => p.obj_audio = prefab.GetComponent<AudioPlay>());

        AudioPlay first = pool.Pop_Audio();
        Assert.Equal(1, pool.transform.childCount);
        PlayerLoop.Frame();
        Assert.Equal(151, pool.transform.childCount);

        first.SetObjOff(prefab.GetComponent<AudioSource>(), new AudioClip("E_Button", 0.5f), 0.5f);
        Assert.True(first.gameObject.activeSelf);
        PlayerLoop.Frames(40);
        Assert.False(first.gameObject.activeSelf);
    }

    [Fact]
    public void BaseSaveWritesAndReadsBack()
    {
        Assert.False(BaseSave.FileExist("screen"));
        BaseSave.SaveBinary("screen", true);
        Assert.True(BaseSave.FileExist("screen"));
        Assert.True(BaseSave.LoadBinary<bool>("screen"));
    }
}
