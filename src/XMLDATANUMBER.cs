/// <summary>
/// Two data sets indexed from zero: UnitData zero, BossData one.
/// </summary>
public enum XMLDATANUMBER
{
	UnitData, BossData
}
