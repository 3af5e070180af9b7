/*
 * Holds one dialogue's text, with lines separated by '_', plus per-line speaker names and start
 * offsets. It registers itself by id with a TextSaveCotroller.
 */
using UnityEngine;

public class TextSave : MonoBehaviour
{
    //읽어낼 텍스트
    public string text_Name;
    public string text_data;

    public string[] text_Names;
    public int[] line_Start_Text;

    public TextSaveCotroller textSaveCotroller;

    public string Get_TextData()
    {
        return text_data;
    }

    public string Get_TextName()
    {
        return text_Name;
    }

    public void Set_Line_Start_Text(int count)
    {
        // Replaces both tables with count fresh entries, so allocation must come before parsing
        // fills them.
        line_Start_Text = new int[count];
        text_Names = new string[count];
    }

    public void SetTextSaveCotroller(int id)
    {
        if(textSaveCotroller == null)
        {
            textSaveCotroller = GetComponent<TextSaveCotroller>();
        }
        textSaveCotroller.Add_textSave(id, this);
    }
}
