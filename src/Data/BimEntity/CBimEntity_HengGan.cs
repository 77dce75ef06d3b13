/*
 * Reads a horizontal scaffold tube element as the segments of every polyline listed under its tube
 * array key.
 */
using System.Collections.Generic;
using FenleVio.Common;
using FenleVio.Geo;

namespace FenleVio.Data.BimEntity
{
    /// <summary>
    /// 脚手架横杆: 杆件数组引用的多段线, 每段一根钢管
    /// </summary>
    class CBimEntity_HengGan : CBimEntity
    {
        protected List<CBimBorder> m_SimGanInfo;

        public List<CBimBorder> SimGanInfo
        {
            get { return m_SimGanInfo; }
        }

        protected override bool ReadEntityInfo(CBimAccess_SimFloor_ParmMap parmMap)
        {
            if (!base.ReadEntityInfo(parmMap))
            {
                return false;
            }
            m_SimGanInfo = new List<CBimBorder>();
            List<int> ganObjIdArr = null;
            // The id list is always assigned, so when no polylines are listed the loop does not
            // run and the element fails at the end.
            parmMap.GetAsIntegerArr(m_iObjId, (int)BimDetailParm.DetailParmKey.eParmKeyRefence_HangGan_GanArr, ref ganObjIdArr);
            foreach (int iGanObjId in ganObjIdArr)
            {
                CPmDbPLine ganPline = new CPmDbPLine();
                if (!ganPline.ReadPLine(parmMap, iGanObjId))
                {
                    return false;
                }
                // The segments of all polylines go into one flat list; a closed polyline also
                // contributes its closing segment.
                m_SimGanInfo.AddRange(ganPline.BorderArr);
            }
            return m_SimGanInfo.Count > 0;
        }
    }
}
