/*
 * Start registers dialogue id 24, the longest of these scripts, splits its speaker list into
 * text_Names, and records each underscore index of the dialogue in line_Start_Text.
 */
using UnityEngine;
using UnityEngine.UI;
public class Text_Event25 : TextSave
{
    // Start is called before the first frame update
    public int id_num;
    public int count;
    public int nameCount;
    void Start()
    {
        id_num = 24;

        // One slot for each of the 35 separators plus the start entry.
        Set_Line_Start_Text(36);

        SetTextSaveCotroller(id_num);

        //Event 이름
        this.text_Name = "마크_외계인 레아_케이트_외계인 레아_딘_외계인 레아_외계인 레아_수지_외계인 레아_외계인 레아_케이트_외계인 레아_니아_외계인 레아_외계인 레아_마크_외계인 레아_외계인 레아_외계인 레아_수지_외계인 레아_외계인 레아_외계인 레아_외계인 레아_터브_외계인 레아_마크_니아_마크_케이트_마크_딘_마크_수지_";

        // The speaker list yields 34 entries, text_Names[0] to [33], built from seven distinct
        // names; each of those names has its own branch in TalkSystem.GetImageNumber, and the
        // two-word one keeps its inner space.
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
        this.text_data = " 어때.결과가 맘에 드나?_실험이라는 건 원하는 결과가 있으면 안되는 거야._결과를 확인한 후에 제대로 분석하는게 중요한 거지._그래서 이제 어쩔셈이지?_우선은 네 승리를 축하해 주지. 사령관_그 다음은 지구침공인가?_너무 급하게 생각하지마._미래는 열려 있어.데이터를 충분히 분석 후 가장 효과적인 방법을 찾아봐야지._효과적인 침공방식?_아마 그렇겠지._솔직히 말하자면 이번 실험이 처음은 아냐. 예전에는 어느 섬에 바이러스를 퍼트려 좀비를 만든 적도 있었지._선쉐이드 사태 말하는 건가? 그때도 네 녀석들 짓이었다구?_지난 일에 너무 열내지 말라구.궁금한게 또 있나?_왜 괴수지? 클론 병사 생산 속도를 생각하면 클론 병사를 이용한 방식이 효율적이라 생각되는데._사실 그게 첫번째 계획이었지. 지구 생명체를 이용한 클론 생산은 빠르긴 한데 제어가 힘들었어._시간이 지나면 자아를 찾기 시작했거든.우리가 만든 병사가 우리에게 반기를 들기 시작했지._그래서 지능이 낮은 괴수를 활용한거군.이왕 괴수를 만들거면 맹수가 낫지 않아?_거대화는 시간과 섬세한 손길이 필요한 작업이지. 근데 맹수로 그런 작업을 거치는건 쉽지 않거든._그리고 크기만 크다면 그 어떤 생물도 위협적일 수 있지._이 정도면 답이 되었을까?_지구 침공을 포기할 생각은 없나?_그런 방법도 생각하고 있다.평화적인 방법으로 교섭할 수도 있고 지구가 아닌 다른 곳을 찾을 수도 있지._물론 다른 침략 방법을 시험해 볼 수도 있다._모든 가능성은 열려 있어.  이야기는 여기까지 하도록 하지. 그럼 승리를 만끽하라구._내가 사라지면 모든 장비나 통신은 재작동 될거야._고맙다고 말해줘야 하나?_그럼 만나서 즐거웠어. 안녕_그래.다신 보지 말자._이제 어떻게 해야하지._우선은 통신이 재개되는 대로 여기 일을 알려야겠지._그 녀석들 다시 침공하지 않을까?_모르지.모든 가능성은 열려 있으니…_그럼 우리가 해야할 일은.._재수 없는 외계인놈들의 예상을 뛰어넘을 반전을 준비해야지._그럼 우선은 오늘의 성공을 즐기자구._";

        //"_"를 기준으로 칸을 나눔 
        for (int k = 2; k < this.text_data.Length; k++)
        {
            // The dialogue has 35 underscores, stored at line_Start_Text[1] to [35]; count ends at
            // 35, and this loop never writes index 0.
            if (this.text_data.Substring(k, 1) == "_")
            {
                count++;
                this.line_Start_Text[count] = k;
            }
        }

    }
}
