namespace TcpTeXLibrary
{
    /// <summary>
    /// サービスとライブラリで共通の定義
    /// </summary>
    public class 共通クラス
    {
        /// <summary>
        /// ログを出力するデリゲート
        /// </summary>
        public delegate void ログを出力するデリゲート(string 内容);
    }
}
