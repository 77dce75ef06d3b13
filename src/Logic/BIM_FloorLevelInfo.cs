/*
 * Turns the storey records from CBIMDataInterface into a sorted list of CFloorCCInfo entries, one
 * per storey number named in each record, and looks up a storey's label in that list. Init empties
 * the list and expands each record's LCMC name through SplitFloorName into values scaled by
 * kBaseOfCC. It then sorts the entries ascending and restacks LDMBG so each entry starts where the
 * one below ends. FloorCCInfoArr and GetFloorLevelName read that list, so they give results only
 * after Init has run; FloorLevel is not filled in here.
 */
using Autodesk.Revit.DB;
using FenleVio.Data;
using System;
using System.Collections.Generic;

namespace FenleVio.Logic
{
    //楼层信息
    class CFloorCCInfo
    {
        public CFloorCCInfo()
        {
            
        }
        //楼层信息ID
        public int FloorId { get; set; }
        //楼层底标高
        public double LDMBG { get; set; }
        //楼层层次
        public int FloorCC { get; set; }
        //显示字符串
        public string sFloorCC
        {
            // Integer division removes the kBaseOfCC scaling and any fraction: FloorCC 130 gives
            // "13", and 15 (from a name such as 1.5) gives "1".
            get
            {
                //屏蔽显示的值
                return string.Format("{0:d}", this.FloorCC / 10);
            }
        }
        //层高
        public double FloorCG { get; set; }
        //创建的标高类
        public Level FloorLevel{ get; set; }
        //创建的层次信息类
        public CBimFloorInfo FloorInfo{
            get
            {
                // Looked up again on every read through the shared CBIMDataInterface instance by
                // FloorId; nothing is cached in this object.
                return CBIMDataInterface.Instance().GetFloorInfo(this.FloorId);
            }
        }
    }

    //图元信息
    class CBimDraw_LevelInfo
    {
        protected List<CFloorCCInfo> m_aryCCInfo;
        /// <summary>
        /// Set from the first record's Ldmbg in Init and used as the base for restacking; Reset
        /// does not touch it, so with no records it keeps its previous value.
        /// </summary>
        protected double m_dMinBG;
        public List<CFloorCCInfo> FloorCCInfoArr
        {
            get
            {
                return m_aryCCInfo;
            }
        }
        /// <summary>
        /// 获取最小的底标高
        /// </summary>
        public double MinBG
        {
            get
            {
                return m_dMinBG;
            }
        }
        
        public CBimDraw_LevelInfo()
        {
            m_aryCCInfo = new List<CFloorCCInfo>();
            m_dMinBG = 0;
        }

        /// <summary>
        /// 解析当前的楼层字符
        /// </summary>
        /// <param name="floorName"></param>
        /// <param name="aryCC"></param>
        /// <returns></returns>
        protected CCType SplitFloorName(string floorName, ref List<int> aryCC)
        {
            // The caller's list is emptied first, so afterwards it holds only values parsed from
            // floorName.
            aryCC.Clear();
            // A '~' is checked before '/', and only the first two parts are read, so "11~13" fills
            // 110, 120 and 130.
            string[] splitArr = floorName.Split('~');
            if (splitArr.Length > 1)
            {
                //分割楼层
                string sStart = splitArr[0];
                string sEnd = splitArr[1];
                int iStart = 0;
                int iEnd = 0;

                // A part that fails to parse counts as 0; if the start is greater than the end,
                // the loop adds nothing and aryCC stays empty.
                Int32.TryParse(sStart, out iStart);
                Int32.TryParse(sEnd, out iEnd);
                for (int i = iStart; i <= iEnd; i++)
                {
                    int curCC = i * kBaseOfCC;
                    aryCC.Add(curCC);
                }

                return CCType.BZC;
            }

            // Without '~', '/' separates single storeys: "2/3" gives 20 and 30, and a part that
            // fails to parse adds 0.
            splitArr = floorName.Split('/');
            if (splitArr.Length > 1)
            {
                //分割楼层
                for (int i = 0; i < splitArr.Length; i++)
                {
                    string curFloor = splitArr[i];
                    int curFloorNum = 0;
                    Int32.TryParse(curFloor, out curFloorNum);

                    int curCC = curFloorNum * kBaseOfCC;
                    aryCC.Add(curCC);
                }

                return CCType.JOC;
            }
            else
            {
                double dFloorCC = 0;
                Double.TryParse(floorName, out dFloorCC);
                // The cast truncates toward zero, so only one decimal survives: "1.5" gives 15,
                // "1.25" gives 12, and unparsable text gives 0.
                int curCC = (int)(dFloorCC * kBaseOfCC);
                aryCC.Add(curCC);
                return CCType.COMN;
            }
        }

