/*
 * Describes an arc edge by three points, PtHigh, PtStart and PtEnd, and converts it between the
 * edge text a junction face stores and those point objects. Reading splits the text into three
 * fields in the order high, start, end, and writing emits the same order. Rebuilding passes the
 * parameter map to each point and stops at the first failure.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using FenleVio.Common;

namespace FenleVio.VectorGraphic
{
    /// <summary>
    /// CPMVectorEntityInfo_ArcDD，点信息（圆弧）
    /// </summary>
    class CPMVectorEntityInfo_ArcDD : CPMVectorEntityInfo_Bian
    {
        protected CPMVectorEntityInfo_Pt m_PtHigh;//内弧上的点
        protected CPMVectorEntityInfo_Pt m_PtStart;//一个端点
        protected CPMVectorEntityInfo_Pt m_PtEnd;//另一个端点

        /// <summary>
        /// Sets the type that BuildJMDataSetInfo writes as "ARC_DD|". The three points are created
        /// here and not replaced by the methods below.
        /// </summary>
        public CPMVectorEntityInfo_ArcDD()
        {
            m_PtHigh = new CPMVectorEntityInfo_Pt();
            m_PtStart = new CPMVectorEntityInfo_Pt();
            m_PtEnd = new CPMVectorEntityInfo_Pt();
            m_BianType = CPMVectorEntityInfo_Bian.EntityInfoBianType.Bian_ArcDD;
        }
        ~CPMVectorEntityInfo_ArcDD()
        { }

        /// <summary>
        /// 从数据集信息建立点
        /// </summary>
        /// <param name="strBianInfo"></param>
        /// <returns></returns>
        public override bool BuildBianInfo(string strBianInfo)
        {
            // Exactly three fields are required. A point that fails to build stops the read, and
            // the points before it have already been changed.
            List<string> strStrArr = Unit.SplitString(strBianInfo, ';');
            if (strStrArr.Count != 3)
                return false;
            if (!m_PtHigh.BuildVectorPt(strStrArr[0]))
                return false;
            if (!m_PtStart.BuildVectorPt(strStrArr[1]))
                return false;
            if (!m_PtEnd.BuildVectorPt(strStrArr[2]))
                return false;
            return true;
        }
        /// <summary>
        /// 从数据集信息写入点
        /// </summary>
        /// <param name="strBianInfo"></param>
        /// <returns></returns>
        public override bool BuildDataSetInfo(ref string strBianInfo)
        {
            string strTempBufHigh = "";
            string strTempBufStart = "";
            string strTempBufEnd = "";
            if (!m_PtHigh.BuildDataSetInfo(ref strTempBufHigh))
                return false;
            if (!m_PtStart.BuildDataSetInfo(ref strTempBufStart))
                return false;
            if (!m_PtEnd.BuildDataSetInfo(ref strTempBufEnd))
                return false;
            // The point texts are joined with no separator, so the result reads back as three
            // fields only if each point text carries its own ';' terminator.
            StringBuilder temStrBuilder = new StringBuilder();
            temStrBuilder.Append(strTempBufHigh);
            temStrBuilder.Append(strTempBufStart);
            temStrBuilder.Append(strTempBufEnd);
            strBianInfo = temStrBuilder.ToString();
            return true;
        }

        /// <summary>
        /// Rebuild order is start, end, high, which differs from the read order. False from any
        /// point returns at once, leaving the later points unrebuilt.
        /// </summary>
        public override bool ReBuildVectorInfo(Hashtable comParmsMap)
        {
            if (!m_PtStart.ReBuildVectorInfo(comParmsMap))
                return false;
            if (!m_PtEnd.ReBuildVectorInfo(comParmsMap))
                return false;
            if (!m_PtHigh.ReBuildVectorInfo(comParmsMap))
                return false;
            return true;
        }

        public CPMVectorEntityInfo_Pt PtHigh
        { get { return m_PtHigh; } }
        public CPMVectorEntityInfo_Pt PtStart
        { get { return m_PtStart; } }
        public CPMVectorEntityInfo_Pt PtEnd
        { get { return m_PtEnd; } }
    }
}
