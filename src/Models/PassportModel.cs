/*
 * Holds a serialized passport choice: a set flag, a passport id, and cloth and skin variation
 * numbers. The numbers are stored as XorInt and read or written as plain ints through casts, so
 * callers never handle XorInt directly.
 */
using UnityEngine;

namespace President.Models
{
public class PassportModel :ModelBase
{
	[SerializableField("isSetPassport")]
	protected bool
		m_isSetPassport = false;

	[SerializableField("passportId")]
	protected XorInt m_passportId = 1;

	[SerializableField("clothVariationNum")]
	protected XorInt m_variationNum = 0;

	[SerializableField("skinVariationNum")]
	protected XorInt m_skinVariationNum = 0;

	public bool isSetPassport
	{
		get{ return m_isSetPassport; }
		set{ m_isSetPassport = value; }
	}

	public int passportId
	{
		get{ return (int)m_passportId; }
		set{ m_passportId = (XorInt)value; }
	}

	public int variationNum
	{
		get{ return (int)m_variationNum; }
		set{ m_variationNum = (XorInt)value; }
	}
	public int skinVariationNum
	{
		get{ return (int)m_skinVariationNum; }
		set{ m_skinVariationNum = (XorInt)value; }
	}

	public PassportModel()
	{ }
	public PassportModel(int id)
	{
		m_passportId = id;
	}

	/// <summary>
	/// Chains to the id constructor first, so the id is assigned before the two variation numbers.
	/// </summary>
	public PassportModel(int id, int clothVariation, int skinVariation): this(id)
	{
		m_variationNum = clothVariation;
		m_skinVariationNum = skinVariation;
	}
}

}
