/*
 * Types out dialogue one character per frame into UI Text fields. Dialogues are TextSave objects
 * registered by id. Set_IDNumber selects one and a line range; Update then grows the shown
 * substring up to the next '_' separator and pauses with talk_on false until OnTalk or SetTalk
 * resumes it. Passing the last line sets talk_end, which callers poll through Get_Talk_End, and
 * Skip jumps straight to that state.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class TextSaveCotroller : MonoBehaviour
{
    private int id;

    public Text show_Name;
    public string current_Name;

    public Text show_Text;

    /// <summary>
    /// Start offset and length of the substring shown for the current line. For line k the start is
    /// line_Start_Text[k] + 1, just past its separator.
    /// </summary>
    private int current_Length_Text;
    private int current_Start_Text;

    public bool talk_on;
    private bool talk_end;

    private int line;
    private int talk_End_Count;

    public Dictionary<int, TextSave> textSave_case = new Dictionary<int, TextSave>();//텍스트세이브 데이터를 받아오는 곳

    public Text_Event text_Event;

    private bool talk_exit;

    private void Awake()
    {
        text_Event =  GetComponent<Text_Event>();
    }

    void Start ()
    {
        id = 0;
        line = 0;
        talk_End_Count = 0;
        current_Length_Text = 0;
        current_Start_Text = 0;
        talk_on = false;
        talk_end = false;
    }

    void Update ()
    {

        if (talk_on && !talk_end)
        {
            //한글자씩 관리
            current_Length_Text += 1;

            //본인이 해당하는 줄까지만 텍스트 출력
            if (line <= talk_End_Count)
            {
                show_Text.text = textSave_case[id].text_data.Substring(current_Start_Text, current_Length_Text);
            }
            
            //현재 출력된 단어의 다음 단어가 줄바꿈이냐
            if(textSave_case[id].text_data.Substring(current_Start_Text + current_Length_Text, 1) == "_")
            {
                line += 1;

                //다음행을 실행하기 위한 시작점
                current_Start_Text += current_Length_Text + 1;

                // Length restarts at 0, so the next frame shows the line's first character alone.
                current_Length_Text = 0;

                talk_on = false;
            }

            //현재 대사가 끝이 났는지 판단
            if (line > talk_End_Count)
            {
                // Moving past the last line ends the dialogue. The start rewinds to 0 when the
                // text has no more than two characters beyond it.
                current_Length_Text = 1;
                talk_on = false;
                talk_end = true;

                if (textSave_case[id].text_data.Length <= current_Start_Text + current_Length_Text + 1)
                {
                    current_Start_Text = 0;
                }
            }
        }
    }

    public void Skip()
    {
        // Requires the tables to have an entry at talk_End_Count + 1, because the name and offset
        // are read for the line after the range.
        line = talk_End_Count + 1;
        current_Name = textSave_case[id].text_Names[line];
        show_Name.text = textSave_case[id].text_Names[line];

        current_Start_Text = textSave_case[id].line_Start_Text[line] + 1;
        current_Length_Text = 1;

        talk_on = false;
        talk_end = true;

        if (textSave_case[id].text_data.Length <= current_Start_Text + current_Length_Text + 1)
        {
            current_Start_Text = 0;
        }
    }

    public bool Get_Talk_End()
    {
        return talk_end;
    }

    public void Set_Talk_End(bool on)
    {
        talk_end = on;
    }

    public bool Get_Talk_Exit()
    {
        return talk_exit;
    }

    public void Set_Talk_Exit(bool on = false)
    {
        talk_exit = on;
    }

    public void GetTextEventScript(int num)
    {
        if(text_Event == null)
        {
            text_Event = GetComponent<Text_Event>();
        }
        text_Event.GetEventText(num);
    }

    //외부에서 호출
    public void Add_textSave(int id, TextSave data)
    {
        // The first TextSave registered under an id is kept, and later ones with the same id are
        // ignored.
        if(!textSave_case.ContainsKey(id))
        {
            textSave_case.Add(id, data);
        }
    }

    /// <summary>
    /// firstLine picks the first line and lastLine the last line of the segment; both index the
    /// per-line tables.
    /// </summary>
    public void Set_IDNumber(int _id,int firstLine,int lastLine, bool on)
    {
        id = _id;
        line = firstLine;
        current_Name = textSave_case[id].text_Names[line];
        show_Name.text = textSave_case[id].text_Names[line];
        current_Start_Text = textSave_case[id].line_Start_Text[line] + 1;
        current_Length_Text = 0;
        talk_End_Count = lastLine;
        talk_on = on;
        talk_end = false;
    }

    public void SetText(Text _name, Text _text)
    {
        show_Name = _name;
        show_Text = _text;
    }

    public void SetTalk(bool on)
    {
        show_Name.text = "";
        show_Text.text = "";
        talk_on = on;
        current_Name = textSave_case[id].text_Names[line];
        show_Name.text = textSave_case[id].text_Names[line];
    }

    public void OnTalk()
    {
        talk_on = true;
    }

    public bool GetSameTalker()
    {
        bool sameTalker = false;
        if(line <= talk_End_Count)
        {
            if(current_Name == textSave_case[id].text_Names[line])
            {
                sameTalker = true;
            }
        }
        return sameTalker;
    }

    public bool GetTalk()
    {
        return talk_on;
    }

    public int GetLine()
    {
        return line;
    }
}
