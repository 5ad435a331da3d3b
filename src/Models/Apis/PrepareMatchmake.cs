using President.Networking;

namespace President.Models.Apis {
    /// <summary>
    /// マルチプレイのマッチメイキング用API
    /// </summary>
    [EntryPoint("/multi-plays/prepare", "トーナメントへの参加状況、WebSocketの接続状況を取得")]
    public class PrepareMatchmake : Api<MsgMultiSettingModel> {
    }
}
