using Autodesk.Revit.DB;
using FenleVio.Common;
using System;

namespace FenleVio.Geo
{
    /// <summary>
    /// One boundary segment: two points in millimetres and a bulge. A bulge magnitude above 0.0001
    /// makes it an arc.
    /// </summary>
    class CBimBorder
    {
        private XYZ m_startPt;
        private XYZ m_endPt;
        private double m_dBugle;

        #region 构造

        public CBimBorder()
        {
            m_startPt = new XYZ();
            m_endPt = new XYZ();
            m_dBugle = 0;
        }

        public CBimBorder(XYZ startPt, XYZ endPt, double dBugle)
        {
            m_startPt = startPt;
            m_endPt = endPt;
            m_dBugle = dBugle;
        }

        #endregion

        public XYZ StartPt
        {
            set { m_startPt = value; }
            get { return m_startPt; }
        }

        public XYZ GetStartPt_UnitFeet()
        {
            return new XYZ(Unit.mmToFeet(m_startPt.X), Unit.mmToFeet(m_startPt.Y), Unit.mmToFeet(m_startPt.Z));
        }

        public XYZ GetEndPt_UnitFeet()
        {
            return new XYZ(Unit.mmToFeet(m_endPt.X), Unit.mmToFeet(m_endPt.Y), Unit.mmToFeet(m_endPt.Z));
        }

        public XYZ EndPt
        {
            set { m_endPt = value; }
            get { return m_endPt; }
        }

        public double Bugle
        {
            set { m_dBugle = value; }
            get { return m_dBugle; }
        }

        public bool IsArc
        {
            get 
            {
                if (Math.Abs(m_dBugle) > 0.0001)
                {
                    return true;
                }
                
                return false;
            }
        }

        /// <summary>
        /// 构建长度单位为英尺的直线段
        /// </summary>
        public Line GetLine_UnitFeet()
        {
            if (Math.Abs(m_dBugle) > 0.0001)
            {
                return null;
            }
            XYZ pt1 = new XYZ( Unit.mmToFeet(m_startPt.X), Unit.mmToFeet(m_startPt.Y), Unit.mmToFeet(m_startPt.Z) );
            XYZ pt2 = new XYZ(Unit.mmToFeet(m_endPt.X), Unit.mmToFeet(m_endPt.Y), Unit.mmToFeet(m_endPt.Z));
            return Line.CreateBound(pt1, pt2);
        }

        /// <summary>
        /// 构建长度单位为毫米的直线段
        /// </summary>
        public Line GetLine()
        {
            if (Math.Abs(m_dBugle) > 0.0001)
            {
                return null;
            }
            // Coordinates go to Revit unconverted and are read as feet, so this line is 304.8
            // times the size of the one from GetLine_UnitFeet.
            return Line.CreateBound(m_startPt, m_endPt);
        }

        #region 圆弧相关
        //获取点绕原点的旋转点
        protected XYZ rotateBy(XYZ temPt, double angle)
        {
            // Rotates about the Z axis and keeps Z, so the offset built from it is always
            // horizontal.
            return new XYZ(temPt.X * Math.Cos(angle) - temPt.Y * Math.Sin(angle),
                temPt.X * Math.Sin(angle) + temPt.Y * Math.Cos(angle),
                temPt.Z);
            
        }

        /// <summary>
        /// 绘制圆弧.
        /// </summary>
        protected Arc BuildArcInfo(XYZ startPt, XYZ entPt)
        {
            //凸度
            double angle = Math.Atan(m_dBugle) * 4 / 2;
            //起点到终点的长度
            double dLength = startPt.DistanceTo(entPt);

            // This is half the included angle, since a bulge is the tangent of a quarter of it:
            // bulge 1 gives π/2, a half circle. Its size alone counts here; the sign of the bulge
            // only picks the side below.
            double dAngle = Math.Abs(angle);
            //计算圆心到起点的长度
            double dDis = dLength / 2;
            double dDisCenter = 0;
            double dRadius = 0;

            //1.凸度是1， 角度正好90度 2个长度相等
            if (Math.Abs(dAngle - Math.PI /2.0) < 0.001 )
            {
                dDisCenter = dDis;
                dRadius = dDis;
            }
            else
            {
                // Below 90° this is radius minus centre distance, above 90° radius plus it. Either
                // way it is the offset from the chord midpoint to the arc's middle point, |bulge|
                // × half chord: chord 2 with bulge 0.5 gives 0.5, with bulge 2 or -2 gives 2.
                dDisCenter = Math.Abs((dDis / Math.Tan(dAngle)));
                dRadius = Math.Abs((dDis / Math.Sin(dAngle)));
                //大于90度
                if (dAngle > (Math.PI / 2.0))
                {
                    dDisCenter += dRadius;
                }
                else
                {
                    dDisCenter = dRadius - dDisCenter;
                }
            }
            
            //绘制单位化向量
            XYZ temChordVec = entPt - startPt;
            // The default offset is to the left of start→end. A positive bulge flips it to the
            // right, so the arc runs counterclockwise from start to end.
            XYZ temVec = rotateBy(temChordVec, Math.PI/2.0);
            //2.1 逆时针
            if (this.m_dBugle > 0)
            {
                temVec = rotateBy(temChordVec, (-1.0) * (Math.PI / 2.0));
            }

            //错位运算
            XYZ temCenrerPt = startPt + temChordVec.Normalize() * dDis;
            // Arc.Create takes the two ends and a point on the arc between them.
            XYZ temArcMidPt = temCenrerPt + temVec.Normalize() * dDisCenter;
            return Arc.Create(startPt, entPt, temArcMidPt);
        }

        /// <summary>
        /// 构建英尺单位的圆弧段
        /// </summary>
        public Arc GetArc_UnitFeet()
        {
            if (Math.Abs(m_dBugle) < 0.0001)
            {
                return null;
            }
            XYZ pt1 = new XYZ(Unit.mmToFeet(m_startPt.X), Unit.mmToFeet(m_startPt.Y), Unit.mmToFeet(m_startPt.Z));
            XYZ pt2 = new XYZ(Unit.mmToFeet(m_endPt.X), Unit.mmToFeet(m_endPt.Y), Unit.mmToFeet(m_endPt.Z));
            return BuildArcInfo(pt1, pt2);
        }

        /// <summary>
        /// 构建以毫米为单位的圆弧段
        /// </summary>
        public Arc GetArc()
        {
            if (Math.Abs(m_dBugle) < 0.0001)
            {
                return null;
            }
            return BuildArcInfo(m_startPt, m_endPt);
        }
        #endregion

        /// <summary>
        /// 获取曲线长度单位毫米
        /// </summary>
        public Curve GetCurve()
        {
            // At exactly 0.0001 both GetLine and GetArc return a curve; this method then takes the
            // line.
            if (Math.Abs(m_dBugle) > 0.0001)
            {
                return GetArc();
            } 
            else
            {
                return GetLine();
            }
        }

        /// <summary>
        /// 获取曲线长度单位英尺
        /// </summary>
        public Curve GetCurve_UnitFeet()
        {
            if (Math.Abs(m_dBugle) > 0.0001)
            {
                return GetArc_UnitFeet();
            }
            else
            {
                return GetLine_UnitFeet();
            }
        }

        /// <summary>
        /// 获取长度.
        /// </summary>
        public double GetLength()
        {
            // Straight distance in stored units, so for an arc this is the chord, not the arc
            // length.
            return m_startPt.DistanceTo(m_endPt);
        }

    }
}
