/*
 * Registers a fixed 5-line dialogue under id 27 in Start, with speakers and line offsets split on
 * '_'.
 */
using UnityEngine;

public class Text_Event28 : TextSave
{
    public int id_num;
    public int count = 0;
    public int nameCount = 0;

    private void Start()
    {
        id_num = 27;

        // 6 slots hold offset 0 plus the 5 recorded underscore positions.
        Set_Line_Start_Text(6);
        SetTextSaveCotroller(id_num);

        text_Name = "레아_분대장_레아_분대장_레아_";

        for (int i = 0; i < text_Name.Length; i++)
        {
            if (text_Name.Substring(i, 1) != "_")
            {
                text_Names[nameCount] += text_Name[i];
            }
            else if (text_Name.Substring(i, 1) == "_")
            {
                nameCount++;
            }
        }
        
        this.text_data = " 더 이상 피해를 입으면 복구도 힘들어요.";
        this.text_data += "_나도 최선을 다하고 있어. 너무 몰아 세우지 말라고.";
        this.text_data += "_최선으로는 부족합니다.";
        this.text_data += "_모든 공격을 막아내든, 아니면 도시 복구를 해서든 상태를 악화시키진 않을께.";
        this.text_data += "_네.꼭 그래주세요.";
        // This lone '_' closes the last line, so Update finds a separator after it and ends the
        // dialogue.
        this.text_data += "_";
        
        for (int i = 2; i < text_data.Length; i++)
        {
            if (this.text_data.Substring(i, 1) == "_")
            {
                count += 1;
                line_Start_Text[count] = i;
            }
        }
    }
}
