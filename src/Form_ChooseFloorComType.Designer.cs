namespace FenleVio
{
    partial class Form_ChooseFloorComType
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.treeFloor = new System.Windows.Forms.TreeView();
            this.treeComtype = new System.Windows.Forms.TreeView();
            this.buttonSelAll = new System.Windows.Forms.Button();
            this.buttonNoSelAll = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCen = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeFloor
            // 
            this.treeFloor.CheckBoxes = true;
            this.treeFloor.Location = new System.Drawing.Point(6, 20);
            this.treeFloor.Name = "treeFloor";
            this.treeFloor.Size = new System.Drawing.Size(160, 237);
            this.treeFloor.TabIndex = 0;
            // 
            // treeComtype
            // 
            this.treeComtype.CheckBoxes = true;
            this.treeComtype.Location = new System.Drawing.Point(6, 20);
            this.treeComtype.Name = "treeComtype";
            this.treeComtype.Size = new System.Drawing.Size(169, 266);
            this.treeComtype.TabIndex = 1;
            this.treeComtype.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeComtype_AfterCheck);
            // 
            // buttonSelAll
            // 
            this.buttonSelAll.Location = new System.Drawing.Point(6, 264);
            this.buttonSelAll.Name = "buttonSelAll";
            this.buttonSelAll.Size = new System.Drawing.Size(75, 23);
            this.buttonSelAll.TabIndex = 2;
            this.buttonSelAll.Text = "全选";
            this.buttonSelAll.UseVisualStyleBackColor = true;
            this.buttonSelAll.Click += new System.EventHandler(this.buttonSelAll_Click);
            // 
            // buttonNoSelAll
            // 
            this.buttonNoSelAll.Location = new System.Drawing.Point(91, 264);
            this.buttonNoSelAll.Name = "buttonNoSelAll";
            this.buttonNoSelAll.Size = new System.Drawing.Size(75, 23);
            this.buttonNoSelAll.TabIndex = 2;
            this.buttonNoSelAll.Text = "全不选";
            this.buttonNoSelAll.UseVisualStyleBackColor = true;
            this.buttonNoSelAll.Click += new System.EventHandler(this.buttonNoSelAll_Click);
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(88, 305);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 3;
            this.buttonOk.Text = "确定";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCen
            // 
            this.buttonCen.Location = new System.Drawing.Point(188, 305);
            this.buttonCen.Name = "buttonCen";
            this.buttonCen.Size = new System.Drawing.Size(75, 23);
            this.buttonCen.TabIndex = 3;
            this.buttonCen.Text = "取消";
            this.buttonCen.UseVisualStyleBackColor = true;
            this.buttonCen.Click += new System.EventHandler(this.buttonCen_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.treeFloor);
            this.groupBox1.Controls.Add(this.buttonSelAll);
            this.groupBox1.Controls.Add(this.buttonNoSelAll);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(169, 296);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "选择楼层";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.treeComtype);
            this.groupBox2.Location = new System.Drawing.Point(188, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(179, 296);
            this.groupBox2.TabIndex = 5;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "选择构件类型";
            // 
            // Form_ChooseFloorComType
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(369, 331);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.buttonCen);
            this.Controls.Add(this.buttonOk);
            this.MaximizeBox = false;
            this.Name = "Form_ChooseFloorComType";
            this.Text = "导出范围";
            this.Load += new System.EventHandler(this.InitTree);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TreeView treeFloor;
        private System.Windows.Forms.TreeView treeComtype;
        private System.Windows.Forms.Button buttonSelAll;
        private System.Windows.Forms.Button buttonNoSelAll;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCen;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
    }
}
