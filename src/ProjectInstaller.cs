/*
 * Registers the service with Windows at install time: installation tools find this class through
 * RunInstaller, and the constructor builds a process installer that runs the service under the
 * LocalSystem account plus a service installer naming it TcpTeXSvc, then adds both to Installers.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;

namespace TcpTeXServer
{
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        // これは、 Component Designer に必要です。
        private IContainer components;

        // メモ: 以下のプロシージャは Component Designer に必要です。
        // コンポーネント デザイナーを使って変更することができます。
        // コード エディターを使って変更しないでください。
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.ServiceProcessInstaller1 = new System.ServiceProcess.ServiceProcessInstaller();
            this.ServiceInstaller1 = new System.ServiceProcess.ServiceInstaller();
            // 
            // ServiceProcessInstaller1
            // 
            this.ServiceProcessInstaller1.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            this.ServiceProcessInstaller1.Password = null;
            this.ServiceProcessInstaller1.Username = null;
            // 
            // ServiceInstaller1
            // 
            this.ServiceInstaller1.Description = "LaTeX文書からPDFファイルを生成するサービスです。";
            this.ServiceInstaller1.DisplayName = "TcpTeX サービス";
            this.ServiceInstaller1.ServiceName = "TcpTeXSvc";
            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new Installer[] { this.ServiceProcessInstaller1, this.ServiceInstaller1 });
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

        public ProjectInstaller()
        {
            InitializeComponent();
        }

        private System.ServiceProcess.ServiceProcessInstaller ServiceProcessInstaller1;

        /// <summary>
        /// This ServiceName must stay equal to the one メインクラス sets in its own InitializeComponent.
        /// </summary>
        private System.ServiceProcess.ServiceInstaller ServiceInstaller1;
    }
}
