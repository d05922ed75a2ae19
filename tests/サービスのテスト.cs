/*
 * Tests the Windows service from start to finish. It starts the service by invoking its non-public
 * OnStart through reflection, sends LaTeX to the configured port, and stops it. It then checks the
 * replies, the refused connection after stopping, and the lines the run added to today's log file.
 * A further test checks how the installer registers the service.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceProcess;
using System.Text;
using TcpTeXLibrary;
using Xunit;

namespace TcpTeXServer.Tests
{
    public class サービスのテスト
    {
        /// <summary>
        /// 文書を送り、送信側を閉じて返事を受け取る
        /// </summary>
        private static byte[] 送る(string 文書)
        {
            using (var クライアント = new TcpClient("localhost", 設定クラス.データ.ポート))
            {
                byte[] 内容 = Encoding.UTF8.GetBytes(文書);
                クライアント.GetStream().Write(内容, 0, 内容.Length);
                // Shutting down the send side ends the server's read of the document; without it,
                // both sides would keep waiting.
                クライアント.Client.Shutdown(SocketShutdown.Send);
                var 返事 = new MemoryStream();
                クライアント.GetStream().CopyTo(返事);
                return 返事.ToArray();
            }
        }

        private static void 呼ぶ(メインクラス サービス, string 名前, params object[] 引数)
        {
            typeof(メインクラス).GetMethod(名前, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(サービス, 引数);
        }

        /// <summary>
        /// The log path is fixed once, when the class loads: a file named by today's date in a
        /// "log" subfolder of the test process's folder.
        /// </summary>
        private static string ログ = Path.Combine(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName),
            "log", DateTime.Now.ToString("yyyyMMdd") + ".log");

        private static long ログの長さ()
        {
            // A missing file counts as length zero, so the starting offset still works before the
            // first write.
            return File.Exists(ログ) ? new FileInfo(ログ).Length : 0;
        }

        [Fact]
        public void 開始し文書をPDFにしてログを記録し停止する()
        {
            設定クラス.データ.ログを記録するか = true;
            long 前 = ログの長さ();
            var サービス = new メインクラス();
            呼ぶ(サービス, "OnStart", new object[] { new string[0] });
            Assert.Equal("%PDF", Encoding.ASCII.GetString(送る(@"\documentclass{article}\begin{document}Hi\end{document}").Take(4).ToArray()));
            // A document with no body makes no PDF, so the reply must be empty.
            Assert.Empty(送る(@"\documentclass{article}"));
            呼ぶ(サービス, "OnStop");
            Assert.Throws<SocketException>(() => new TcpClient("localhost", 設定クラス.データ.ポート));
            // Skipping the bytes that were already there keeps only the lines this run appended.
            string[] 行 = Encoding.UTF8.GetString(File.ReadAllBytes(ログ).Skip((int)前).ToArray()).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            // The expected messages are start, sent, no PDF and stop, in that order.
            Assert.Equal(4, 行.Length);
            // Each line must begin with colon-separated digit groups followed by " : ".
            Assert.All(行, l => Assert.Matches(@"^\d{1,2}:\d\d:\d\d:\d{4} : ", l));
            Assert.Contains("PDFを送りました", 行[1]);
            Assert.Contains("PDFができませんでした", 行[2]);
        }

        [Fact]
        public void ログを記録しない設定では何も書かない()
        {
            設定クラス.データ.ログを記録するか = false;
            long 前 = ログの長さ();
            var サービス = new メインクラス();
            呼ぶ(サービス, "OnStart", new object[] { new string[0] });
            呼ぶ(サービス, "OnStop");
            // With logging turned off, starting and stopping must leave the file size unchanged.
            Assert.Equal(前, ログの長さ());
        }

        [Fact]
        public void インストーラーがサービスをLocalSystemで登録する()
        {
            Assert.True(typeof(ProjectInstaller).GetCustomAttribute<RunInstallerAttribute>().RunInstaller);
            var 登録 = new ProjectInstaller().Installers;
            Assert.Equal("TcpTeXSvc", 登録.OfType<ServiceInstaller>().Single().ServiceName);
            Assert.Equal(ServiceAccount.LocalSystem, 登録.OfType<ServiceProcessInstaller>().Single().Account);
        }
    }
}
