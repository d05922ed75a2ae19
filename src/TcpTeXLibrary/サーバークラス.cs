/*
 * Runs a TCP server that turns each received LaTeX document into a PDF and sends it back on the
 * same connection. Starting opens the listener and launches one background thread that accepts
 * clients and serves them one after another. Each document is compiled in its own temporary folder
 * with the configured TeX command. Stopping closes the listener, which ends that thread, and every
 * message goes through the logging delegate given to the constructor.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace TcpTeXLibrary
{
    /// <summary>
    /// TCPでLaTeX文書を受け取り、PDFファイルを返すサーバー
    /// </summary>
    public class サーバークラス
    {
        private readonly 共通クラス.ログを出力するデリゲート ログ;
        private TcpListener リスナー;

        public サーバークラス(共通クラス.ログを出力するデリゲート ログ)
        {
            this.ログ = ログ;
        }

        /// <summary>
        /// 設定のポートで待ち受けを始める
        /// </summary>
        public void 開始する()
        {
            リスナー = new TcpListener(IPAddress.Any, 設定クラス.データ.ポート);
            リスナー.Start();
            ログ("開始しました。ポート " + 設定クラス.データ.ポート);
            // Because this is a background thread, it does not keep the process alive on its own.
            new Thread(受け付ける) { IsBackground = true }.Start();
        }

        /// <summary>
        /// 待ち受けを止める
        /// </summary>
        public void 停止する()
        {
            // Stopping the listener makes the blocked AcceptTcpClient throw, and the accept loop
            // then returns.
            リスナー.Stop();
            ログ("停止しました。");
        }

        /// <summary>
        /// 接続を一つずつ受け付ける。待ち受けが止まると終わる
        /// </summary>
        private void 受け付ける()
        {
            while (true)
            {
                TcpClient クライアント;
                try
                {
                    クライアント = リスナー.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    // Clients are served one at a time on this single thread, so a long TeX run
                    // delays the next connection.
                    using (クライアント)
                        PDFを返す(クライアント.GetStream());
                }
                catch (Exception ex)
                {
                    // A failure with one client is only logged, and the loop goes on accepting.
                    ログ("エラー: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// 受け取った文書を一時フォルダーでTeXにかけ、できたPDFを返す
        /// </summary>
        private void PDFを返す(NetworkStream ストリーム)
        {
            string フォルダー = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(フォルダー);
            try
            {
                // CopyTo reads until the client shuts down its sending side, so everything sent
                // becomes the document.
                using (var ファイル = File.Create(Path.Combine(フォルダー, "文書.tex")))
                    ストリーム.CopyTo(ファイル);
                var 情報 = new ProcessStartInfo(設定クラス.データ.TeXコマンド, "-interaction=batchmode 文書.tex")
                {
                    WorkingDirectory = フォルダー,
                    UseShellExecute = false
                };
                // This waits for TeX to finish, with no time limit.
                using (var プロセス = Process.Start(情報))
                    プロセス.WaitForExit();
                string PDF = Path.Combine(フォルダー, "文書.pdf");
                // When TeX makes no PDF, nothing is written back, so the client gets an empty
                // reply once the connection closes.
                if (File.Exists(PDF) == false)
                {
                    ログ("PDFができませんでした。");
                    return;
                }
                byte[] 内容 = File.ReadAllBytes(PDF);
                ストリーム.Write(内容, 0, 内容.Length);
                ログ("PDFを送りました。" + 内容.Length + "バイト");
            }
            finally
            {
                // This runs even when a step above throws, and removes the folder along with all
                // TeX output.
                Directory.Delete(フォルダー, true);
            }
        }
    }
}
