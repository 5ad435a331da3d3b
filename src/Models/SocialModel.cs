/*
 * Holds a user's chosen model id (1 by default), clothing colour and skin colour, plus a birth
 * date; the ids are stored as XorInt and read or written as plain ints.
 */
namespace President.Models
{
	using System;

	public class SocialModel : ModelBase
	{
		/// <summary>
		/// Not marked as a serialized field, unlike the three ids.
		/// </summary>
		private DateTime m_birth;

		public DateTime birth
		{
			get { return m_birth; }
			set { m_birth = value; }
		}

		[SerializableField( "id", "選択しているモデルID" )]
		private XorInt m_modelId = 1;

		public int modelId
		{
			get { return m_modelId; }
			set { m_modelId = value; }
		}

		[SerializableField( "clothVariationNum", "選択しているカラーの種類" )]
		private XorInt m_colorId;

		public int colorId
		{
			get { return m_colorId; }
			set { m_colorId = value; }
		}

		[SerializableField( "skinVariationNum", "選択しているカラーの種類" )]
		private XorInt m_colorSkinId;

		public int colorSkinId
		{
			get { return m_colorSkinId; }
			set { m_colorSkinId = value; }
		}
	}
}
