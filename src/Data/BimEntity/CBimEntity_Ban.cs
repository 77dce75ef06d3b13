/*
 * Holds a slab's outline, the handles of its holes and optional slope end points. From these it
 * derives the slab's lowest point, a slope arrow in feet and the slope angle.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using FenleVio.Common;

namespace FenleVio.Data.BimEntity
{
    /// <summary>
    /// 现浇板: 水平轮廓(毫米, Z 为相对本层标高的板面), 板上洞口的句柄; 斜板另有坡度起点和终点
    /// (eParmKeyXYZ_GBanStart/GBanEnd, Z 为两端高度)。
    /// </summary>
    class CBimEntity_Ban : CBimEntity
    {
        protected CPmDbPLine m_BanPline;
        protected string[] m_HoleHandleArr;
        protected XYZ m_SlopeStartPt;
        protected XYZ m_SlopeEndPt;

        public CurveArray GetCurveArray_UnitFeet()
        {
            return m_BanPline.LineCurveArr_UnitFeet;
        }

        public string[] HoleHandleArr
        {
            get { return m_HoleHandleArr; }
        }

        /// <summary>
        /// 轮廓上最低的点
        /// </summary>
        public XYZ MostBottomPt
        {
            get
            {
                // PtArr has at least two points after a successful read. Because the comparison is
                // strict, the first of several equally low points is kept; for example, Z values
                // 0, -50, -50 return the second point.
                XYZ bottomPt = m_BanPline.PtArr[0];
                foreach (XYZ pt in m_BanPline.PtArr)
                {
                    if (pt.Z < bottomPt.Z)
                    {
                        bottomPt = pt;
                    }
                }
                return bottomPt;
            }
        }

        protected bool IsSloped()
        {
            // Both slope points are optional, so a missing point, or a height difference of 0.0001
            // or less, makes the slab flat.
            return null != m_SlopeStartPt && null != m_SlopeEndPt && Math.Abs(m_SlopeEndPt.Z - m_SlopeStartPt.Z) > 0.0001;
        }

        /// <summary>
        /// 坡度箭头(英尺, 在轮廓平面上从低端指向高端), 平板为空
        /// </summary>
        public Line GetSlopedArrow()
        {
            if (!IsSloped())
            {
                return null;
            }
            XYZ lowPt = m_SlopeStartPt.Z < m_SlopeEndPt.Z ? m_SlopeStartPt : m_SlopeEndPt;
            XYZ highPt = m_SlopeStartPt.Z < m_SlopeEndPt.Z ? m_SlopeEndPt : m_SlopeStartPt;
            // Both arrow ends take the lowest outline Z before they are converted from millimetres
            // to feet.
            double dZ = MostBottomPt.Z;
            return Line.CreateBound(Unit.Pt_mmToFeet(new XYZ(lowPt.X, lowPt.Y, dZ)), Unit.Pt_mmToFeet(new XYZ(highPt.X, highPt.Y, dZ)));
        }

        /// <summary>
        /// 坡度角(弧度), 平板为0
        /// </summary>
        public double GetBanAngle()
        {
            if (!IsSloped())
            {
                return 0;
            }
            XYZ horVec = new XYZ(m_SlopeEndPt.X - m_SlopeStartPt.X, m_SlopeEndPt.Y - m_SlopeStartPt.Y, 0);
            // Takes Atan2 of the rise over the horizontal run. From (0,0,0) to (3000,0,300), the
            // run is 3000 and the rise is 300, which gives about 0.0997 rad. Using the absolute
            // rise makes the angle positive whichever end is higher.
            return Math.Atan2(Math.Abs(m_SlopeEndPt.Z - m_SlopeStartPt.Z), horVec.GetLength());
        }

        protected override bool ReadEntityInfo(CBimAccess_SimFloor_ParmMap parmMap)
        {
            if (!base.ReadEntityInfo(parmMap) || !ReadPLine(parmMap, BimDetailParm.DetailParmKey.eParmKeyRefence_Line_m_plyArea, ref m_BanPline))
            {
                return false;
            }
            List<string> holeHandleArr = null;
            // The string array getter always assigns a list, so a slab without holes gets an empty
            // array.
            parmMap.GetAsStringArr(m_iObjId, (int)BimDetailParm.DetailParmKey.eParmKeyCADRef_BanHdlDwh, ref holeHandleArr);
            m_HoleHandleArr = holeHandleArr.ToArray();
            // The return values are ignored: a missing slope point stays null, and IsSloped then
            // reports a flat slab.
            parmMap.GetAsXYZ(m_iObjId, (int)BimDetailParm.DetailParmKey.eParmKeyXYZ_GBanStart, ref m_SlopeStartPt);
            parmMap.GetAsXYZ(m_iObjId, (int)BimDetailParm.DetailParmKey.eParmKeyXYZ_GBanEnd, ref m_SlopeEndPt);
            return true;
        }
    }
}
