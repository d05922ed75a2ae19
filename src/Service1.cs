/*
 * Hosts the TeX server as a Windows service: Main hands one メインクラス to ServiceBase.Run, the
 * constructor creates a サーバークラス with ログがあった as its log callback, and OnStart and OnStop forward to
 * the server's 開始する and 停止する. When the settings enable it, log text is appended to a per-day file
 * in a log folder beside the executable.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;

namespace TcpTeXServer
{
    [DesignerGenerated()]
    public class メインクラス : System.ServiceProcess.ServiceBase
    {
        #region  Windows フォーム デザイナで生成されたコード 

        public メインクラス() : base()
        {
            // The server is built before InitializeComponent, so it exists by the time OnStart
            // runs; ログがあった is handed over as the callback the server reports log text through.
            サーバー = new TcpTeXLibrary.サーバークラス(ログがあった);
            InitializeComponent();
        }

        private TcpTeXLibrary.サーバークラス サーバー;

        // Windows フォーム デザイナで必要です。
        private System.ComponentModel.IContainer components;

        // メモ : 以下のプロシージャは、Windows.Forms クラス コンポーネント デザイナで必要
        // です。
        // 変更するには、 Windows.Forms クラス コンポーネント デザイナを使用してください。 
        // コード エディタは使用しないでください。
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.ServiceName = "TcpTeXSvc";
        }

        #endregion

        /// <summary>
        /// サービス開始時の動作
        /// </summary>
        protected override void OnStart(string[] args)
        {
            サーバー.開始する();
        }

        /// <summary>
        /// サービス停止時の動作
        /// </summary>
        protected override void OnStop()
        {
            サーバー.停止する();
        }

        /// <summary>
        /// ログ出力あったとき
        /// </summary>
        private void ログがあった(string 内容)
        {
            // Returns before touching the disk when logging is turned off in the shared settings.
            if (TcpTeXLibrary.設定クラス.データ.ログを記録するか == false)
                return;
            string ログフォルダー = Path.Combine(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName), "log");
            if (Directory.Exists(ログフォルダー) == false)
                Directory.CreateDirectory(ログフォルダー);
            DateTime 現在 = DateAndTime.Now;
            // One file per day, named by year, month and day digits, so messages go to a new file
            // after local midnight.
            string パス = Path.Combine(ログフォルダー, string.Format("{0:yyyyMMdd}.log", 現在));
            // Each entry looks like "9:05:07:1234 : text" plus CRLF; AppendAllText creates the
            // file on the first write of the day.
            File.AppendAllText(パス, 現在.ToString("H:mm:ss:ffff") + " : " + 内容 + "\r\n");
        }

        /// <summary>
        /// このアプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [MTAThread()]
        [DebuggerNonUserCode()]
        public static void Main()
        {
            var ServicesToRun = new ServiceBase[] { new メインクラス() };
            ServiceBase.Run(ServicesToRun);
        }

        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                    components.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }
}
