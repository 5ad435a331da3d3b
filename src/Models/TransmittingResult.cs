namespace President.Models
{
	/// <summary>
	/// NONE is 0 and means the request is allowed; every other member except DUMMY is a reason for
	/// refusal.
	/// </summary>
	public enum TransmittingResult
	{
		NONE,			//許可
		EXIST,      	//失敗:対象アイテムが存在した
		TRANSMITTING, 	//失敗:お狩り中
		DUMMY,
	}
}
