using System.Collections.Generic;

namespace FenleVio.Data
{
    /// <summary>
    /// 数据集表头
    /// </summary>
    class CPMDataSet_Header
    {
        //字段名称
        protected List<string> m_FieldNameArr;
        //字段类型
        protected List<CPMDataSet_CellBase.FieldType> m_FieldTypeArr;
        //主键标记
        protected List<bool> m_FieldPKArr;

        /// <summary>
        /// 数据集表头
        /// </summary>
        public CPMDataSet_Header()
        {
            // The three lists stay index-aligned. AddField appends to each one, and nothing
            // removes from them.
            m_FieldNameArr = new List<string>();
            m_FieldTypeArr = new List<CPMDataSet_CellBase.FieldType>();
            m_FieldPKArr = new List<bool>();
        }

        /// <summary>
        /// 增加字段, 名称已存在时返回假
        /// </summary>
        public bool AddField(string sFieldName, CPMDataSet_CellBase.FieldType fieldType)
        {
            if (-1 != GetFieldIndex(sFieldName))
            {
                return false;
            }
            m_FieldNameArr.Add(sFieldName);
            m_FieldTypeArr.Add(fieldType);
            m_FieldPKArr.Add(false);
            return true;
        }

        /// <summary>
        /// 设置为主键
        /// </summary>
        public bool SetFieldPK(int iCol)
        {
            if (iCol < 0 || iCol >= m_FieldNameArr.Count)
            {
                return false;
            }
            // Several columns may be marked as key. Nothing clears the mark once it is set.
            m_FieldPKArr[iCol] = true;
            return true;
        }

        /// <summary>
        /// 获取字段索引, 不存在时返回-1
        /// </summary>
        public int GetFieldIndex(string sFieldName)
        {
            // IndexOf compares case-sensitively, so "Id" and "id" are different fields.
            return m_FieldNameArr.IndexOf(sFieldName);
        }

        public int GetFieldCount()
        {
            return m_FieldNameArr.Count;
        }

        public string GetFieldName(int iCol)
        {
            if (iCol < 0 || iCol >= m_FieldNameArr.Count)
            {
                return "";
            }
            return m_FieldNameArr[iCol];
        }

        public CPMDataSet_CellBase.FieldType GetFieldType(int iCol)
        {
            // An out-of-range column reads as eNull, which row code handles the same way as a
            // string field.
            if (iCol < 0 || iCol >= m_FieldTypeArr.Count)
            {
                return CPMDataSet_CellBase.FieldType.eNull;
            }
            return m_FieldTypeArr[iCol];
        }

        public bool IsFieldPK(int iCol)
        {
            if (iCol < 0 || iCol >= m_FieldPKArr.Count)
            {
                return false;
            }
            return m_FieldPKArr[iCol];
        }

        /// <summary>
        /// 二进制字段, 按Blob绑定更新
        /// </summary>
        public bool IsUpdateAsBlobFiled(int iCol)
        {
            // An out-of-range column is never a blob, because it reads as eNull.
            return CPMDataSet_CellBase.FieldType.eBuf == GetFieldType(iCol);
        }
    }
}
