/*
 * Holds the values read from one floor row; only the id is fixed at construction, while Ldmbg, CG
 * and LCMC are set afterwards by CBIMDataInterface.InitFloorInfo.
 */
namespace FenleVio.Data
{
    //楼层信息
    class CBimFloorInfo
    {
        //id
        private int m_id;
        //楼栋高度
        private double m_dLdmbg;
        //层高
        private double m_dCG;
        //楼层名称 
        private string m_strLcmc;



        /// <summary>
        /// Ldmbg and CG start at 0, and LCMC stays null until set.
        /// </summary>
        public CBimFloorInfo(int iID)
        {
            m_id = iID;
            m_dLdmbg = 0;
            m_dCG = 0;
        }
        public int FloorID
        {
            get { return m_id; }
        }
        public double Ldmbg
        {
            get { return m_dLdmbg; }
            set { m_dLdmbg = value; }
        }
        public double CG
        {
            get { return m_dCG; }
            set { m_dCG = value; }
        }

        public string LCMC
        {
            get { return m_strLcmc; }
            set { m_strLcmc = value; }
        }
    }
}
