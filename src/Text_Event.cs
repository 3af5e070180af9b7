/*
 * Loads dialogue number num from EventManager into the TextSave tables and registers it under id
 * num - 1. Both names and text are split on '_'. Each underscore in event_ID moves to the next
 * name slot, and each underscore in event_Content from index 2 on records where the following line
 * begins.
 */
using UnityEngine;

public class Text_Event : TextSave 
{
    public int id_num;
    public int count = 0;
    public int nameCount = 0;
    EventData eventData;
    bool c;
    public void GetEventText(int num)
    {
        count = 0;
        nameCount = 0;
        id_num = num - 1;
        this.SetTextSaveCotroller(id_num);
        eventData = Singleton<EventManager>._instence.GetEventText(num);
        SetText();
    }

    private void SetText()
    {
        this.Set_Line_Start_Text(eventData.lineCount);

        text_Name = eventData.event_ID;

        for (int i = 0; i < text_Name.Length; i++)
        {
            if (text_Name.Substring(i, 1) != "_")
            {
                // Slots start null, and appending a char to a null string yields a one-character
                // string.
                text_Names[nameCount] += text_Name[i];
            }
            else if (text_Name.Substring(i, 1) == "_")
            {
                nameCount++;
            }
        }

        this.text_data = eventData.event_Content;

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
