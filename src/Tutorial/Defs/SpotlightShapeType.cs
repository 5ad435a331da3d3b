namespace President.Tutorial.Defs {
	/// <summary>
	/// For CIRCLE, [0] and [1] need different values, or both drawn positions sit on top of each
	/// other.
	/// </summary>
	public enum SpotlightShapeType {
		DEFAULT,//d [0]のパラメータとして存在する
		CIRCLE, //c 円を描く　[0]と[1]に別の値を入れないと位置が重なって気づかれる
		QUAD,   //q
	}
}
