/*
 * Stores keys and values in two parallel lists, kept in ascending key order by a linear insertion
 * scan in Add.
 */
using System.Collections.Generic;

namespace FenleVio.Common
{
    /// <summary>
    /// 按double键升序保存的列表：GeoFun.CompareDbl判为相等的键只算一个，保留先加入的值。
    /// </summary>
    class CBim_DoubleSortedList<T>
    {
        private List<double> m_KeyArr;
        private List<T> m_ValueArr;

        public CBim_DoubleSortedList()
        {
            m_KeyArr = new List<double>();
            m_ValueArr = new List<T>();
        }

        /// <summary>
        /// Returns the internal list itself, so changes made through it bypass the ordering that
        /// Add keeps.
        /// </summary>
        public IList<double> Keys
        {
            get { return m_KeyArr; }
        }

        public IList<T> Values
        {
            get { return m_ValueArr; }
        }

        /// <summary>
        /// 键已存在（误差内）时不加入，返回false。
        /// </summary>
        public bool Add(double dKey, T value)
        {
            int iIndex = 0;
            // Scans until the first stored key that is greater than the new one. For example, with
            // stored keys 1.0 and 3.0, a new key of 2.0 stops at index 1. A key larger than all
            // stored keys ends at Count and is appended.
            for (; iIndex < m_KeyArr.Count; iIndex++)
            {
                int iCompare = GeoFun.CompareDbl(dKey, m_KeyArr[iIndex]);
                if (iCompare == 0)
                {
                    return false;
                }
                if (iCompare < 0)
                {
                    break;
                }
            }

            m_KeyArr.Insert(iIndex, dKey);
            m_ValueArr.Insert(iIndex, value);
            return true;
        }
    }
}
