/*
 * Describes a straight edge by a start and an end point, and converts it to and from the edge text
 * a junction face stores. Reading needs exactly two fields from Unit.SplitString, start first.
 * Writing joins the two point texts with no separator added. Rebuilding passes the parameter map
 * to start and then end, and stops at the first failure.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using FenleVio.Common;

namespace FenleVio.VectorGraphic
{
    /// <summary>
    /// CPMVectorEntityInfo_Line，点信息
    /// </summary>
    class CPMVectorEntityInfo_Line : CPMVectorEntityInfo_Bian
    {
        protected CPMVectorEntityInfo_Pt m_PtStart;
        protected CPMVectorEntityInfo_Pt m_PtEnd;

        /// <summary>
        /// The type set here is what BuildJMDataSetInfo writes as "LINE|", and BuildJMEntInfo
        /// creates this class for that tag.
        /// </summary>
        public CPMVectorEntityInfo_Line()
        {
            m_PtStart = new CPMVectorEntityInfo_Pt();
            m_PtEnd = new CPMVectorEntityInfo_Pt();
            m_BianType = CPMVectorEntityInfo_Bian.EntityInfoBianType.Bian_Line;
        }
        ~CPMVectorEntityInfo_Line()
        { }

        /// <summary>
        /// 从数据集信息建立点
        /// </summary>
        /// <param name="strBianInfo"></param>
        /// <returns></returns>
        public override bool BuildBianInfo(string strBianInfo)
        {
            List<string> strStrArr = Unit.SplitString(strBianInfo, ';');
            if (strStrArr.Count != 2)
                return false;
            if (!m_PtStart.BuildVectorPt(strStrArr[0]))
                return false;
            // If the end point fails, the start point has already been rebuilt from this text.
            if (!m_PtEnd.BuildVectorPt(strStrArr[1]))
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
            string strTempBufStart = "";
            string strTempBufEnd = "";
            if (!m_PtStart.BuildDataSetInfo(ref strTempBufStart))
                return false;
            if (!m_PtEnd.BuildDataSetInfo(ref strTempBufEnd))
                return false;
            StringBuilder temStrBuilder = new StringBuilder();
            temStrBuilder.Append(strTempBufStart);
            temStrBuilder.Append(strTempBufEnd);
            strBianInfo = temStrBuilder.ToString();
            return true;
        }

        public override bool ReBuildVectorInfo(Hashtable comParmsMap)
        {
            if (!m_PtStart.ReBuildVectorInfo(comParmsMap))
                return false;
            if (!m_PtEnd.ReBuildVectorInfo(comParmsMap))
                return false;
            return true;
        }

        public CPMVectorEntityInfo_Pt PtStart
        { get { return m_PtStart; } }
        public CPMVectorEntityInfo_Pt PtEnd
        { get { return m_PtEnd; } }
    }
}
