/*
 * Holds one component as six header texts, a list of faces and a special-info text, and converts
 * it to and from one text record. ReadFromDataSet splits the record into a ';' header, an embedded
 * table text and an optional tail after '#'. AnalyseFormDataSet then creates one face subclass per
 * table row from its type tag. WriteToDataSet builds the same layout in reverse through
 * AnalyseToDataSet, so the two must change together. ReBuildVectorInfo is called on a built
 * object: it passes each stored text, with the parameter map, to
 * CPMVectorEntityInfo_Pt.VectorGraphic_ReSumParmValue, first for the header and then for each face
 * in list order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Text;

using FenleVio.Common;
using FenleVio.Data;

namespace FenleVio.VectorGraphic
{
    /// <summary>
    /// CPMVectorEntityInfo，构件信息
    /// </summary>
    class CPMVectorEntityInfo
    {
        /// <summary>
        /// Header texts as read from the record; length, width, height and edge info may later be
        /// replaced by the value ReBuildVectorInfo gets from the parameter map.
        /// </summary>
        protected string m_strLength;//长度
        protected string m_strWidth;//宽度
        protected string m_strHeight;//高度
        /// <summary>
        /// Header fields 3 and 4 are read and written like the others, but ReBuildVectorInfo never
        /// changes them and FreeData does not reset them.
        /// </summary>
        protected string m_strParmNamePosX;//绘制起点X值
        protected string m_strParmNamePosY;//绘制起点Y值
        protected string m_strBianInfo;//边信息
        /// <summary>
        /// Faces in the row order of the embedded table, filled only by AnalyseFormDataSet.
        /// </summary>
        protected List<CPMVectorEntityInfo_SimEnt> m_EntityInfoFaceArr;//一个构件有多个面构成
        /// <summary>
        /// Text after '#' in the record, written back as it stands; callers may also set it through
        /// VectorSpecInfo.
        /// </summary>
        protected string m_strSpecInfo;//存储特殊信息

        /// <summary>
        /// Only the face list is created here; the string fields stay null until FreeData or a read
        /// sets them.
        /// </summary>
        public CPMVectorEntityInfo()
        {
            m_EntityInfoFaceArr = new List<CPMVectorEntityInfo_SimEnt>();
        }
        ~CPMVectorEntityInfo()
        { }

        public string VectorLength
        { get { return m_strLength; } }
        public string VectorWidth
        { get { return m_strWidth; } }
        public string VectorHeight
        { get { return m_strHeight; } }
        public string VectorBianInfo
        { get { return m_strBianInfo; } }
        public string VectorSpecInfo
        {
            get { return m_strSpecInfo; }
            set { m_strSpecInfo = value; }
        }
        /// <summary>
        /// Returns the list object itself, so a caller's changes alter what WriteToDataSet and
        /// ReBuildVectorInfo see.
        /// </summary>
        public List<CPMVectorEntityInfo_SimEnt> VectorDrawInfo
        { get { return m_EntityInfoFaceArr; } }


        /// <summary>
        /// 根据构件里包含的参数，获取参数值，计算构件信息
        /// </summary>
        /// <param name="comParmsMap">项目哈希构件参数集</param>
        /// <returns></returns>
        public bool ReBuildVectorInfo(Hashtable comParmsMap)
        {
            // One buffer is reused for every call. A field is replaced only when the call reports
            // success and otherwise keeps its text, and a failure on these four header fields does
            // not make the method fail.
            string strTempVal = "";
            if (CPMVectorEntityInfo_Pt.VectorGraphic_ReSumParmValue(m_strLength, ref strTempVal, comParmsMap, true))
            {
                m_strLength = strTempVal;
            }
            if (CPMVectorEntityInfo_Pt.VectorGraphic_ReSumParmValue(m_strWidth, ref strTempVal, comParmsMap, true))
            {
                m_strWidth = strTempVal;
            }
            if (CPMVectorEntityInfo_Pt.VectorGraphic_ReSumParmValue(m_strHeight, ref strTempVal, comParmsMap, true))
            {
                m_strHeight = strTempVal;
            }
            if (CPMVectorEntityInfo_Pt.VectorGraphic_ReSumParmValue(m_strBianInfo, ref strTempVal, comParmsMap, true))
            {
                m_strBianInfo = strTempVal;
            }
            // Faces are rebuilt in list order, and the loop stops at the first null or failing
            // face. Later faces stay unresolved, while the header changes above are kept.
            int count = m_EntityInfoFaceArr.Count();
            for (int i = 0; i < count; i++)
            {
                CPMVectorEntityInfo_SimEnt temEntityDrawInfo = m_EntityInfoFaceArr[i];
                if (temEntityDrawInfo == null)
                    return false;

                if (!temEntityDrawInfo.ReBuildVectorInfo(comParmsMap))
                    return false;
            }

            return true;
        }


        /// <summary>
        /// 根据一段字符串信息读取矢量信息
        /// </summary>
        /// <param name="strVectorInfo"></param>
        /// <returns></returns>
        public bool ReadFromDataSet(string strVectorInfo)
        {
            // The faces are cleared first so a second read does not append to the first one's
            // faces. On a false return, whatever was read before the failure stays set.
            FreeData();

            //拆分信息
            string[] strSplitArr = strVectorInfo.Split('#');
            // Example: "L;W;H;X;Y;B$<table>#S" splits into two parts, and "S" becomes the special
            // info. A record with no '#' is accepted with empty special info; one with more than
            // one '#' is rejected.
            if (strSplitArr.Length > 2)
                return false;

            string strTemInfo = strSplitArr[0];//主要的构件信息
            if (strSplitArr.Length > 1)
            {
                m_strSpecInfo = strSplitArr[1];// 特殊信息
            }

            //信息读取
            string[] strArrMain = strTemInfo.Split('$');
            // The main part must hold exactly one '$', between the header and the table text, so
            // neither part may contain '$'.
            if (strTemInfo == "" || strArrMain.Length != 2)
                return false;

            string[] strFatherInfo = strArrMain[0].Split(';');
            // Fewer than six header fields fail; any fields after the sixth are ignored.
            if (strFatherInfo.Length < 6)
                return false;//主信息节点

            m_strLength = strFatherInfo[0];
            m_strWidth = strFatherInfo[1];
            m_strHeight = strFatherInfo[2];
            m_strParmNamePosX = strFatherInfo[3];
            m_strParmNamePosY = strFatherInfo[4];
            m_strBianInfo = strFatherInfo[5];

            //解析数据集
            CProject_VectorBuildInfoTable temDataSet = new CProject_VectorBuildInfoTable();
            // InitFieldStr is called before loading, just as WriteToDataSet calls it before
            // saving.
            temDataSet.InitFieldStr();
            temDataSet.LoadDataSetXMLBuf(strArrMain[1], true);

            return AnalyseFormDataSet(temDataSet);
        }
        /// <summary>
        /// 向一段字符串信息写入矢量信息
        /// </summary>
        /// <param name="strVectorInfo"></param>
        /// <returns></returns>
        public bool WriteToDataSet(ref string strVectorInfo)
        {
            // Builds the layout ReadFromDataSet expects. Example: length "100", width "50" and the
            // other four empty give "100;50;;;;", then "$", the table text, "#" and the special
            // info.
            StringBuilder temStrBld = new StringBuilder();
            temStrBld.Append(m_strLength);
            temStrBld.Append(';');
            temStrBld.Append(m_strWidth);
            temStrBld.Append(';');
            temStrBld.Append(m_strHeight);
            temStrBld.Append(';');
            temStrBld.Append(m_strParmNamePosX);
            temStrBld.Append(';');
            temStrBld.Append(m_strParmNamePosY);
            temStrBld.Append(';');
            temStrBld.Append(m_strBianInfo);
            temStrBld.Append('$');

            CProject_VectorBuildInfoTable temDataSet = new CProject_VectorBuildInfoTable();
            temDataSet.InitFieldStr();
            // The table is filled and saved before bRes is checked; on false the caller's string
            // is left as it was.
            bool bRes = AnalyseToDataSet(ref temDataSet);
            string strTempBuild = "";
            temDataSet.SaveDataSetXMLBuf(ref strTempBuild);

            if (!bRes)
                return false;

            temStrBld.Append(strTempBuild);
            // The '#' is always written, even with empty special info, so reading this text back
            // finds two parts and sets the special info to an empty string.
            temStrBld.Append('#');
            temStrBld.Append(m_strSpecInfo);
            strVectorInfo = temStrBld.ToString();

            return true;
        }


        /// <summary>
        /// The two position fields are left as they are.
        /// </summary>
        public void FreeData()
        {
            m_EntityInfoFaceArr.Clear();

            m_strLength = "";
            m_strWidth = "";
            m_strHeight = "";
            m_strBianInfo = "";
            m_strSpecInfo = "";
        }


        /// <summary>
        /// Creates one face per table row from its hzxx tag and passes the other five columns to
        /// BuildEntInfo. The tags must match those written by
        /// CPMVectorEntityInfo_SimEnt.BuildDataSetInfo. An unknown tag or a failed build stops with
        /// false, and the faces of earlier rows stay in the list.
        /// </summary>
        protected bool AnalyseFormDataSet(CProject_VectorBuildInfoTable pVectorInfoDataSet)
        {
            string strHzxx = "";
            string strQdm = "";
            string strZzm = "";
            string strGd = "";
            string strDtbl = "";
            string strTgx = "";

            CPMVectorEntityInfo_SimEnt temEntityInfo = null;
            for (int i = 0; i < pVectorInfoDataSet.GetRowCount(); i++)
            {
                //重新创建一个实体
                strHzxx = pVectorInfoDataSet.GetAsString(CProject_VectorBuildInfoTable.CFieldInfo.hzxx, i);
                strQdm = pVectorInfoDataSet.GetAsString(CProject_VectorBuildInfoTable.CFieldInfo.qdm, i);
                strZzm = pVectorInfoDataSet.GetAsString(CProject_VectorBuildInfoTable.CFieldInfo.zzm, i);
                strGd = pVectorInfoDataSet.GetAsString(CProject_VectorBuildInfoTable.CFieldInfo.gd, i);
                strDtbl = pVectorInfoDataSet.GetAsString(CProject_VectorBuildInfoTable.CFieldInfo.dtbl, i);
                strTgx = pVectorInfoDataSet.GetAsString(CProject_VectorBuildInfoTable.CFieldInfo.tgx, i);
                if (strHzxx == "CFT")//肋
                {
                    temEntityInfo = new CPMVectorEntityInfo_CFT();
                }
                else if (strHzxx == "YZ")//圆柱
                {
                    temEntityInfo = new CPMVectorEntityInfo_YZ();
                }
                else if (strHzxx == "QIU")//球
                {
                    temEntityInfo = new CPMVectorEntityInfo_QIU();
                }
                else if (strHzxx == "ZHU")
                {
                    temEntityInfo = new CPMVectorEntityInfo_ZHU();
                }
                else if (strHzxx == "TAI")
                {
                    temEntityInfo = new CPMVectorEntityInfo_TAI();
                }
                else if (strHzxx == "SPETAI")
                {
                    temEntityInfo = new CPMVectorEntityInfo_SpecTAI();
                }
                else if (strHzxx == "ZUI")
                {
                    temEntityInfo = new CPMVectorEntityInfo_ZUI();
                }
                else if (strHzxx == "JM")
                {
                    temEntityInfo = new CPMVectorEntityInfo_JM();
                }
                else
                {
                    return false;
                }
                if (!temEntityInfo.BuildEntInfo(strQdm, strZzm, strGd, strTgx, strDtbl))
                    return false;

                m_EntityInfoFaceArr.Add(temEntityInfo);
            }

            return true;
        }
        /// <summary>
        /// Writes one row per face, with the six texts from the face's BuildDataSetInfo and an id
        /// equal to the row index InsertRow returns. Null faces and faces whose write fails are
        /// skipped, so only a null table returns false.
        /// </summary>
        protected bool AnalyseToDataSet(ref CProject_VectorBuildInfoTable pVectorInfoDataSet)
        {
            if (pVectorInfoDataSet == null)
                return false;

            int temCount = m_EntityInfoFaceArr.Count;
            for (int i = 0; i < temCount; i++)
            {
                CPMVectorEntityInfo_SimEnt temEntityInfo = m_EntityInfoFaceArr[i];
                if (temEntityInfo == null)
                    continue;
                string strHZXX = "";
                string strQDM = "";
                string strZZM = "";
                string strGD = "";
                string strTGX = "";
                string strDTBL = "";
                if (temEntityInfo.BuildDataSetInfo(ref strHZXX, ref strQDM, ref strZZM, ref strGD, ref strTGX, ref strDTBL))
                {
                    //写入数据集
                    int iRow = pVectorInfoDataSet.InsertRow(0);
                    pVectorInfoDataSet.SetAsInteger(CProject_VectorBuildInfoTable.CFieldInfo.id, iRow, iRow);
                    pVectorInfoDataSet.SetAsString(CProject_VectorBuildInfoTable.CFieldInfo.hzxx, iRow, strHZXX);
                    pVectorInfoDataSet.SetAsString(CProject_VectorBuildInfoTable.CFieldInfo.qdm, iRow, strQDM);
                    pVectorInfoDataSet.SetAsString(CProject_VectorBuildInfoTable.CFieldInfo.zzm, iRow, strZZM);
                    pVectorInfoDataSet.SetAsString(CProject_VectorBuildInfoTable.CFieldInfo.gd, iRow, strGD);
                    pVectorInfoDataSet.SetAsString(CProject_VectorBuildInfoTable.CFieldInfo.dtbl, iRow, strDTBL);
                    pVectorInfoDataSet.SetAsString(CProject_VectorBuildInfoTable.CFieldInfo.tgx, iRow, strTGX);
                }
            }

            return true;
        }
    }
}
