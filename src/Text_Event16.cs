/*
 * Start registers dialogue id 15 and parses two underscore-delimited strings: the speaker names go
 * into text_Names, and the dialogue's separator positions go into line_Start_Text.
 */
using UnityEngine;
using UnityEngine.UI;
public class Text_Event16 : TextSave
{
    // Start is called before the first frame update
    public int id_num;
    public int count;
    public int nameCount;
    void Start()
    {
        id_num = 15;

        Set_Line_Start_Text(12);

        SetTextSaveCotroller(id_num);

        //Event 이름
        this.text_Name = "레아_분대장_레아_레아_레아_분대장_레아_";



        // Seven speakers land in text_Names[0] to [6]; three consecutive entries, slots 2 to 4,
        // share one name.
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
        this.text_data = " 아무래도 사령관님의 실력에 의심이 가기 시작합니다._너무 그러지마. 단순 실수일 뿐.다음엔 더 잘할 수 있을거야._이런 중대한 사항에 실수라니 너무 무책임한 발언입니다._자동조준' 기능을 사용해 보시겠습니까?_좀 더 쉽게 사격이 가능합니다.물론 사령관님께 맞지 않는다면 옵션에서 자신에게 맞는 조작법을 선택하실 수 있습니다._잠깐 '조작법'이라고? 그게 무슨 소리지? 누군가 나를 조작하고 있다는 이야기야?_그것보다 답변 부탁 드립니다.자동조준 기능을 사용해 보시겠습니까?_";

        //"_"를 기준으로 칸을 나눔 
        for (int k = 2; k < this.text_data.Length; k++)
        {
            // With seven underscores, line_Start_Text[1] to [7] are written; the scan starts at
            // index 2, past the leading space and the first dialogue character.
            if (this.text_data.Substring(k, 1) == "_")
            {
                count++;
                this.line_Start_Text[count] = k;
            }
        }

    }
}
