/*
 * Declares a serializable definition type that adds nothing to Def<AttributeDef>.
 */
namespace President.Models.Defs
{
	[StaticSerializable]
	public class AttributeDef : Def<AttributeDef>, IStaticSerializable
	{
	}
}
