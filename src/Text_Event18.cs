/*
 * Start registers dialogue id 17 and parses a two-entry exchange: both speaker slots get the same
 * name, and the dialogue's two underscores are recorded.
 */
using UnityEngine;
using UnityEngine.UI;
public class Text_Event18 : TextSave
{
    // Start is called before the first frame update
    public int id_num;
    public int count;
    public int nameCount;
    void Start()
    {
        id_num = 17;

        Set_Line_Start_Text(3);

        SetTextSaveCotroller(id_num);

        //Event 이름
        this.text_Name = "레아_레아_";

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
        this.text_data = " 새로운 비밀 기지 위치를 발견했습니다._작전 지도에 표시 했으니 확인해 보세요._";

        //"_"를 기준으로 칸을 나눔 
        for (int k = 2; k < this.text_data.Length; k++)
        {
            // The two separator indices go to line_Start_Text[1] and [2], one fewer than the 3
            // passed to Set_Line_Start_Text.
            if (this.text_data.Substring(k, 1) == "_")
            {
                count++;
                this.line_Start_Text[count] = k;
            }
        }

    }
}
