using System.Drawing;
using System.Windows.Forms;

namespace FenleVio.Logic
{
    /// <summary>
    /// 进度提示窗口（非模态）：创建时显示，SetProgressInfo更新当前信息，CloseProcess关闭。
    /// </summary>
    class CProgressDlg_Control
    {
        //进度信息
        public class CProgressInfo
        {
            public string m_strMsgInfo = "";
        }

        private Form m_ProgressForm;
        private Label m_LabelInfo;

        public CProgressDlg_Control()
        {
            m_LabelInfo = new Label();
            m_LabelInfo.Dock = DockStyle.Fill;
            m_LabelInfo.TextAlign = ContentAlignment.MiddleCenter;

            m_ProgressForm = new Form();
            m_ProgressForm.Text = "导入进度";
            m_ProgressForm.ClientSize = new Size(360, 80);
            m_ProgressForm.FormBorderStyle = FormBorderStyle.FixedDialog;
            // With no control box the user cannot close the dialog. Only CloseProcess closes it.
            m_ProgressForm.ControlBox = false;
            m_ProgressForm.ShowInTaskbar = false;
            m_ProgressForm.StartPosition = FormStartPosition.CenterScreen;
            m_ProgressForm.Controls.Add(m_LabelInfo);
            // Show is modeless, so the constructor returns at once and the caller keeps running.
            m_ProgressForm.Show();
        }

        public void SetProgressInfo(CProgressInfo progressInfo)
        {
            m_LabelInfo.Text = progressInfo.m_strMsgInfo;
            // 导入在界面线程上进行，立即重绘才能看到新信息
            m_ProgressForm.Refresh();
        }

        public void CloseProcess()
        {
            // Closing a form that was opened with Show disposes it. SetProgressInfo must not be
            // called after this.
            m_ProgressForm.Close();
        }
    }
}
