/*
 * Read-only records put in TreeNode.Tag by Form_ChooseFloorComType. TreeNodeData_ComType keeps an
 * entry's Name, ComName and numeric ComType from the XML; the dialog groups the tree by the
 * ComType hundreds and returns the ComType values. TreeNodeData_Floor keeps a floor's name and id.
 * Note the constructor order: the name comes before the id.
 */
using System.Windows.Forms;



namespace FenleVio
{
    //构件类型，构件名称
    public class TreeNodeData_ComType
    {
        protected string m_sComName;
        protected string m_sComTypeName;
        protected int m_iComtype;

        public TreeNodeData_ComType( string sComTypeName, string sComName, int iComType)
        {
            m_sComTypeName = sComTypeName;
            m_sComName = sComName;
            m_iComtype = iComType;
        }

        public string ComTypeName
        {
            get { return m_sComTypeName; }
        }

        public string ComName
        {
            get { return m_sComName; }
        }

        public int ComType
        {
            get { return m_iComtype; }
        }
    }

    //楼层，楼层id
    public class TreeNodeData_Floor 
    {
        protected int m_iFloorId;
        protected string m_strLcmc;

        public TreeNodeData_Floor( string sLcmc, int iFloorId)
        {
            m_strLcmc = sLcmc;
            m_iFloorId = iFloorId;
        }

        public string Lcmc
        {
            get { return m_strLcmc; }
        }

        public int FloorId
        {
            get { return m_iFloorId; }
        }

    }

}
