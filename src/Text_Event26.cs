using UnityEngine;

public class Text_Event26 : TextSave
{
    public int id_num;
    public int count = 0;
    public int nameCount = 0;

    private void Start()
    {
        id_num = 25;

        // 15 slots cover the 14 underscores in the text, which fill line_Start_Text[1] to [14].
        // Slot 0 keeps offset 0.
        Set_Line_Start_Text(15);
        SetTextSaveCotroller(id_num);

        text_Name = "레아_분대장_레아_분대장_레아_분대장_레아_분대장_레아_분대장_레아_분대장_레아_분대장_";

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

        this.text_data = " 해당도시는 완전히 파괴 되었습니다._젠장.이젠 복구도 못하는건가?_이제 적들은 페이즈 2로 진입하게 되었네요."; ;
        this.text_data += "_페이즈2?";
        this.text_data += "_네.비밀기지에서 발견된 서류에 의하면 파괴된 도시 수에 따라서 단계를 나누어 실험을 진행 중이더군요.";
        this.text_data += "_실험이라… 그래.페이즈2가 되면 무엇이 변하게 되는거지?";
        this.text_data += "_그런 자세한 정보는 알 수 없습니다만 페이즈4가 되는건 무슨 일이 있어도 막아야 합니다.";
        this.text_data += "_페이즈4라면 도시 3개가 파괴되는 것 말인가?";
        this.text_data += "_네.그렇습니다.";
        this.text_data += "_도시 3개가 파괴 되면 어떻게 되는거지?";
        this.text_data += "_그 역시 알 수 없습니다. 다만 페이즈 5는 존재하지 않더군요.페이즈4가 되면 적들의 목적이 달성 되는걸로 보입니다.";
        this.text_data += "_목적 달성이라는게 단순 철수일리는 없겠지.분명 좋지 않은 일이 생기겠군.";
        this.text_data += "_네.그렇습니다.";
        this.text_data += "_그래.더 이상은 실수는 용납되지 않아.남은 도시는 어떻게든 지켜내자._"; ;


        // The scan begins at index 2, so the leading space is never treated as a separator.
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
