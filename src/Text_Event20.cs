/*
 * Start registers dialogue id 19, then splits the speaker list into text_Names and writes every
 * underscore position of the dialogue text into line_Start_Text.
 */
using UnityEngine;
using UnityEngine.UI;
public class Text_Event20 : TextSave
{
    // Start is called before the first frame update
    public int id_num;
    public int count;
    public int nameCount;
    void Start()
    {
        id_num = 19;

        Set_Line_Start_Text(9);

        SetTextSaveCotroller(id_num);

        //Event 이름
        this.text_Name = "레아_분대장_레아_분대장_레아_분대장_레아_분대장_";

        // Eight alternating speakers fill text_Names[0] to [7].
        for (int k = 0; k < text_Name.Length; k++)
        {
            if (this.text_Name.Substring(k, 1) != "_")
                this.text_Names[nameCount] += text_Name[k].ToString();
            else if (this.text_Name.Substring(k, 1) == "_")
            {
                nameCount++;
                continue;
            }
        }
        //Event 대사
        this.text_data = " 이제 이곳은 포기해야 합니다._미안해.나도 이번엔 꼭 지키려고 했는데.._적들은 이 섬을 괴수침략 프로젝트의 테스트베드로 쓰고 있습니다._갑자기 그 이야기는 왜 하는거지?_제가 얻은 정보로는 3개 지역을 무력화 시킨다면 테스트가 끝난다고 들었습니다._테스트 끝?_네.테스트가 끝나면 실전에 투입하겠죠._게임오버로군.그러면 절대 안되지.어떻게든 막아보자._";

        //"_"를 기준으로 칸을 나눔 
        for (int k = 2; k < this.text_data.Length; k++)
        {
            // Eight separators, including the trailing one, are written to line_Start_Text[1] to
            // [8], so count ends at 8; Set_Line_Start_Text received 9, one more.
            if (this.text_data.Substring(k, 1) == "_")
            {
                count++;
                this.line_Start_Text[count] = k;
            }
        }

    }
}
