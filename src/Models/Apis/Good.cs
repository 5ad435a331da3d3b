/*
 * Sends a good to one user, posting the ID set through userId (zero until set) and reading an
 * UpdateModel.
 */
using UnityEngine;
using President.Networking;
using President;

namespace President.Models.Apis
{
	/// <summary>
	/// グッド処理
	/// </summary>
	[EntryPoint("/users/good")]
	public class Good : Api<UpdateModel>
	{
		//取得したいユーザーのID
		[PostParam("userId")]
		protected int m_userId;
	
		public int userId
        {
			get {
    	    	return m_userId;
			}
			set {
				m_userId = value;
			}
		}
	}
}
