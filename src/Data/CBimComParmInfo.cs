using System;
using System.Collections;
using System.Collections.Generic;

namespace FenleVio.Data
{
    /// <summary>
    /// 构件参数集: 参数名称 -> 参数值
    /// </summary>
    class CBimComParmInfo : IDisposable
    {
        protected Dictionary<string, string> m_ParmMap;

        public CBimComParmInfo()
        {
            m_ParmMap = new Dictionary<string, string>();
        }

        public void Dispose()
        {
            // Only empties the map. The map object stays allocated, so the instance can still be
            // used after Dispose.
            m_ParmMap.Clear();
        }

        /// <summary>
        /// 增加参数, 同名参数以后加入的值为准
        /// </summary>
        public void AddParmInfo(string sParmName, string sParmValue)
        {
            m_ParmMap[sParmName] = sParmValue;
        }

        /** \brief 获取参数值
           *\return 参数不存在时返回假, 参数值为空
          */
        public bool GetParmValue(string sParmName, ref string sParmValue)
        {
            // On a miss TryGetValue sets the out value to null, so it is reset to "" and callers
            // never receive null.
            if (!m_ParmMap.TryGetValue(sParmName, out sParmValue))
            {
                sParmValue = "";
                return false;
            }
            return true;
        }

        /// <summary>
        /// 把全部参数填入哈希表(名称 -> 值), 供矢量图参数替换
        /// </summary>
        public void GetComParmMap(ref Hashtable parmMap)
        {
            foreach (KeyValuePair<string, string> parm in m_ParmMap)
            {
                // Keys already in parmMap are overwritten and other keys are kept, so the caller's
                // table is merged, not replaced.
                parmMap[parm.Key] = parm.Value;
            }
        }
    }
}
