/*
 * Spawns one ChiceMercenarys entry under this transform for every msData record in the customer
 * data, fills its sprites, use flag and level text, then reorders the entries so higher msLevel
 * values come first.
 */
using System.Collections.Generic;
using UnityEngine;

public class AddContents : MonoBehaviour {

	public Sprite[] sprite;
	public ChiceMercenarys mercenary;
	public ChoiceData_M choiceData;

	public Vector2[] arrLevel;
	private List<ChiceMercenarys> m_Case;
	private int size;

	void Start () {
		m_Case = new List<ChiceMercenarys>();

		size = Singleton<UserData>._instence.customerData.msData.Count;
		arrLevel = new Vector2[size];
		for(int i = 0 ; i < size; i++)
		{
			ChiceMercenarys m = Instantiate(mercenary, transform);
			m.SetScroll(transform);
			// Sprites come from indexes msCount and msCount + 6, so the sprite array needs more
			// than msCount + 6 elements for the largest msCount.
			m.SetNum(i , choiceData, sprite[Singleton<UserData>._instence.customerData.msData[i].msCount], //키
				Singleton<UserData>._instence.customerData.msData[i].msCount, // 스프라이트 카운트
				Singleton<UserData>._instence.customerData.msData[i].use, //사용
				sprite[Singleton<UserData>._instence.customerData.msData[i].msCount + 6]); // 스프라이트
			m_Case.Add(m);
		}
		for(int i = 0 ; i < size; i++)
		{
			arrLevel[i].y = i;
			arrLevel[i].x = Singleton<UserData>._instence.customerData.msData[i].msLevel;
			m_Case[i].SetLevel(arrLevel[i].x.ToString());
		}

		BuubleSort();
	}

	void BuubleSort()
	{
		Vector2 tmp;
		{
			for(int i = 0; i < size; i++)
			{
				for(int j = 0; j < size - 1; j++)
				{
					if(arrLevel[j].x < arrLevel[j+1].x)
					{
						tmp = arrLevel[j];
						arrLevel[j] = arrLevel[j+1];
						arrLevel[j+1] = tmp;
					}
				}
			}
		}
		// Moving each entry to the front, starting from the lowest level, leaves the highest
		// first: levels 3, 7, 5 end as entries 1, 2, 0.
		for(int i = size - 1 ; i >= 0; --i)
		{
			m_Case[(int)arrLevel[i].y].transform.SetAsFirstSibling();
		}
	}
}
