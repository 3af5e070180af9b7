/*
 * Start registers this dialogue as id 13, splits the speaker string at underscores into
 * text_Names, and stores each underscore index of the dialogue string in line_Start_Text.
 */
using UnityEngine;
using UnityEngine.UI;
public class Text_Event14 : TextSave
{
    // Start is called before the first frame update
    public int id_num;
    public int count;
    public int nameCount;
    void Start()
    {
        id_num = 13;

        Set_Line_Start_Text(7);

        SetTextSaveCotroller(id_num);

        //Event 이름
        this.text_Name = "레아_마크_레아_마크_레아_마크_";

        // Six speakers fill text_Names[0] to [5]; an underscore only advances nameCount.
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
        this.text_data = " 두분중 해당 임무에 적합하신 분이 이번 임무를 맡아주시면 됩니다._혼자가 아니니 편하군._편할 때가 아니라 두분이 모두 움직이면 하루에 더 많은 일을 할 수 있겠죠._어쨋거나 구해줘서 고마워.나도 최선을 다하도록 하지._임무별로 따로 움직이셔도 되고, 어려운 임무라면 함께 전투에 나가는 것도 좋은 전략입니다._그래 알았어. 다른 분대장들도 빨리 구출할 수 있으면 좋겠군._";

        //"_"를 기준으로 칸을 나눔 
        for (int k = 2; k < this.text_data.Length; k++)
        {
            // count is raised before each store, so the six separators go to line_Start_Text[1] to
            // [6]; the 7 passed above is that count plus one.
            if (this.text_data.Substring(k, 1) == "_")
            {
                count++;
                this.line_Start_Text[count] = k;
            }
        }
    
}
}
