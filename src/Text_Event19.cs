/*
 * Start registers dialogue id 18, fills text_Names from the underscore-separated speaker list, and
 * records each underscore index of the dialogue in line_Start_Text.
 */
using UnityEngine;
using UnityEngine.UI;
public class Text_Event19 : TextSave
{
    // Start is called before the first frame update
    public int id_num;
    public int count;
    public int nameCount;
    void Start()
    {
        id_num = 18;

        Set_Line_Start_Text(7);

        SetTextSaveCotroller(id_num);

        //Event 이름
        this.text_Name = "레아_분대장_레아_분대장_레아_분대장_";

        // Six alternating speakers fill text_Names[0] to [5]; the final underscore leaves
        // nameCount at 6.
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
        this.text_data = " 수고하셨습니다._오늘 할 수 있는 건 여기까지군._다른 분대장이 있으면 하루에 할 수 있는 임무가 더 많을텐데 아쉽네요._분대원들은 좀 있으니 분대원들에게도 별도의 임무를 맡기면 되지 않을까?_이런 중요한 일을 민간인인 분대원에게 맡길 수는 없죠._뭐 그렇긴 하지.그럼 자네도 눈 좀 붙이라구.내일은 더 많은 일을 해야할테니._";

        //"_"를 기준으로 칸을 나눔 
        for (int k = 2; k < this.text_data.Length; k++)
        {
            // Six separators are stored at line_Start_Text[1] to [6], one fewer than the 7
            // requested above.
            if (this.text_data.Substring(k, 1) == "_")
            {
                count++;
                this.line_Start_Text[count] = k;
            }
        }

    }
}
