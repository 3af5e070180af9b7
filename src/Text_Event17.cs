/*
 * Start registers dialogue id 16, splits the speaker list at underscores into text_Names, and
 * records where each underscore sits in the dialogue string.
 */
using UnityEngine;
using UnityEngine.UI;
public class Text_Event17 : TextSave
{
    // Start is called before the first frame update
    public int id_num;
    public int count;
    public int nameCount;
    void Start()
    {
        id_num = 16;

        Set_Line_Start_Text(8);

        SetTextSaveCotroller(id_num);

        //Event 이름
        this.text_Name = "레아_분대장_레아_분대장_레아_분대장_레아_";

        // Seven speakers alternate between two names and fill text_Names[0] to [6].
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
        this.text_data = " 일어나시죠.아침입니다._아 벌써 아침 먹을 때인가?_해야할 일이 산더미인데 지금 밥이 넘어갑니까?_그래도 밥을 먹아야 일을 제대로 임무를 수행할 수 있을텐데.._사령관님이 해야할 임무를 작전지도에 표기해 놨으니 사령관님이 어떤 임무를 우선으로 할지 선택해 주세요_네.네_대답은 한번만 해주세요._";

        //"_"를 기준으로 칸을 나눔 
        for (int k = 2; k < this.text_data.Length; k++)
        {
            // Seven separators, the last being the trailing underscore, fill line_Start_Text[1] to
            // [7], one fewer than the 8 requested above.
            if (this.text_data.Substring(k, 1) == "_")
            {
                count++;
                this.line_Start_Text[count] = k;
            }
        }

    }
}
