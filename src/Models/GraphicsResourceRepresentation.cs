using System.Text.RegularExpressions;

namespace President.Models
{
	/// <summary>
	/// The sprite family of a building, read from one sprite name such as "CB_pd_house1_001". The
	/// three digits at the end pick the picture: 001 faces lower left, 002 is the rotated one,
	/// and 100 is added for the low-quality set; a road numbers its 16 connections 001 to 016 and
	/// keeps its material at 000.
	/// </summary>
	public class GraphicsResourceRepresentation : IObjSerializable, IObjDeserializable
	{
		static readonly Regex s_index = new Regex("_[0-9]{3}$");

		private string m_name;

		public GraphicsResourceRepresentation()
		{
		}

		public GraphicsResourceRepresentation(string name)
		{
			m_name = name;
		}

		/// <summary>
		/// The name without its picture number.
		/// </summary>
		string baseName {
			get { return m_name == null ? string.Empty : s_index.Replace(m_name, string.Empty); }
		}

		string WithIndex(int index, bool isLower)
		{
			return string.Format("{0}_{1:D3}", baseName, index + (isLower ? 100 : 0));
		}

		public string GetName(bool rotation, bool isLower)
		{
			return WithIndex(rotation ? 2 : 1, isLower);
		}

		/// <summary>
		/// The picture facing lower left, used for icons.
		/// </summary>
		public string lowerLeftName { get { return GetName(false, false); } }

		/// <summary>
		/// connectivity has one bit for each side with a road, 0 to 15.
		/// </summary>
		public string GetRoadName(int connectivity, bool isLower)
		{
			return WithIndex(connectivity + 1, isLower);
		}

		public string GetRoadMaterialName(bool isLower)
		{
			return WithIndex(0, isLower);
		}

		void IObjDeserializable.Deserialize(SerializationContext ctx, IDeserializationRoot o)
		{
			m_name = o.isNull ? null : o.stringValue;
		}

		object IObjSerializable.Serialize(SerializationContext ctx)
		{
			return m_name;
		}

		public override string ToString()
		{
			return m_name;
		}
	}
}
