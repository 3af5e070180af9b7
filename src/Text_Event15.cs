/*
 * Start hands id 14 to SetTextSaveCotroller, then turns the underscore-separated speaker and
 * dialogue strings into text_Names entries and separator positions in line_Start_Text.
 */
using UnityEngine;
using UnityEngine.UI;
public class Text_Event15 : TextSave
{
    // Start is called before the first frame update
    public int id_num;
    public int count;
    public int nameCount;
    void Start()
    {
        id_num = 14;

        Set_Line_Start_Text(8);

        SetTextSaveCotroller(id_num);

        //Event 이름
        this.text_Name = "레아_분대장_레아_분대장_레아_분대장_레아_";


        // Characters build up in text_Names[nameCount] until an underscore is reached; the seven
        // speakers fill slots 0 to 6, which leaves nameCount at 7.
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
        this.text_data = " 모든 일을 혼자서 하실 필요는 없습니다. 임무에 참여하고 싶은 분대원을 데려가세요._최대한 많이 데려가면 되겠군._컨트롤 되지 않는 부대원이 많으면 오히려 더 위험할 수도 있죠. 소수 정예로 가시는게 좋을것 같습니다._그래도 많이 가는게 좋지 않을까?_임무를 진행하다보면 사령관님이 컨트롤 할 수 있는 인원수도 자세히 알 수 있겠죠._하다보면 참여분대원 수를 늘려주겠다는건가? 내가 사령관인지, 자네가 사령관인지 모르겠군._쓸데없는 이야긴 그만하시죠.어서 출격 하세요._";

        //"_"를 기준으로 칸을 나눔 
        for (int k = 2; k < this.text_data.Length; k++)
        {
            // Seven underscores are recorded at line_Start_Text[1] through [7], one fewer than the
            // 8 given to Set_Line_Start_Text.
            if (this.text_data.Substring(k, 1) == "_")
            {
                count++;
                this.line_Start_Text[count] = k;
            }
        }

    }
}
