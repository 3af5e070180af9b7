/*
 * Start registers dialogue id 23, parses 24 speaker entries into text_Names, and stores the
 * dialogue's 24 separator indices in line_Start_Text[1] to [24].
 */
using UnityEngine;
using UnityEngine.UI;
public class Text_Event24 : TextSave
{
    // Start is called before the first frame update
    public int id_num;
    public int count;
    public int nameCount;
    void Start()
    {
        id_num = 23;

        // One slot for each of the 24 separators plus the start entry.
        Set_Line_Start_Text(25);

        SetTextSaveCotroller(id_num);

        //Event 이름
        this.text_Name = "레아_분대장_레아_레아_분대장_레아_분대장_레아_레아_분대장_외계인 레아_분대장_외계인 레아_외계인 레아_분대장_외계인 레아_외계인 레아_외계인 레아_분대장_분대장_외계인 레아_분대장_분대장_외계인 레아_";

        // Only underscores split the names, so a two-word name keeps its inner space;
        // TalkSystem.GetImageNumber has a branch for that exact text, space included. Three
        // different names appear across the 24 slots, text_Names[0] to [23].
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
        this.text_data = " 대단해. 사령관. 드디어 마지막 비밀기지군. 자아가 있는 인간은 예상보다 훨씬 뛰어나군._갑자기 무슨 소리지?_클론과 큰 차이도 없을텐데 괴수를 보유한 클론보다 우세하다니_역시 자유 의지의 힘인가?_너… 갑자기 적의 입장에서 이야기 하는것 같은데.. 괜찮은거야?_생각보다 눈치가 빠르군._뭐냐. 너._이제 진실을 말해 주도록 하지._전에 말해준것과 같이 이 섬에서 일어나는 모든 일은 시뮬레이션이야. 지구를 침공하기 위한 모의 실험._지구 침공? 하하… 정말 외계인이라도 된다는 거냐._정답이다._도데체 왜 지금까지 도와준거지?_그건 너 역시 내가 만든 체스판 위의 체스말이었으니,_테스트를 위해 적절히 움직일 필요가 있었으니까._어이가 없군. 그래서 결론은 뭐지?_결론은 아직 나지 않았어. 결론은 네게 달렸지._네가 이긴다면 원래 계획대로 지구침공은 힘들다는 것이고,_네가 실패한다면 이 방식대로 지구 전체를 침공하게 되겠지._결국 내가 해야할 일은 변하지 않는군._왜 이런 이야기를 해주는 거지._그동안 내 실험에 열심히 참가해 준 보답이라고 생각해._너무 고마워서 눈물이 다 나는군._그래. 그럼 제대로 보여주도록 하지. 네가 얼마나 인간을 과소평가했는지 알려줄께._그럼 열심히 해봐. 사령관._";

        //"_"를 기준으로 칸을 나눔 
        for (int k = 2; k < this.text_data.Length; k++)
        {
            // The scan starts at index 2, so the leading space and the first character are
            // skipped, and count finishes at 24.
            if (this.text_data.Substring(k, 1) == "_")
            {
                count++;
                this.line_Start_Text[count] = k;
            }
        }

    }
}
