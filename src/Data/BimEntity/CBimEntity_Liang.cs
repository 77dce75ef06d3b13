/*
 * Reads a beam element as the first segment of its centreline polyline, plus its start and end
 * elevations.
 */
using FenleVio.Common;
using FenleVio.Geo;

namespace FenleVio.Data.BimEntity
{
    /// <summary>
    /// 梁: 中心线(第一段), 起点/终点标高(相对本层标高, 毫米)
    /// </summary>
    class CBimEntity_Liang : CBimEntity
    {
        protected CBimBorder m_LiangBorder;
        protected double m_dStartDbg;
        protected double m_dEndDbg;

        public CBimBorder LiangBorder
        {
            get { return m_LiangBorder; }
        }

        public double GetStartDbg()
        {
            return m_dStartDbg;
        }

        public double GetEndDbg()
        {
            return m_dEndDbg;
        }

        protected override bool ReadEntityInfo(CBimAccess_SimFloor_ParmMap parmMap)
        {
            CPmDbPLine centerLine = null;
            if (!base.ReadEntityInfo(parmMap) || !ReadPLine(parmMap, BimDetailParm.DetailParmKey.eParmKeyRefence_CenterLine, ref centerLine))
            {
                return false;
            }
            // A successfully read polyline has at least two points, so there is always at least
            // one segment; any further segments are ignored.
            m_LiangBorder = centerLine.BorderArr[0];
            // Both elevations are required; a missing one fails the beam.
            return parmMap.GetAsFloat(m_iObjId, (int)BimDetailParm.DetailParmKey.eParmKeyDouble_StartBGSelf, ref m_dStartDbg)
                && parmMap.GetAsFloat(m_iObjId, (int)BimDetailParm.DetailParmKey.eParmKeyDouble_EndBGSelf, ref m_dEndDbg);
        }
    }
}