        protected static readonly int kBaseOfCC = 10;
        //代表特定的结构
        public enum CCType
        {
            COMN = 0,//通常的
            BZC,//标准层-11~22
            JOC//节点层-2/3
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public virtual void Init()
        {
            Reset();

            //提取CC值对应的具体高度
            List<CBimFloorInfo> floorInfoArr = CBIMDataInterface.Instance().FloorInfoArr;
            for (int i = 0; i < floorInfoArr.Count; i++)
            {
                CBimFloorInfo floorInfo = floorInfoArr[i];
                if (i == 0)
                {
                    // The first record's elevation, not the smallest one, becomes the base for
                    // restacking.
                    m_dMinBG = floorInfo.Ldmbg;
                }

                //解析名称，转换为数字
                List<int> aryFloorCC = new List<int>();
                // A record that expands to several storey numbers yields that many entries, all
                // sharing its FloorId, CG and Ldmbg.
                CCType ccType = SplitFloorName(floorInfo.LCMC, ref aryFloorCC);
                for (int j = 0; j < aryFloorCC.Count;j++ )
                {
                    int curFloorCC = aryFloorCC[j];

                    CFloorCCInfo foorCCInfo = new CFloorCCInfo();
                    foorCCInfo.FloorCG = floorInfo.CG;
                    //底标高
                    foorCCInfo.LDMBG = floorInfo.Ldmbg;
                    foorCCInfo.FloorId = floorInfo.FloorID;
                    foorCCInfo.FloorCC = curFloorCC;

                    m_aryCCInfo.Add(foorCCInfo);
                }
            }

            // Entries with equal FloorCC can end up in any order, because List.Sort is not stable.
            m_aryCCInfo.Sort(SortFloorInfoList);

            //设置顺序编号的楼层底部标高
            double dLDMKG = m_dMinBG;
            // Every LDMBG is overwritten with the running total in sorted order: base 0 with
            // FloorCG 3000, 3000, 3600 gives 0, 3000 and 6000.
            for (int i = 0; i < m_aryCCInfo.Count; i++)
            {
                m_aryCCInfo[i].LDMBG = dLDMKG;
                dLDMKG += m_aryCCInfo[i].FloorCG;
            }
        }

        /// <summary>
        /// 楼层信息集合排序--按照楼层层次，升序排序
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private static int SortFloorInfoList(CFloorCCInfo x, CFloorCCInfo y)
        {
            if (x.FloorCC > y.FloorCC)
            {//从小到大排序
                return 1;
            }
            else if (x.FloorCC < y.FloorCC)
            {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// 清空数据
        /// </summary>
        public void Reset()
        {
            m_aryCCInfo.Clear();
        }

        /// <summary>
        /// 获取构件对象所在的层次
        /// </summary>
        /// <param name="floorCCInfo"></param>
        /// <returns></returns>
        public string GetFloorLevelName(CFloorCCInfo floorCCInfo)
        {
            int iFind = -1;
            for (int i = 0; i < m_aryCCInfo.Count; i++)
            {
                CFloorCCInfo curFloorCCInfo = m_aryCCInfo[i];
                // The first entry with a matching FloorCC is used, so later duplicates are never
                // reached.
                if (floorCCInfo.FloorCC == curFloorCCInfo.FloorCC)
                {
                    iFind = i;
                    break;
                }
            }

            if (-1 == iFind)
            {
                // A storey number that is not in the list yields an empty string.
                return "";
            }

            //地面请求为-1值，其他的楼层返回，但前一楼层的名称
            if (0 == iFind)
            {
                // The lowest entry has no storey below it, so it gets a fixed label.
                return ("地面");
            }

            // Returns the label of the entry just below: with FloorCC values 10, 20, 30, a query
            // for 30 finds index 2 and returns "2".
            return m_aryCCInfo[iFind - 1].sFloorCC;
        }
    }
}
