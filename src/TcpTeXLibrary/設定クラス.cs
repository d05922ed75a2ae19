using System;
using System.IO;
using System.Xml.Serialization;

namespace TcpTeXLibrary
{
    /// <summary>
    /// 設定ファイル(設定.xml)の内容
    /// </summary>
    public class 設定クラス
    {
        /// <summary>
        /// ログを記録するか
        /// </summary>
        public bool ログを記録するか;

        /// <summary>
        /// 待ち受けるTCPポート
        /// </summary>
        public int ポート;

        /// <summary>
        /// PDFを書き出すTeXのコマンド
        /// </summary>
        public string TeXコマンド;

        /// <summary>
        /// プログラムのフォルダーの設定ファイルから一度だけ読んだ設定
        /// </summary>
        public static readonly 設定クラス データ = (設定クラス)new XmlSerializer(typeof(設定クラス)).Deserialize(
            new StringReader(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "設定.xml"))));
    }
}
