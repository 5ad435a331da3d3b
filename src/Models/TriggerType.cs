namespace President.Models
{
	/// <summary>
	/// ELECTRICITY and WATER are recovery triggers; the SHORTAGE_ members are their opposites.
	/// </summary>
	public enum TriggerType
	{
		NONE,
		SUPPORT,//支援
		PEOPLE,//人数
		ELECTRICITY,//回復
		WATER,//回復
		HAPPENING,//発生
		SHORTAGE_ELECTRICITY,//不足
		SHORTAGE_WATER,//不足
	}
}
