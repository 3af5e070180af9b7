/*
 * Start registers dialogue id 20, splits the underscore-joined speaker names into text_Names, and
 * stores the dialogue's underscore indices in line_Start_Text.
 */
using UnityEngine;
using UnityEngine.UI;
public class Text_Event21 : TextSave
{
    // Start is called before the first frame update
    public int id_num;
    public int count;
    public int nameCount;
    void Start()
    {
        id_num = 20;

        Set_Line_Start_Text(8);

        SetTextSaveCotroller(id_num);

        //Event 이름
        this.text_Name = "레아_분대장_레아_분대장_레아_레아_분대장_";

        // Seven speakers fill text_Names[0] to [6]; slots 4 and 5 hold the same name, the only
        // back-to-back repeat in this list.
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
        this.text_data = " 이번에 얻은 정보에 의하면 비밀기지는 이 섬에 총 10개가 존재한다고 합니다._제길 많이도 만들었군._이 기지만 다 처리하면 적 세력 진압은 물론 현재 장비 작동 불능 현상도 해결되리라 예상됩니다._그렇군.그나저나 이 녀석들은 정체가 뭐지?_그건 아직 확인 못했습니다.다만 하루 하루 적들이 비정상적으로 강해지고 있습니다._최대한 빨리 모든 기지를 처리해야 합니다._동의해.나도 하루 빨리 임무를 끝마치고 지긋지긋한 이섬을 벗어나고 싶으니까._";

        //"_"를 기준으로 칸을 나눔 
        for (int k = 2; k < this.text_data.Length; k++)
        {
            // The seven underscores, counted from index 2, are stored at line_Start_Text[1] to
            // [7], and count ends at 7.
            if (this.text_data.Substring(k, 1) == "_")
            {
                count++;
                this.line_Start_Text[count] = k;
            }
        }

    }
}
