
namespace President.Models.Defs {
	// マス目が持つ効果範囲参照タイプ
	public enum EffectRangeType {
		/// <summary>
		/// CROSS is 0 and so the default value.
		/// </summary>
		CROSS,//十字
		RECT,//方形
	}
}
