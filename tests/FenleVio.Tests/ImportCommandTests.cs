/*
 * Runs PmInputCommand.Execute on a document opened from the shipped template, while a WinForms
 * timer polls the open forms every 100 ms and passes each visible, not yet answered form to the
 * supplied answer function. A form counts as answered once that function returns true, and forms
 * it declines are offered again on later ticks. One test cancels the first file dialog and expects
 * no links. The other answers both file dialogs with paths, selects all floors and types, records
 * the log window's text, and checks the saved per-floor files, the links in the main file and the
 * logged family failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using FenleVio.Common;
using FenleVio.Logic;

namespace FenleVio.Tests
{
    // 命令按Revit的方式运行, 对话框由定时器应答
    public class ImportCommandTests
    {
        /// <summary>
        /// Runs the command on a project opened from the shipped template while a timer answers each
        /// dialog that opens: answer returns true once it has dealt with the form.
        /// </summary>
        static Result RunCommand(Func<Form, bool> answer, out Document activeDoc)
        {
            string sDir = Path.GetDirectoryName(typeof(PmInputCommand).Assembly.Location);
            var uiapp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
            activeDoc = uiapp.OpenAndActivateDocument(Path.Combine(sDir, "Template", "DefaultCHSCHS.rte")).Document;
            // Answered forms are remembered so a form still visible while it closes is not
            // answered twice.
            var doneSet = new HashSet<Form>();
            using (var timer = new Timer { Interval = 100 })
            {
                // A Windows Forms timer ticks on the UI thread through the message loop, so it
                // fires while the command's modal dialogs are pumping messages inside Execute.
                timer.Tick += (s, e) =>
                {
                    // OpenForms is copied first, because answering can close a form and change the
                    // collection during the loop.
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (form.Visible && !doneSet.Contains(form) && answer(form))
                            doneSet.Add(form);
                    }
                };
                timer.Start();
                string sMessage = "";
                return new PmInputCommand().Execute(new ExternalCommandData(uiapp), ref sMessage, new ElementSet());
            }
        }

        /// <summary>Types a path into a file dialog and presses its Open or Save button.</summary>
        static bool AnswerFileDialog(Form form, string sPath)
        {
            Control[] ctrlArr = form.Controls.Cast<Control>().ToArray();
            Control label = ctrlArr.FirstOrDefault(c => c.Text == "File name:");
            Button button = ctrlArr.OfType<Button>().FirstOrDefault(b => b.Text == "Open" || b.Text == "Save");
            // A form without both controls is not a file dialog. Returning false leaves it to be
            // offered again.
            if (label == null || button == null)
                return false;
            // The file-name box is the combo box whose top lies within 12 px of the label's top.
            // First throws if there is none.
            ctrlArr.First(c => c.GetType() == typeof(ComboBox) && Math.Abs(c.Top - label.Top) < 12).Text = sPath;
            button.PerformClick();
            return true;
        }

        static T Field<T>(Form form, string sName)
        {
            return (T)form.GetType().GetField(sName, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
        }

        [Fact]
        public void Execute_CancelledFileDialog_EndsQuietly()
        {
            TestModel.Reset();
            var titleArr = new List<string>();
            Document activeDoc;
            Result result = RunCommand(form =>
            {
                titleArr.Add(form.Text);
                Button cancel = form.Controls.OfType<Button>().FirstOrDefault(b => b.Text == "Cancel");
                // A form without a Cancel button is not answered, and it stays unmarked.
                cancel?.PerformClick();
                return cancel != null;
            }, out activeDoc);

            Assert.Equal(Result.Succeeded, result);
            // Only the open-file dialog appeared, so cancelling it ends the command before any
            // other window is shown.
            Assert.Equal(new[] { "请选择要导入的蓝桥BIM文件" }, titleArr);
            Assert.Empty(new FilteredElementCollector(activeDoc).OfClass(typeof(RevitLinkInstance)).ToElements());
        }

        [Fact]
        public void Execute_AllFloorsAndTypes_SavesFloorsLinksThemAndShowsLog()
        {
            string sModelPath = TestModel.BuildSample();
            // The save dialog receives "<folder>.rvt". The checks below expect a folder of that
            // name that holds 0.rvt, 1.rvt and Main.rvt.
            string sOutFolder = Path.Combine(TestModel.NewFolder(), "Model");
            TestModel.Reset();
            var logArr = new List<string>();
            Document activeDoc;
            Result result = RunCommand(form =>
            {
                if (form.Text == "请选择要导入的蓝桥BIM文件")
                    return AnswerFileDialog(form, sModelPath);
                if (form.Text == "请选择Revit文件保存位置")
                    return AnswerFileDialog(form, sOutFolder + ".rvt");
                if (form is Form_ChooseFloorComType)
                {
                    // Select-all checks every floor. Each type leaf is then checked directly,
                    // without the cascade handler, before OK is pressed.
                    Field<Button>(form, "buttonSelAll").PerformClick();
                    foreach (TreeNode node in Field<TreeView>(form, "treeComtype").Nodes[0].Nodes)
                        foreach (TreeNode leaf in node.Nodes)
                            leaf.Checked = true;
                    Field<Button>(form, "buttonOk").PerformClick();
                    return true;
                }
                if (form is Form_ErrorLog)
                {
                    foreach (TreeNode node in Field<TreeView>(form, "treeView_Info").Nodes)
                        logArr.Add(node.Text + ": " + string.Join(" | ", node.Nodes.Cast<TreeNode>().Select(n => n.Text)));
                    // Closing the log window lets Execute return.
                    form.Close();
                    return true;
                }
                // Any other window, such as the progress window, is left alone.
                return false;
            }, out activeDoc);

            Assert.Equal(Result.Succeeded, result);
            // 每个楼层记录一个文件, 全部链接进 Main.rvt
            Assert.True(File.Exists(Path.Combine(sOutFolder, "0.rvt")));
            Assert.True(File.Exists(Path.Combine(sOutFolder, "1.rvt")));
            // Each floor file is linked once into the active document.
            Assert.Equal(2, new FilteredElementCollector(activeDoc).OfClass(typeof(RevitLinkInstance)).ToElements().Count);
            string sMain = File.ReadAllText(Path.Combine(sOutFolder, "Main.rvt"));
            Assert.Contains("RevitLinkInstance", sMain);
            string sFloor1 = File.ReadAllText(Path.Combine(sOutFolder, "0.rvt"));
            foreach (string sKind in new[] { "Wall", "Floor", "Opening", "FamilyInstance", "Grid", "Level" })
                Assert.Contains("element " + sKind + " ", sFloor1);
            // M1's block lists its name, type and level, followed by a host line, which shows the
            // door was placed into a wall.
            Assert.Matches(@"name M1_900\*2100\n  type \d+\n  level \d+\n  host ", sFloor1);
            // 样例中故意的错误: KL3 的矢量号 10112 没有族样板
            Assert.Contains(logArr, s => s.StartsWith("导入族信息错误") && s.Contains("系统族缺少:10112"));
        }
    }
}
