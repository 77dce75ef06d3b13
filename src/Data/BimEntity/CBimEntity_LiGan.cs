/*
 * Reads a vertical scaffold tube's insertion point, pad insertion point and height. It also writes
 * the pad thickness and side length into static fields shared by all instances.
 */
using Autodesk.Revit.DB;
using FenleVio.Common;

namespace FenleVio.Data.BimEntity
{
    /// <summary>
    /// 脚手架立杆: 插入点, 垫板插入点, 立杆高度(毫米); 垫板厚度和边长为静态值, 取最近读入的立杆的值
    /// </summary>
    class CBimEntity_LiGan : CBimEntity
    {
        //木垫板厚度
        public static double dblMuDbanHd = 0;
        //木垫板边长
        public static double dblMuDbanCK = 0;

        protected XYZ m_InterPt;
        protected XYZ m_DbInsertPt;
        protected double m_dLgHeight;

        public XYZ InterPt
        {
            get { return m_InterPt; }
        }

        public XYZ DbInsertPt
        {
            get { return m_DbInsertPt; }
        }

        public double GetLgHeight()
        {
            return m_dLgHeight;
        }

        protected override bool ReadEntityInfo(CBimAccess_SimFloor_ParmMap parmMap)
        {
            // The reads run in order and stop at the first failure. The static pad values are
            // passed by ref, so each read that succeeds overwrites them for every instance. The
            // value left behind comes from the latest element that got that far.
            return base.ReadEntityInfo(parmMap)
                && parmMap.GetAsXYZ(m_iObjId, (int)BimDetailParm.DetailParmKey.eParmKeyXYZ_Jsj_InsertPt, ref m_InterPt)
                && parmMap.GetAsXYZ(m_iObjId, (int)BimDetailParm.DetailParmKey.eParmKeyXYZ_LG_DbInsertPt, ref m_DbInsertPt)
                && parmMap.GetAsFloat(m_iObjId, (int)BimDetailParm.DetailParmKey.eParmKeyDouble_GHeightSelf, ref m_dLgHeight)
                && parmMap.GetAsFloat(m_iObjId, (int)BimDetailParm.DetailParmKey.eParmKeyDouble_Lg_DblMuDbanHd, ref dblMuDbanHd)
                && parmMap.GetAsFloat(m_iObjId, (int)BimDetailParm.DetailParmKey.eParmKeyDouble_Lg_DblMuDbanCK, ref dblMuDbanCK);
        }
    }
}
