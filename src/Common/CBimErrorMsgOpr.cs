/*
 * Collects import error messages in one lazily created shared log: callers add a category and a
 * text, and the component and family helpers put identifying details in front before passing on to
 * AddErrorInfo. Entries stay in insertion order in two parallel lists, and GetErrorInfo hands out
 * copies of both. Release drops the shared instance, so the next Instance() call starts a new,
 * empty log. The start and end times are only stored here.
 */
using System;
using System.Collections.Generic;
using FenleVio.Data;
using FenleVio.VelleRa;

namespace FenleVio.Common
{
    /// <summary>
    /// 导入日志：整个导入过程共用一个实例，按类别记录错误信息，由Form_ErrorLog显示。
    /// </summary>
    class CBimErrorMsgOpr
    {
        //错误类别
        public enum BimErrorMode
        {
            eErr_ImportDataBase,    //导入数据
            eErr_ImportFloor,       //导入楼层
            eErr_ImportFamily,      //导入族
            eErr_ImportGJ,          //导入构件
            eErr_ImportAxis         //导入轴网
        }

        private static CBimErrorMsgOpr m_Instance = null;
        //两个列表一一对应：第i条信息的类别为m_ErrModeArr[i]
        private List<BimErrorMode> m_ErrModeArr;
        private List<string> m_ErrInfoArr;
        private DateTime m_StartTime;
        private DateTime m_EndTime;

        private CBimErrorMsgOpr()
        {
            m_ErrModeArr = new List<BimErrorMode>();
            m_ErrInfoArr = new List<string>();
        }

        /// <summary>
        /// Creates the log on the first call and returns that same object on later calls until
        /// Release is called.
        /// </summary>
        public static CBimErrorMsgOpr Instance()
        {
            if (null == m_Instance)
            {
                m_Instance = new CBimErrorMsgOpr();
            }
            return m_Instance;
        }

        /// <summary>
        /// 下次Instance()得到空日志。
        /// </summary>
        public static void Release()
        {
            // Objects already obtained from Instance() keep their entries; only later calls see
            // the fresh log.
            m_Instance = null;
        }

        //导入开始时间
        public void StartTime()
        {
            m_StartTime = DateTime.Now;
        }

        //导入结束时间
        public void EndTime()
        {
            m_EndTime = DateTime.Now;
        }

        public void AddErrorInfo(BimErrorMode errorMode, string sErrorInfo)
        {
            // Both lists grow together, so index i in one list always matches index i in the
            // other.
            m_ErrModeArr.Add(errorMode);
            m_ErrInfoArr.Add(sErrorInfo);
        }

        //构件错误：记下构件类型、ID和名称
        public void AddComponentErrorInfo(CBimComponentInfo componentInfo, string sErrorInfo)
        {
            string sInfo = string.Format("构件(类型:{0:d} ID:{1:d} 名称:{2:s}):{3:s}",
                componentInfo.ComType, componentInfo.ComId, componentInfo.ComName, sErrorInfo);
            AddErrorInfo(BimErrorMode.eErr_ImportGJ, sInfo);
        }

        //族错误：记下族的矢量ID，族为空时只记信息
        public void AddFamilyErrorInfo(CSimBimFamily simBimFamily, string sErrorInfo)
        {
            string sInfo = sErrorInfo;
            // With no family, the text is logged without a prefix but still under the family
            // category.
            if (null != simBimFamily)
            {
                sInfo = string.Format("族(矢量ID:{0:s}):{1:s}", simBimFamily.VectorId, sErrorInfo);
            }
            AddErrorInfo(BimErrorMode.eErr_ImportFamily, sInfo);
        }

        /// <summary>
        /// 传出记录顺序的两个对应列表（副本）。
        /// </summary>
        public void GetErrorInfo(ref List<BimErrorMode> errModeArr, ref List<string> errInfoArr)
        {
            // Because these are new lists, entries added later do not appear in the caller's
            // lists, and the caller cannot alter the log through them.
            errModeArr = new List<BimErrorMode>(m_ErrModeArr);
            errInfoArr = new List<string>(m_ErrInfoArr);
        }
    }
}
