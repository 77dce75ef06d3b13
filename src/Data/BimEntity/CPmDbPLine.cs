/*
 * Reads a polyline object from the floor parameter map into parallel point and bulge lists. It
 * then serves the polyline as segment borders, as a Revit curve array in feet, or shifted to a
 * local origin.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using FenleVio.Common;
using FenleVio.Geo;

namespace FenleVio.Data.BimEntity
{
    /// <summary>
    /// 带凸度的多段线(毫米), 按 OdPolyParmKey 存放: 顶点数, 是否闭合, 顶点从 eOdPoly_PtStart 起,
    /// 凸度从 eOdPoly_BugleStart 起(没有的凸度为0)。第 i 段从第 i 点到下一点, 凸度为第 i 个。
    /// </summary>
    class CPmDbPLine
    {
        protected List<XYZ> m_PtArr;
        protected List<double> m_BugleArr;
        protected bool m_bClosed;

        public CPmDbPLine()
        {
            m_PtArr = new List<XYZ>();
            m_BugleArr = new List<double>();
            m_bClosed = false;
        }

        /// <summary>
        /// 读取本层对象 iObjId 的多段线, 少于两个顶点时返回假
        /// </summary>
        public bool ReadPLine(CBimAccess_SimFloor_ParmMap parmMap, int iObjId)
        {
            int iPtNum = 0;
            int iClose = 0;
            // A missing point count leaves 0, so no points are read and the read fails. A missing
            // closed flag means the polyline is open.
            parmMap.GetAsInteger(iObjId, (int)BimDetailParm.OdPolyParmKey.eOdPoly_PolyNum, ref iPtNum);
            parmMap.GetAsInteger(iObjId, (int)BimDetailParm.OdPolyParmKey.eOdPoly_PolyClose, ref iClose);
            m_bClosed = (iClose != 0);
            for (int i = 0; i < iPtNum; i++)
            {
                XYZ pt = null;
                if (!parmMap.GetAsXYZ(iObjId, (int)BimDetailParm.OdPolyParmKey.eOdPoly_PtStart + i, ref pt))
                {
                    // Points read before a missing one stay in the lists. The lists are never
                    // cleared, so a second read on the same object appends to them.
                    return false;
                }
                double dBugle = 0;
                // A missing bulge counts as 0, which gives a straight segment.
                parmMap.GetAsFloat(iObjId, (int)BimDetailParm.OdPolyParmKey.eOdPoly_BugleStart + i, ref dBugle);
                m_PtArr.Add(pt);
                m_BugleArr.Add(dBugle);
            }
            return m_PtArr.Count > 1;
        }

        public List<XYZ> PtArr
        {
            get { return m_PtArr; }
        }

        /// <summary>
        /// 各段边界, 闭合时含末点到首点的一段
        /// </summary>
        public List<CBimBorder> BorderArr
        {
            get
            {
                List<CBimBorder> borderArr = new List<CBimBorder>();
                // Four points give three segments when the polyline is open and four when it is
                // closed; the modulo joins point 3 back to point 0.
                int iSegNum = m_bClosed ? m_PtArr.Count : m_PtArr.Count - 1;
                for (int i = 0; i < iSegNum; i++)
                {
                    borderArr.Add(new CBimBorder(m_PtArr[i], m_PtArr[(i + 1) % m_PtArr.Count], m_BugleArr[i]));
                }
                return borderArr;
            }
        }

        /// <summary>
        /// 平移到以 ptBase 为原点的坐标系(族中的轮廓以插入点为原点)
        /// </summary>
        public void transfromby(XYZ ptBase)
        {
            for (int i = 0; i < m_PtArr.Count; i++)
            {
                // Changes the points in place; for example, (1000,500,0) with base (1000,0,0)
                // becomes (0,500,0). Borders and curves built afterwards use the shifted points.
                m_PtArr[i] = m_PtArr[i] - ptBase;
            }
        }

        /// <summary>
        /// 英尺单位的直线/圆弧段
        /// </summary>
        public CurveArray LineCurveArr_UnitFeet
        {
            get
            {
                CurveArray curveArr = new CurveArray();
                foreach (CBimBorder border in BorderArr)
                {
                    // Each border does its own conversion to feet, and a new array is built on
                    // every access.
                    curveArr.Append(border.GetCurve_UnitFeet());
                }
                return curveArr;
            }
        }
    }
}
