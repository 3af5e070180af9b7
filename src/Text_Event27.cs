/*
 * Registers a fixed 10-line dialogue under id 26 in Start, splitting its speaker list and text on
 * '_' the same way as the other fixed dialogues.
 */
using UnityEngine;

public class Text_Event27 : TextSave
{
    private int id_num;
    public int count = 0;
    public int nameCount = 0;

    private void Start()
    {
        id_num = 26;

        // 12 slots leave room for the 10 line-start offsets recorded from the text's 10
        // underscores.
        Set_Line_Start_Text(12);
        SetTextSaveCotroller(id_num);

        text_Name = "레아_분대장_분대장_레아_레아_분대장_레아_분대장_분대장_레아_";

        for (int i = 0; i < text_Name.Length; i++)
        {
            if (text_Name.Substring(i, 1) != "_")
            {
                text_Names[nameCount] += text_Name[i];
            }
            else if (text_Name.Substring(i, 1) == "_")
            {
                nameCount++;
            }
        }

        this.text_data = " 세번째 도시도 파괴 되었습니다._젠장.젠장.젠장.";
        this.text_data += "_이제 어떻게 되는거지?";
        this.text_data += "_그건 저도 알 수 없습니다.";
        this.text_data += "_더 이상 적군도, 괴수도 보이지 않습니다.";
        this.text_data += "_뭐지? 정말 철수라도 한건가?";
        this.text_data += "_사령관님 저기 하늘에..";
        this.text_data += "_하하… 이렇게 끝나는 건가?";
        this.text_data += "_처음부터 우린 맘만 먹으면 끝낼 수 있었던건가?";
        this.text_data += "_수고하셨습니다.사령관님_";


        for (int i = 2; i < text_data.Length; i++)
        {
            if (this.text_data.Substring(i, 1) == "_")
            {
                count += 1;
                line_Start_Text[count] = i;
            }
        }
    }
}
