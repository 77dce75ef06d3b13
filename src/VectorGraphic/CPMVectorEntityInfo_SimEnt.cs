/*
 * Base class of the component's faces. It keeps the face type, the face's relation, and the GD and
 * DTBL texts, and maps them to and from one row of the component table. Subclasses set the type in
 * their constructors, parse their own geometry from QDM, then call BuildEntInfo here for the
 * shared columns. On writing they fill QDM and call BuildDataSetInfo here for the rest. The two
 * protected JM helpers handle the '&'-separated edge list that junction faces keep in QDM.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using FenleVio.Common;

namespace FenleVio.VectorGraphic
{
    /// <summary>
    /// CPMVectorEntityInfo_SimEnt，构件信息（单个构件面）
    /// </summary>
    class CPMVectorEntityInfo_SimEnt
    {
        /// <summary>
        /// 构件类型
        /// </summary>
        public enum EntityType
        {
            Entity_Null = 0,//空
            Entity_CFT,//肋
            Entity_YZ,//圆柱
            Entity_QIU,//球
            Entity_ZHU,//柱
            Entity_TAI,//台
            Entity_SpecTAI,//特殊台
            Entity_ZUI,//嘴
            Entity_JM//接面
        }
        /// <summary>
        /// 构建关系
        /// </summary>
        public enum EntityRelation
        {
            /// <summary>
            /// Values start at 1 and are stored as numbers in the TGX column, so Union=1, Sub=2 and
            /// Inter=3 must stay fixed for stored rows to read back the same.
            /// </summary>
            Entity_Union = 1,//和
            Entity_Sub,//减
            Entity_Inter//交
        }

        protected EntityType m_EntityType;//构件类型
        protected EntityRelation m_EntityRelation;//逻辑关系
        protected string m_strGD;//高度信息
        protected string m_strDTBL;//对体标记信息

        public EntityRelation EntRelation
        { get { return m_EntityRelation; } }
        public string GD
        { get { return m_strGD; } }
        public string DTBL
        { get { return m_strDTBL; } }

        public CPMVectorEntityInfo_SimEnt()
        {
            m_EntityType = EntityType.Entity_Null;
            // Sub holds only until BuildEntInfo runs, which always replaces it.
            m_EntityRelation = EntityRelation.Entity_Sub;
        }
        ~CPMVectorEntityInfo_SimEnt()
        {}

        /// <summary>
        /// 构建构件信息
        /// </summary>
        /// <param name="strQDM"></param>
        /// <param name="strZZM"></param>
        /// <param name="strGD"></param>
        /// <param name="strTGX"></param>
        /// <param name="strDTBL"></param>
        /// <returns></returns>
        public virtual bool BuildEntInfo(string strQDM, string strZZM, string strGD, string strTGX, string strDTBL)
        {
            // QDM and ZZM are not used here; subclasses parse QDM themselves.
            m_strGD = strGD;
            int iTemValue = 0;
            // A TGX that is not an integer leaves 0. Example: "2" gives Sub, while "" and "7" both
            // end as Union through TranEntityRelation.
            int.TryParse(strTGX, out iTemValue);
            m_EntityRelation = TranEntityRelation(iTemValue);
            m_strDTBL = strDTBL;
            return true;
        }
        /// <summary>
        /// 构建构件信息
        /// </summary>
        /// <param name="strHZXX"></param>
        /// <param name="strQDM"></param>
        /// <param name="strZZM"></param>
        /// <param name="strGD"></param>
        /// <param name="strTGX"></param>
        /// <param name="strDTBL"></param>
        /// <returns></returns>
        public virtual bool BuildDataSetInfo(ref string strHZXX, ref string strQDM, ref string strZZM, ref string strGD, ref string strTGX, ref string strDTBL)
        {
            // These tags must match the ones CPMVectorEntityInfo.AnalyseFormDataSet turns back
            // into subclasses. For example, Entity_SpecTAI is written as "SPETAI", not as its enum
            // name.
            switch (m_EntityType)
            {
                case EntityType.Entity_Null:
                    strHZXX = "NULL";
                    break;
                case EntityType.Entity_CFT:
                    strHZXX = "CFT";
                    break;
                case EntityType.Entity_YZ:
                    strHZXX = "YZ";
                    break;
                case EntityType.Entity_QIU:
                    strHZXX = "QIU";
                    break;
                case EntityType.Entity_ZHU:
                    strHZXX = "ZHU";
                    break;
                case EntityType.Entity_TAI:
                    strHZXX = "TAI";
                    break;
                case EntityType.Entity_SpecTAI:
                    strHZXX = "SPETAI";
                    break;
                case EntityType.Entity_ZUI:
                    strHZXX = "ZUI";
                    break;
                case EntityType.Entity_JM:
                    strHZXX = "JM";
                    break;
                default:
                    strHZXX = "";
                    break;
            }

            strGD = m_strGD;

            // The "d" format writes the underlying integer, such as "2" for Entity_Sub, which
            // BuildEntInfo parses back to the same value.
            strTGX = string.Format("{0:d}", m_EntityRelation);

            strDTBL = m_strDTBL;

            return true;
        }
        /// <summary>
        /// 得到关系类型
        /// </summary>
        /// <param name="iEntityRelation"></param>
        /// <returns></returns>
        protected EntityRelation TranEntityRelation(int iEntityRelation)
        {
            // Any number outside 1 to 3, including the 0 from a failed parse, falls through to
            // Union.
            EntityRelation resEnum = EntityRelation.Entity_Union;
            switch (iEntityRelation)
            {
                case (int)EntityRelation.Entity_Union:
                    resEnum = EntityRelation.Entity_Union;
                    break;
                case (int)EntityRelation.Entity_Sub:
                    resEnum = EntityRelation.Entity_Sub;
                    break;
                case (int)EntityRelation.Entity_Inter:
                    resEnum = EntityRelation.Entity_Inter;
                    break;
            }
            return resEnum;
        }

        /// <summary>
        /// 根据构件里包含的参数，获取参数值，计算构件信息
        /// </summary>
        /// <param name="comParmsMap"></param>
        /// <returns></returns>
        public virtual bool ReBuildVectorInfo(Hashtable comParmsMap)
        {
            // Both GD and DTBL must resolve, and a failure on GD returns before DTBL is tried.
            // Each call gets the current text, so a second rebuild starts from the values the
            // first one stored.
            string strTempVal = "";
            if (CPMVectorEntityInfo_Pt.VectorGraphic_ReSumParmValue(m_strGD, ref strTempVal, comParmsMap, true))
            {
                m_strGD = strTempVal;
            }
            else
                return false;

            if (CPMVectorEntityInfo_Pt.VectorGraphic_ReSumParmValue(m_strDTBL, ref strTempVal, comParmsMap, true))
            {
                m_strDTBL = strTempVal;
            }
            else
                return false;

            return true;
        }


        /// <summary>
        /// 构建接面构件（JM）
        /// </summary>
        /// <param name="strJMInfo"></param>
        /// <param name="temEntityBianArr"></param>
        /// <returns></returns>
        protected bool BuildJMEntInfo(string strJMInfo, ref List<CPMVectorEntityInfo_Bian> temEntityBianArr)
        {
            //拆分出每个边信息
            string[] strBianArrStr = strJMInfo.Split('&');
            // Example: "LINE|<start><end>&CLRCLE|<centre><second>10;" gives two edges, so edge
            // texts must not contain '&' or '|'. An empty string splits into one empty part with
            // no '|' and fails. An unknown tag or a failed edge read returns false, with the
            // earlier edges already added.
            foreach (string strTemBianInfo in strBianArrStr)
            {
                //拆分出边类型和内容
                string[] strBianInfo = strTemBianInfo.Split('|');
                if (strBianInfo.Length != 2)
                    return false;
                string strTemType = strBianInfo[0];
                CPMVectorEntityInfo_Bian temEntityBianInfo = null;
                //构建边
                if (strTemType == "LINE")
                {
                    temEntityBianInfo = new CPMVectorEntityInfo_Line();
                }
                else if (strTemType == "CLRCLE")
                {
                    temEntityBianInfo = new CPMVectorEntityInfo_Clrcle();
                }
                else if (strTemType == "ARC_DD")
                {
                    temEntityBianInfo = new CPMVectorEntityInfo_ArcDD();
                }
                else if (strTemType == "XHN")
                {
                    temEntityBianInfo = new CPMVectorEntityInfo_XHNBian();
                }
                else
                {
                    return false;
                }
                //创建边信息
                if (!temEntityBianInfo.BuildBianInfo(strBianInfo[1]))
                    return false;
                temEntityBianArr.Add(temEntityBianInfo);
            }
            return true;
        }
        /// <summary>
        /// Writes each edge as its tag, '|' and its own text. Null entries are skipped. An edge
        /// type with no tag here, or an edge whose write fails, makes the method return false and
        /// leaves strJMInfo as it was.
        /// </summary>
        protected bool BuildJMDataSetInfo(List<CPMVectorEntityInfo_Bian> temEntityBianArr, ref string strJMInfo)
        {
            StringBuilder temStrBuilder = new StringBuilder();
            for (int temIndex = 0; temIndex < temEntityBianArr.Count; temIndex++)
            {
                CPMVectorEntityInfo_Bian temEntityBian = temEntityBianArr[temIndex];
                if (temEntityBian == null)
                    continue;

                switch (temEntityBian.BianType)
                {
                    case CPMVectorEntityInfo_Bian.EntityInfoBianType.Bian_Line:
                        temStrBuilder.Append("LINE|");
                        break;
                    case CPMVectorEntityInfo_Bian.EntityInfoBianType.Bian_Clrcie:
                        temStrBuilder.Append("CLRCLE|");
                        break;
                    case CPMVectorEntityInfo_Bian.EntityInfoBianType.Bian_ArcDD:
                        temStrBuilder.Append("ARC_DD|");
                        break;
                    case CPMVectorEntityInfo_Bian.EntityInfoBianType.Bian_XHN:
                        temStrBuilder.Append("XHN|");
                        break;
                    default:
                        return false;
                }
                //获取信息
                string strTemBianInfo = "";
                if (!temEntityBian.BuildDataSetInfo(ref strTemBianInfo))
                    return false;
                temStrBuilder.Append(strTemBianInfo);
                // The '&' goes only between list entries, matching the Split('&') in
                // BuildJMEntInfo.
                if (temIndex < temEntityBianArr.Count - 1)
                {
                    temStrBuilder.Append('&');
                }
            }
            strJMInfo = temStrBuilder.ToString();
            return true;
        }
    }
}
