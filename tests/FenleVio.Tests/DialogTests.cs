/*
 * Drives the floor and component-type chooser and the import log window through their private
 * controls, which are reached by reflection, and checks what the windows show and return. The
 * chooser test opens the sample model first, then presses buttons and clicks tree nodes, and reads
 * FloorIdArr and ComTypeArr after OK. The log test starts from a reset state and adds entries to
 * the shared CBimErrorMsgOpr singleton before each new Form_ErrorLog is shown.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using FenleVio.Common;
using FenleVio.Logic;

namespace FenleVio.Tests
{
    // 选择楼层和构件类型; 导入日志
    public class DialogTests
    {
        /// <summary>
        /// Reads a private instance field by its name. A misspelt name makes GetField return null,
        /// so the GetValue call throws and the test fails instead of reading nothing.
        /// </summary>
        static T Field<T>(Form form, string sName)
        {
            return (T)form.GetType().GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>
        /// Returns only the texts of the given level of nodes, in tree order. Child nodes are not
        /// included.
        /// </summary>
        static string[] Texts(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        /// <summary>Checks a node as a mouse click does, so the form's AfterCheck handler cascades.</summary>
        static void Click(Form form, TreeNode node, bool bChecked)
        {
            node.Checked = bChecked;
            // The handler is called directly with ByMouse as the action, the same action a real
            // click reports. It is looked up by its private method name, so renaming it in the
            // form breaks this helper. The node's own TreeView is passed as the sender.
            form.GetType().GetMethod("treeComtype_AfterCheck", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form, new object[] { node.TreeView, new TreeViewEventArgs(node, TreeViewAction.ByMouse) });
        }

        [Fact]
        public void ChooseFloorComType_TreesSelectAllAndCascade()
        {
            TestModel.Open(TestModel.BuildSample());
            // The expected floor and type texts below come from the sample model opened above.
            using (var form = new Form_ChooseFloorComType())
            {
                // Show creates the form's handles and raises its Load event before any tree is
                // read.
                form.Show();
                TreeView treeFloor = Field<TreeView>(form, "treeFloor");
                TreeNode root = Field<TreeView>(form, "treeComtype").Nodes[0];
                // "2~3" is one node. Its floor id is 2, as the FloorIdArr check at the end shows.
                Assert.Equal(new[] { "1", "2~3" }, Texts(treeFloor.Nodes));
                Assert.Equal("所有构件", root.Text);
                Assert.Equal(new[] { "梁", "柱", "墙", "板", "门窗", "脚手架" }, Texts(root.Nodes));

                Field<Button>(form, "buttonSelAll").PerformClick();
                Assert.All(treeFloor.Nodes.Cast<TreeNode>(), n => Assert.True(n.Checked));
                Field<Button>(form, "buttonNoSelAll").PerformClick();
                Assert.All(treeFloor.Nodes.Cast<TreeNode>(), n => Assert.False(n.Checked));

                // 勾选一组: 子节点随之勾选, 根节点也勾选; 取消其中唯一勾选的子节点, 组随之取消
                TreeNode wallGroup = root.Nodes[2];
                // Index 2 is the wall group "墙". Checking it cascades down to its four leaves and
                // up to the root.
                Click(form, wallGroup, true);
                Assert.True(root.Checked);
                Assert.All(wallGroup.Nodes.Cast<TreeNode>(), n => Assert.True(n.Checked));
                Click(form, root.Nodes[3], true);
                Click(form, root.Nodes[3].Nodes[1], false);
                // Index 3 is the slab group. The group stays checked while one of its two children
                // is still checked.
                Assert.True(root.Nodes[3].Checked);
                Click(form, root.Nodes[3].Nodes[0], false);
                Assert.False(root.Nodes[3].Checked);

                // Setting Checked here skips the cascade helper because floor nodes have no
                // children.
                treeFloor.Nodes[1].Checked = true;
                Field<Button>(form, "buttonOk").PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal(new[] { 2 }, form.FloorIdArr);
                // Only checked leaves are returned: the four wall leaves. The slab group has no
                // checked child left, and the root and group nodes add no type of their own.
                Assert.Equal(new[] { 301, 302, 303, 304 }, form.ComTypeArr);
            }
        }

        /// <summary>
        /// Each top-level node becomes "text:child1|child2". A node without children ends in a bare
        /// colon, which is why the empty log reads "数据导入完成。:".
        /// </summary>
        static string[] ShowLog()
        {
            using (var form = new Form_ErrorLog())
            {
                form.Show();
                return Field<TreeView>(form, "treeView_Info").Nodes.Cast<TreeNode>()
                    .Select(n => n.Text + ":" + string.Join("|", Texts(n.Nodes))).ToArray();
            }
        }

        [Fact]
        public void ErrorLog_GroupsByKindInFixedOrder_OrSaysDone()
        {
            TestModel.Reset();
            // With no entries, the window shows a single "done" node that has no children.
            Assert.Equal(new[] { "数据导入完成。:" }, ShowLog());

            CBimErrorMsgOpr.Instance().AddErrorInfo(CBimErrorMsgOpr.BimErrorMode.eErr_ImportAxis, "a1");
            CBimErrorMsgOpr.Instance().AddFamilyErrorInfo(null, "f1");
            CBimErrorMsgOpr.Instance().AddErrorInfo(CBimErrorMsgOpr.BimErrorMode.eErr_ImportFloor, "l1");
            CBimErrorMsgOpr.Instance().AddErrorInfo(CBimErrorMsgOpr.BimErrorMode.eErr_ImportAxis, "a2");
            // Entries were added in the order axis, family, floor, axis. The window groups them by
            // kind in the fixed order floor, family, axis, and both axis entries share one node in
            // the order they were added. The family entry added with a null first argument still
            // appears under its kind.
            Assert.Equal(new[] { "导入楼层错误:l1", "导入族信息错误:f1", "导入轴网错误:a1|a2" }, ShowLog());
        }
    }
}
