/*
 * Dialog for choosing floors and component types. On Load, InitTree centres the form, adds one
 * top-level floor node per entry of CBIMDataInterface.Instance().FloorInfoArr, then reads
 * component types from an XML file beside the assembly and hangs them under one root, grouped by
 * the hundreds of their ComType. Checking a node in the component tree pushes its state down to
 * its children and up to its ancestors. OK gathers the checked leaf nodes of both trees into
 * FloorIdArr and ComTypeArr and closes with DialogResult.OK; Cancel only closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace FenleVio
{
    public partial class Form_ChooseFloorComType : Form
    {
        /// <summary>
        /// Filled only by buttonOk_Click, which appends to it without clearing it first.
        /// </summary>
        private List<int> m_iFloorAry;               //楼层id集合
        private List<int> m_iComtypeAry;             //构建类型集合
        /// <summary>
        /// Flat list in XML order: each entry followed by its children; the tree is built from this
        /// list.
        /// </summary>
        private List<TreeNodeData_ComType> m_ComTypeDataList;   //构件名称和构件开头的构件类型
        private List<TreeNodeData_Floor> m_FloorDataList;       //楼层项目id和楼层名称

        public Form_ChooseFloorComType()
        {
            m_iFloorAry = new List<int>();
            m_iComtypeAry = new List<int>();
            m_ComTypeDataList = new List<TreeNodeData_ComType>();
            m_FloorDataList = new List<TreeNodeData_Floor>();


            InitializeComponent();
        }

        /// <summary>
        /// Returns the form's own list object, so it can be read after the dialog closes.
        /// </summary>
        public List<int> FloorIdArr
        {
            get { return m_iFloorAry; }
        }

        public List<int> ComTypeArr
        {
            get { return m_iComtypeAry; }
        }
        /// <summary>
        /// 全选所有楼层
        /// </summary>
        private void buttonSelAll_Click(object sender, EventArgs e)
        {
            //遍历所有节点 全选
            foreach(TreeNode floorNode in treeFloor.Nodes)
            {
                // Only top-level nodes are touched; the floor tree is built flat, so this covers
                // every floor.
                floorNode.Checked = true;
            }
        }
        /// <summary>
        /// 全不选所有楼层
        /// </summary>
        private void buttonNoSelAll_Click(object sender, EventArgs e)
        {
            //遍历所有节点 全不选
            foreach (TreeNode floorNode in treeFloor.Nodes)
            {
                floorNode.Checked = false;
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            List<TreeNode> floorNodeList = new List<TreeNode>();
            // The floor tree has no nested nodes, so every checked floor node counts as a checked
            // leaf.
            GetAllCheckedTree(treeFloor, ref floorNodeList);
            TreeNodeData_Floor floorInfo;
            foreach (TreeNode floorNode in floorNodeList)
            {
                // InitTree tags every floor node with a TreeNodeData_Floor.
                floorInfo = (TreeNodeData_Floor)floorNode.Tag;
                m_iFloorAry.Add(floorInfo.FloorId);
            }
            {
                List<TreeNode> comTypeNodeList = new List<TreeNode>();
                GetAllCheckedTree(treeComtype, ref comTypeNodeList);
                TreeNodeData_ComType comTypeInfo;
                foreach(TreeNode comTypeNode in comTypeNodeList)
                {
                    // Every leaf but the untagged root has a TreeNodeData_ComType Tag. The root is
                    // a leaf when no entry reached it (all ComTypes below 100), and is passed over.
                    if (comTypeNode.Tag == null)
                        continue;
                    comTypeInfo = (TreeNodeData_ComType)comTypeNode.Tag;
                    m_iComtypeAry.Add(comTypeInfo.ComType);
                }
                // Setting DialogResult before Close lets the caller's ShowDialog return OK.
                DialogResult = DialogResult.OK;
                this.Close();
            }


            
        }

        private void buttonCen_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void InitTree(object sender, EventArgs e)
        {
            this.CenterToScreen();

            //构建楼层树
            int iFloorProId;
            string strFloorName;
            for (int i = 0; i < CBIMDataInterface.Instance().FloorInfoArr.Count; i++ )
            {
                iFloorProId = CBIMDataInterface.Instance().FloorInfoArr[i].FloorID;
                strFloorName = CBIMDataInterface.Instance().FloorInfoArr[i].LCMC;
                TreeNodeData_Floor floorInfo = new TreeNodeData_Floor(strFloorName, iFloorProId);
                m_FloorDataList.Add(floorInfo);
                TreeNode floorNode = new TreeNode();
                floorNode.Text = strFloorName;
                // The tag is the object just appended, so the node and the list share it.
                floorNode.Tag = m_FloorDataList[m_FloorDataList.Count - 1];
                treeFloor.Nodes.Add(floorNode);
            }
            //还要构建构建类型树
            ReadXml();
            // With no XML entries the component tree stays empty and OK collects no types.
            if (m_ComTypeDataList.Count == 0)
                return;

            TreeNode comtypeNode = new TreeNode();
            comtypeNode.Text = "所有构件";
            treeComtype.Nodes.Add(comtypeNode);
            // Starts at 0, so leading entries whose ComType is below 100 go under the starting
            // groupNode, which is never added to the tree, and are not shown.
            int iGroupType = 0;
            TreeNode groupNode = new TreeNode();
            for (int i = 0; i < m_ComTypeDataList.Count; i++)
            {
                string strComTypeName = m_ComTypeDataList[i].ComTypeName;
                // Integer division drops the last two digits: 205 belongs to group 200. Only the
                // current group is compared, so entries 100, 101, 200, 201 give top-level nodes
                // 100 and 200 with one child each, and a hundred that comes back later starts a
                // new top-level node.
                if (iGroupType == (m_ComTypeDataList[i].ComType / 100) * 100)
                {
                    if (groupNode != null )
                    {
                        TreeNode subNode = new TreeNode();
                        subNode.Text = strComTypeName;
                        subNode.Tag = m_ComTypeDataList[i];
                        groupNode.Nodes.Add(subNode);
                    }
                }
                else
                {
                    // A new hundred makes this entry a child of the root and the parent of the
                    // entries that follow in the same hundred.
                    iGroupType = (m_ComTypeDataList[i].ComType / 100) * 100;
                    TreeNode childNode = new TreeNode();
                    childNode.Text = strComTypeName;
                    childNode.Tag = m_ComTypeDataList[i];
                    comtypeNode.Nodes.Add(childNode);
                    groupNode = childNode;
                }
            }
            // Shows the group nodes under the root when the form opens.
            comtypeNode.Expand();

        }

        /// <summary>
        /// Loads "界面数据\GJTypeTree.xml" under the assembly folder. With XmlResolver set to null, no
        /// external resources are fetched. A missing file makes Load throw. An empty root element
        /// gives false. Otherwise every child named BaseFloor adds its entries, and true is
        /// returned; InitTree does not read the result.
        /// </summary>
        public Boolean ReadXml()
        {
            string sData = "";
            Common.Unit.GetSysDataPath(out sData);
            string xmlpath = sData + "\\界面数据\\GJTypeTree.xml";

            XmlDocument xmlDoc = new XmlDocument(); 
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlpath);
            XmlElement root = xmlDoc.DocumentElement;
            if (root.IsEmpty)
            {
                return false;
            }

            for (XmlNode pnode = root.FirstChild; pnode != null; pnode = pnode.NextSibling)
            {
                string pName = pnode.Name;
                if (pName == "BaseFloor")
                {
                    LoadComtypeXml(pnode);
                }
            }
            return true;

        }

        /// <summary>
        /// Reads two levels, each node and its children, taking its Name, ComName and ComType
        /// attributes. Nesting is not kept: both levels go into the same flat list.
        /// </summary>
        private void LoadComtypeXml(XmlNode node)
        {
            for (XmlNode current = node.FirstChild; current != null; current = current.NextSibling)
            {
                string sComName = GetXmlNodeAttri(current, "ComName");
                string sComTypeName = GetXmlNodeAttri(current, "Name");
                string sComType = GetXmlNodeAttri(current, "ComType");
                int typeValue;
                // TryParse sets typeValue to 0 when ComType is missing or not a number.
                int.TryParse(sComType, out typeValue);

                TreeNodeData_ComType treeNodeData = new TreeNodeData_ComType(sComTypeName, sComName, typeValue);
                m_ComTypeDataList.Add(treeNodeData);

                for (XmlNode subnode = current.FirstChild; subnode != null; subnode = subnode.NextSibling)
                {
                    sComName = GetXmlNodeAttri(subnode, "ComName");
                    sComTypeName = GetXmlNodeAttri(subnode, "Name");
                    sComType = GetXmlNodeAttri(subnode, "ComType");
                    int.TryParse(sComType, out typeValue);
                    TreeNodeData_ComType subNodeData = new TreeNodeData_ComType(sComTypeName, sComName, typeValue);
                    m_ComTypeDataList.Add(subNodeData);
                }
            }
        }

        /// <summary>
        /// 获取节点属性值.
        /// </summary>
        private string GetXmlNodeAttri(XmlNode node, string strSec)
        {
            // A missing attribute gives an empty string, not null.
            XmlNode sectionInfo = node.Attributes.GetNamedItem(strSec);
            if (sectionInfo == null)
            {
                return "";
            }
            return sectionInfo.InnerText;
        }

        #region  treeview 事件的操作
        /// <summary>
        /// 子节点全部设置.
        /// </summary>
        private void CheckAllChildNodes(TreeNode treeNode, bool nodeChecked)
        {
            // Setting Checked from code raises AfterCheck with Action Unknown, which
            // treeComtype_AfterCheck ignores, so this does not set off further propagation.
            foreach (TreeNode childNode in treeNode.Nodes)
            {
                childNode.Checked = nodeChecked;
                if (childNode.Nodes.Count > 0)
                {
                    this.CheckAllChildNodes(childNode, nodeChecked);
                }
            }
        }

        /// <summary>
        /// 检查父节点是否选择.
        /// </summary>
        private void CheckParentNodes(TreeNode treeNode)
        {
            // Root nodes stop the walk. An unchecked parent becomes checked as soon as one sibling
            // is checked. A checked parent stays checked while any sibling is, and is cleared only
            // when the scan reaches the last sibling without finding one. Each change then moves
            // one level up.
            if (treeNode.Level > 0)
            {
                for (int i = 0; i < treeNode.Parent.GetNodeCount(false); i++)
                {
                    if (!treeNode.Parent.Checked)//如果父节点没有选择 
                    {
                        if (treeNode.Parent.Nodes[i].Checked)
                        {
                            treeNode.Parent.Checked = true;//父节点设置选择
                            CheckParentNodes(treeNode.Parent);//检查父亲的父亲
                            return;
                        }

                    }
                    else //父节点有选中
                    {
                        if (treeNode.Parent.Nodes[i].Checked)
                        {
                            CheckParentNodes(treeNode.Parent);
                            return;
                        }
                        else
                        {
                            //全不选择
                            if (i == treeNode.Parent.GetNodeCount(false) - 1 && !treeNode.Parent.Nodes[i].Checked)
                            {
                                treeNode.Parent.Checked = false;//父节点设置不选择
                                CheckParentNodes(treeNode.Parent);//检查父亲的父亲
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// at treeview select event.
        /// </summary>
        private void treeComtype_AfterCheck(object sender, TreeViewEventArgs e)
        {
            //Tree点击事件
            //实现子节点的全部同步选择
            if (e.Action != TreeViewAction.Unknown)
            {
                // Only changes made by the user get here; a node with children passes its state
                // down and then updates its ancestors, and a leaf only updates its ancestors.
                if (e.Node.Level > 0)//不是根节点 
                {
                    if (e.Node.Nodes.Count > 0 && e.Node.Parent.Nodes.Count > 0)//此节点有子节点同时也有兄弟节点
                    {
                        this.CheckAllChildNodes(e.Node, e.Node.Checked);
                        this.CheckParentNodes(e.Node);
                    }
                    else if (e.Node.Nodes.Count > 0)
                    {
                        this.CheckAllChildNodes(e.Node, e.Node.Checked);
                    }
                    else if (e.Node.Nodes.Count == 0)
                    {
                        this.CheckParentNodes(e.Node);
                    }
                }
                else//根节点的选择
                {
                    // Checking the root checks or clears the whole component tree.
                    CheckAllChildNodes(e.Node, e.Node.Checked);
                }
            }
        }

        /// <summary>
        /// 获取节点下所有选中的叶子节点
        /// </summary>
        protected bool GetAllChecked_TreeNode(TreeNode curTreeNode, ref List<TreeNode> checkedTreeNode)
        {
            // Returns false for null or a leaf, so the caller decides whether to add that node
            // itself. For other nodes, only checked leaves are collected: a checked group with
            // children A checked and B unchecked adds A alone.
            if (curTreeNode == null)
            {
                return false;
            }
            if (curTreeNode.Nodes.Count.Equals(0))
            {
                return false;
            }
            foreach (TreeNode subTreeNode in curTreeNode.Nodes)
            {
                if (!GetAllChecked_TreeNode(subTreeNode, ref checkedTreeNode))//没有子节点
                {
                    if (subTreeNode.Checked)
                    {
                        checkedTreeNode.Add(subTreeNode);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 获取树下选中节点的所有子节点
        /// </summary>
        protected bool GetAllCheckedTree(TreeView treeView, ref List<TreeNode> checkedTreeNode)
        {
            // Returns false and adds nothing for a null or empty tree; top-level leaves are added
            // here when checked, and deeper leaves through GetAllChecked_TreeNode.
            if (treeView == null)
            {
                return false;
            }
            if (treeView.Nodes.Count.Equals(0))
            {
                return false;
            }
            //检测treeview控件所有父一级节点
            foreach (TreeNode curTreeNode in treeView.Nodes)
            {
                //如果当前节点没有子节点
                if (!GetAllChecked_TreeNode(curTreeNode, ref checkedTreeNode))
                {
                    if (curTreeNode.Checked)
                    {
                        checkedTreeNode.Add(curTreeNode);
                    }
                }
            }
            return true;
        }
        #endregion
    }
}
