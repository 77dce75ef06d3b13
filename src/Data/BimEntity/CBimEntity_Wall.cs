/*
 * Reads a wall element as the first segment of its centreline polyline, plus the bottom and top
 * heights at both ends.
 */
using FenleVio.Common;
using FenleVio.Geo;

namespace FenleVio.Data.BimEntity
{
    /// <summary>
    /// 墙: 中心线(第一段), 起点/终点的底标高和顶标高(毫米, 从所在楼层的标高量起); 门窗按墙的句柄找到墙
    /// </summary>
    class CBimEntity_Wall : CBimEntity
    {
        protected CBimBorder m_WallBorder;
        protected double m_dStartDi;
        protected double m_dStartDing;
        protected double m_dEndDi;
        protected double m_dEndDing;

        public CBimBorder WallBorder
        {
            get { return m_WallBorder; }
        }

        public double GetStartDiBg()
        {
            return m_dStartDi;
        }

        public double GetStartDingBg()
        {
            return m_dStartDing;
        }

        public double GetEndDiBg()
        {
            return m_dEndDi;
        }

        public double GetEndDingBg()
        {
            return m_dEndDing;
        }

        protected override bool ReadEntityInfo(CBimAccess_SimFloor_ParmMap parmMap)
        {
            // centerLine is created by ReadPLine, so it is only used after that call succeeds.
            CPmDbPLine centerLine = null;
            if (!base.ReadEntityInfo(parmMap) || !ReadPLine(parmMap, BimDetailParm.DetailParmKey.eParmKeyRefence_CenterLine, ref centerLine))
            {
                return false;
            }
            // At least one segment exists after a successful read; any later segments are ignored.
            m_WallBorder = centerLine.BorderArr[0];
            // All four heights are required, and the start and end values may differ. For example,
            // bottom 0 and top 3000 at the start with top 3600 at the end gives a top edge that
            // rises along the wall.
            return parmMap.GetAsFloat(m_iObjId, (int)BimDetailParm.DetailParmKey.eParmKeyDouble_StartDi, ref m_dStartDi)
                && parmMap.GetAsFloat(m_iObjId, (int)BimDetailParm.DetailParmKey.eParmKeyDouble_StartDing, ref m_dStartDing)
                && parmMap.GetAsFloat(m_iObjId, (int)BimDetailParm.DetailParmKey.eParmKeyDouble_EndDi, ref m_dEndDi)
                && parmMap.GetAsFloat(m_iObjId, (int)BimDetailParm.DetailParmKey.eParmKeyDouble_EndDing, ref m_dEndDing);
        }
    }
}
