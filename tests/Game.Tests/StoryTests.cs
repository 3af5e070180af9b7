using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoryTests : GameTest
{
    // The dialogue box a story scene holds under its event object: two speaker panels (portrait, frame, name,
    // line, next mark), the typewriter with the event texts (and any older per-event scripts), a Skip button.
    static TalkSystem MakeTalk(Transform owner, params System.Type[] scripts)
    {
        GameObject box = new GameObject("TalkSystem");
        box.transform.SetParent(owner, false);
        box.SetActive(false);
        for (int i = 0; i < 2; i++)
        {
            GameObject panel = new GameObject("Chat" + i, typeof(Animator), typeof(ChatSystem));
            panel.transform.SetParent(box.transform, false);
            foreach (System.Type part in new[] { typeof(Image), typeof(Image), typeof(Text), typeof(Text), typeof(Button) })
                new GameObject(part.Name, part).transform.SetParent(panel.transform, false);
            panel.GetComponent<ChatSystem>().btn = panel.transform.GetChild(4).GetComponent<Button>();
            panel.SetActive(false);
        }
        TalkSystem talk = box.AddComponent<TalkSystem>();
        talk.humanImage = Enumerable.Range(0, 11).Select(i => new Sprite("Face" + i)).ToArray();
        GameObject texts = new GameObject("TextSave", new[] { typeof(Text_Event), typeof(TextSaveCotroller) }.Concat(scripts).ToArray());
        texts.transform.SetParent(owner, false);
        talk.textSaveCotroller = texts.GetComponent<TextSaveCotroller>();
        talk.skipButton = new GameObject("Skip", typeof(Button));
        talk.skipButton.transform.SetParent(owner, false);
        return talk;
    }

    static ChatSystem Panel(TalkSystem talk, int i) { return talk.transform.GetChild(i).GetComponent<ChatSystem>(); }

    static string Face(ChatSystem panel) { return panel.transform.GetChild(0).GetComponent<Image>().sprite.name; }

    // Starts a conversation as the story objects do: the event's texts, its segment bounds, then the box shown.
    static TalkSystem Talk(int eventNumber, int[] segments, params System.Type[] scripts)
    {
        TalkSystem talk = null;
        PlayerLoop.Load(() => talk = MakeTalk(new GameObject("Event").transform, scripts));
        PlayerLoop.Frame();
        talk.SetEventText(eventNumber);
        talk.SetTalkCount(segments);
        talk.gameObject.SetActive(true);
        return talk;
    }

    [Fact]
    public void J27_DialogueTypesEachLineWithItsSpeakerThenTheNextSpeakerAnswers()
    {
        Boot();
        TalkSystem talk = Talk(2, new[] { -1, 2 });
        PlayerLoop.Frames(3);
        ChatSystem first = Panel(talk, 0);
        Assert.Equal(("Ene", "Rea", "Face2"), (first.GetTalkText().text, first.GetNameText().text, Face(first)));

        PlayerLoop.Frames(60);
        Assert.Equal("Enemies are near. Let me show you how to fight.", first.GetTalkText().text);
        talk.NextButton();
        PlayerLoop.Frames(60);
        ChatSystem second = Panel(talk, 1);
        Assert.True(second.gameObject.activeSelf);
        Assert.Equal(("Go ahead. I am listening.", "Mark", "Face1"), (second.GetTalkText().text, second.GetNameText().text, Face(second)));
    }

    [Fact]
    public void J27_SkipEndsTheConversationMidLine()
    {
        Boot();
        TalkSystem talk = Talk(2, new[] { -1, 2 });
        PlayerLoop.Frames(5);
        Assert.False(talk.GetTalkEnd());
        talk.SkipButton();
        Assert.True(talk.GetTalkEnd());
        Assert.True(talk.ChatEndCheck());
    }

    // The older per-event scripts on the typewriter take their event's place; each shows its line with the speaker
    // the portrait table knows.
    [Theory]
    [InlineData(typeof(Text_Event14), 14, 3, "Mark", "Face1", "어쨋거나")]
    [InlineData(typeof(Text_Event20), 20, 2, "Rea", "Face2", "적들은")]
    [InlineData(typeof(Text_Event24), 24, 10, "Alien Rea", "Face9", "정답이다")]
    [InlineData(typeof(Text_Event25), 25, 2, "Kate", "Face4", "결과를")]
    [InlineData(typeof(Text_Event26), 26, 11, "Mark", "Face1", "목적")]
    [InlineData(typeof(Text_Event28), 28, 0, "Rea", "Face2", "더 이상")]
    public void J27_OlderEventScriptShowsItsLineWithItsSpeaker(System.Type script, int eventNumber, int line, string name, string face, string words)
    {
        Boot();
        TalkSystem talk = Talk(eventNumber, new[] { line - 1, line }, script);
        PlayerLoop.Frames(words.Length);
        ChatSystem panel = Panel(talk, 0);
        Assert.Equal((words, name, face), (panel.GetTalkText().text, panel.GetNameText().text, Face(panel)));
    }
}
