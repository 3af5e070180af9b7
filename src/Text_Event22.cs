/*
 * Start registers dialogue id 21, breaks the speaker list into text_Names at each underscore, and
 * records each underscore index of the dialogue in line_Start_Text.
 */
using UnityEngine;
using UnityEngine.UI;
public class Text_Event22 : TextSave
{
    // Start is called before the first frame update
    public int id_num;
    public int count;
    public int nameCount;
    void Start()
    {
        id_num = 21;

        Set_Line_Start_Text(7);

        SetTextSaveCotroller(id_num);

        //Event 이름
        this.text_Name = "분대장_레아_분대장_레아_분대장_레아_";

        // Six alternating speakers fill text_Names[0] to [5].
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
        this.text_data = "  뭐 알아낸거 없어?_지난 번 사령관님 예상대로 이 섬은 누군가가 괴수를 이용한 도시 침공의 테스트베드로 사용중인것 같습니다._섬이라 고립된 공간에, 신도시 프로젝트로 발전된 시설, 확실히 구블라 섬은 테스트 하기엔 최적의 장소군._네 사령관님 말씀대로입니다.그 이야기는 이 섬을 막아내지 못한다면.._곧 다른 도시에 본격적으로 괴수침공이 시작될 거란 의미지._네.그렇습니다.그러니 사령관님은 무슨 일이 있어도 섬을 지키고 본부에 이 사실을 알려야 합니다._";

        //"_"를 기준으로 칸을 나눔 
        for (int k = 2; k < this.text_data.Length; k++)
        {
            // This dialogue opens with two spaces, so the scan from index 2 begins at its first
            // visible character; six separators go to line_Start_Text[1] to [6].
            if (this.text_data.Substring(k, 1) == "_")
            {
                count++;
                this.line_Start_Text[count] = k;
            }
        }

    }
}
