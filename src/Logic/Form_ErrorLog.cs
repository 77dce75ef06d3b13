/*
 * Shows the import error log as a tree in a Windows Forms dialog. When the form loads it takes two
 * index-aligned lists from the CBimErrorMsgOpr singleton, one of error categories and one of
 * messages. For each of five categories, in a fixed order, it adds a root node with one child per
 * message of that category. Categories with no entry get no node, and if none of the five has an
 * entry a single completion node is shown instead; the tree is then fully expanded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using FenleVio.Common;
using System.Drawing;
namespace FenleVio.Logic
{
    //日志显示界面
    public class Form_ErrorLog : Form
    {
        /// <summary>
        /// Category of each logged error; entry i belongs to the message at m_ErrInfoArr[i]. Both
        /// lists are filled by GetErrorInfo when the form loads.
        /// </summary>
        private List<CBimErrorMsgOpr.BimErrorMode> m_ErrModeArr;

        private List<string> m_ErrInfoArr;

        private IContainer components;
        private TreeView treeView_Info;
        private GroupBox groupBox_Info;

        public Form_ErrorLog()
        {
            InitializeComponent();
        }

        private void Form_ErrorLog_Load(object sender, EventArgs e)
        {
            CenterToScreen();
            // Both lists must be filled before the Build calls below, which read them by index.
            CBimErrorMsgOpr.Instance().GetErrorInfo(ref m_ErrModeArr, ref m_ErrInfoArr);
            // Each Build call runs on its own, so every category that has errors gets its root,
            // not just the first one found.
            bool bNoError = true;

            if (BuildDataBaseError())
                bNoError = false;
            if (BuildFloorError())
                bNoError = false;  
            if (BuildFamilyError())
                bNoError = false;
            if (BuildComponentError())
                bNoError = false;
            if (BuildAxisError())
                bNoError = false;
            if (bNoError)
            {
                treeView_Info.Nodes.Add("数据导入完成。");
            }

            treeView_Info.ExpandAll();
        }

        /// <summary>
        /// Adds the eErr_ImportDataBase group only if that category appears in the list, and
        /// reports whether it did; the other four Build methods follow the same pattern with their
        /// own category and heading.
        /// </summary>
        private bool BuildDataBaseError()
        {
            var bimErrType = CBimErrorMsgOpr.BimErrorMode.eErr_ImportDataBase;
            if (!CheckHasError(bimErrType))
                return false;

            var rootNode = new TreeNode();
            rootNode.Text = "导入数据错误";
            treeView_Info.Nodes.Add(rootNode);
            AddChildNode(ref rootNode, bimErrType);

            return true;
        }

        private bool BuildFloorError()
        {
            var bimErrType = CBimErrorMsgOpr.BimErrorMode.eErr_ImportFloor;
            if (!CheckHasError(bimErrType))
                return false;

            var rootNode = new TreeNode();
            rootNode.Text = "导入楼层错误";
            treeView_Info.Nodes.Add(rootNode);
            AddChildNode(ref rootNode, bimErrType);

            return true;
        }

        private bool BuildFamilyError()
        {
            var bimErrType = CBimErrorMsgOpr.BimErrorMode.eErr_ImportFamily;
            if (!CheckHasError(bimErrType))
                return false;

            var rootNode = new TreeNode();
            rootNode.Text = "导入族信息错误";
            treeView_Info.Nodes.Add(rootNode);
            AddChildNode(ref rootNode, bimErrType);

            return true;
        }

        private bool BuildComponentError()
        {
            var bimErrType = CBimErrorMsgOpr.BimErrorMode.eErr_ImportGJ;
            if (!CheckHasError(bimErrType))
                return false;

            var rootNode = new TreeNode();
            rootNode.Text = "导入构件信息错误";
            treeView_Info.Nodes.Add(rootNode);
            AddChildNode(ref rootNode, bimErrType);

            return true;
        }

        private bool BuildAxisError()
        {
            var bimErrType = CBimErrorMsgOpr.BimErrorMode.eErr_ImportAxis;
            if (!CheckHasError(bimErrType))
                return false;

            var rootNode = new TreeNode();
            rootNode.Text = "导入轴网错误";
            treeView_Info.Nodes.Add(rootNode);
            AddChildNode(ref rootNode, bimErrType);

            return true;
        }

        /// <summary>
        /// Linear scan; an empty list gives false, and repeated categories make no difference.
        /// </summary>
        private bool CheckHasError(CBimErrorMsgOpr.BimErrorMode bimErrorMode)
        {
            foreach (var bimErrType in m_ErrModeArr)
            {
                if (bimErrorMode == bimErrType)
                    return true;
            }
            return false;
        }

        private bool AddChildNode(ref TreeNode rootNode, 
            CBimErrorMsgOpr.BimErrorMode bimErrorMode)
        {
            // Walks both lists with one index, so they must be the same length. A message is added
            // for every position whose category matches, in list order: categories [Floor, Axis,
            // Floor] put the first and third messages under the floor root.
            for (int iIndex = 0; iIndex < m_ErrModeArr.Count; iIndex++)
            {
                if (m_ErrModeArr[iIndex] == bimErrorMode)
                {
                    rootNode.Nodes.Add(m_ErrInfoArr[iIndex]);
                }
            }
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the tree inside the group box and hooks Load to Form_ErrorLog_Load, which is what
        /// fills the tree when the form is shown.
        /// </summary>
        private void InitializeComponent()
        {
            this.treeView_Info = new TreeView();
            this.groupBox_Info = new GroupBox();
            this.groupBox_Info.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeView_Info
            // 
            this.treeView_Info.Location = new Point(10, 20);
            this.treeView_Info.Name = "treeView_Info";
            this.treeView_Info.Size = new Size(630, 409);
            this.treeView_Info.TabIndex = 0;
            // 
            // groupBox_Info
            // 
            this.groupBox_Info.Controls.Add(this.treeView_Info);
            this.groupBox_Info.Location = new Point(2, 2);
            this.groupBox_Info.Name = "groupBox_Info";
            this.groupBox_Info.Size = new Size(651, 441);
            this.groupBox_Info.TabIndex = 1;
            this.groupBox_Info.TabStop = false;
            this.groupBox_Info.Text = "日志信息";
            // 
            // Form_ErrorLog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(654, 443);
            this.Controls.Add(this.groupBox_Info);
            this.MaximizeBox = false;
            this.Name = "Form_ErrorLog";
            this.ShowIcon = false;
            this.Text = "蓝桥BIM日志";
            this.Load += new EventHandler(this.Form_ErrorLog_Load);
            this.groupBox_Info.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
