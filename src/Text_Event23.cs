/*
 * Start registers dialogue id 22, splits its speaker list into text_Names, and records each
 * underscore of the dialogue in line_Start_Text, so that each speaker slot and each separator slot
 * line up by position.
 */
using UnityEngine;
using UnityEngine.UI;
public class Text_Event23 : TextSave
{
    // Start is called before the first frame update
    public int id_num;
    public int count;
    public int nameCount;
    void Start()
    {
        id_num = 22;

        Set_Line_Start_Text(18);

        SetTextSaveCotroller(id_num);

        //Event 이름
        this.text_Name = "분대장_분대장_레아_분대장_레아_분대장_레아_분대장_레아_분대장_레아_레아_분대장_레아_분대장_분대장_분대장_";

        // Seventeen speaker entries fill text_Names[0] to [16]; the first two entries repeat the
        // same name back to back, as do entries 10 and 11 and the last three.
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
        this.text_data = " 아무래도 뭔가 이상해.분명히 섬은 고립된 상태고 적군에 가담하는 민간인도 없을텐데_적들은 계속 인원이 충원되고 있는 것 같아.그들만의 교통편이라도 있는 걸까?_아뇨.그건 불가능합니다. EMP 공격처럼 전자장비만 작동하지 않는 게 아니라 기계식 장비도 작동하지 않습니다._장비 작동불능 사태가 EMP 때문이 아니라고? 뭐야.그럼 적은 외계 기술이라도 사용중이라는 거야? _그건 알 수 없습니다만..포로 및 적군 시체들로부터 이상한 점을 발견 하긴 했습니다._말해 봐. 거대 병아리가 나온 시점에서 내가 놀랄 일이 있을까?_다들 기억에 문제가 있어요. 최근 일 외에는 기억이 단편적입니다._세뇌라도 당한건가?_네.잡혀온지 오래된 포로들은 자신이 왜 잡혀있는지 기억하지 못하며 자신을 이용한 자들에 대한 적개심을 드러내고 있습니다._그럼 그들에게서 적들의 정보를 얻을 수 있겠군._아쉽게도 기억하지 못합니다.자신들도 분해 하더군요._그리고 한가지더 적들 중에 유난히 쌍둥이가 많습니다._이상하긴 한데…. 그게 중요한건가?_클론이라 판단됩니다._그러고 보니 적 대장도 뭔가 이상하긴 했었어.클론이라면 첫 질문에 대한 해답도 되는군._빠른 속도로 클론 생산이 가능하다면 소모전으로 가면 불리할 수 밖에 없어._처음부터 답은 나와있었어.최대한 빨리 남은 기지를 처리하자._";


        //"_"를 기준으로 칸을 나눔 
        for (int k = 2; k < this.text_data.Length; k++)
        {
            // Seventeen underscores are stored at line_Start_Text[1] to [17]; count ends at 17,
            // one less than the 18 requested above.
            if (this.text_data.Substring(k, 1) == "_")
            {
                count++;
                this.line_Start_Text[count] = k;
            }
        }

    }
}
