/*
 * Reads a column element's placement: insertion point, direction vector, optional mirror flag, and
 * bottom and top elevations. CBimEntity_AnZhu extends this reading.
 */
using Autodesk.Revit.DB;
using FenleVio.Common;

namespace FenleVio.Data.BimEntity
{
    /// <summary>
    /// 柱: 插入点, 绘制方向, 镜像, 底/顶标高(相对本层标高, 毫米)
    /// </summary>
    class CBimEntity_Pole : CBimEntity
    {
        protected XYZ m_InterPt;
        protected XYZ m_VerX;
        protected bool m_bMirror;
        protected double m_dBottomBG;
        protected double m_dTopBG;

        public XYZ InterPt
        {
            get { return m_InterPt; }
        }

        public XYZ VerX
        {
            get { return m_VerX; }
        }

        public bool Mirror
        {
            get { return m_bMirror; }
        }

        public double GetTopBG()
        {
            return m_dTopBG;
        }

        public double GetBottomBG()
        {
            return m_dBottomBG;
        }

        protected override bool ReadEntityInfo(CBimAccess_SimFloor_ParmMap parmMap)
        {
            if (!base.ReadEntityInfo(parmMap))
            {
                return false;
            }
            int iMirror = 0;
            // The mirror flag is optional: when the key is missing, iMirror stays 0 and the pole
            // is not mirrored. Any non-zero value means mirrored.
            parmMap.GetAsInteger(m_iObjId, (int)BimDetailParm.DetailParmKey.eParmKeyInt_Mirror, ref iMirror);
            m_bMirror = (iMirror != 0);
            // The point, direction and both elevations are required, and they are read in that
            // order until the first missing one.
            return parmMap.GetAsXYZ(m_iObjId, (int)BimDetailParm.DetailParmKey.eParmKeyXYZ_BasePt, ref m_InterPt)
                && parmMap.GetAsXYZ(m_iObjId, (int)BimDetailParm.DetailParmKey.eParmKeyXYZ_VctX, ref m_VerX)
                && parmMap.GetAsFloat(m_iObjId, (int)BimDetailParm.DetailParmKey.eParmKeyDouble_StartBGSelf, ref m_dBottomBG)
                && parmMap.GetAsFloat(m_iObjId, (int)BimDetailParm.DetailParmKey.eParmKeyDouble_EndBGSelf, ref m_dTopBG);
        }
    }
}
