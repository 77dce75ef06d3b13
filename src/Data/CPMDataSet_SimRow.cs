using System;
using System.Text;

namespace FenleVio.Data
{
    /// <summary>
    /// 数据集的一行, 每个表头字段一个单元格
    /// </summary>
    class CPMDataSet_SimRow
    {
        /// <summary>
        /// The header is shared, not copied. A field added to it after this row was made has no
        /// cell here, and reading or writing that column throws.
        /// </summary>
        protected CPMDataSet_Header m_Header;
        //单元格的值, 按字段类型存放 int, double, string 或 byte[]
        protected object[] m_CellValueArr;
        //新增加的行
        protected bool m_bNewRow;
        //修改过的行
        protected bool m_bModified;

        /// <summary>
        /// 按表头创建一行, 单元格取其类型的空值
        /// </summary>
        public CPMDataSet_SimRow(CPMDataSet_Header header)
        {
            m_Header = header;
            // m_bModified starts false, so only m_bNewRow tells an unsaved new row apart from a
            // loaded one.
            m_bNewRow = true;
            m_bModified = false;
            int iFieldCount = header.GetFieldCount();
            m_CellValueArr = new object[iFieldCount];
            for (int iCol = 0; iCol < iFieldCount; iCol++)
            {
                switch (header.GetFieldType(iCol))
                {
                    case CPMDataSet_CellBase.FieldType.eNum:
                        m_CellValueArr[iCol] = 0;
                        break;
                    case CPMDataSet_CellBase.FieldType.eDouble:
                        m_CellValueArr[iCol] = 0.0;
                        break;
                    case CPMDataSet_CellBase.FieldType.eBuf:
                        m_CellValueArr[iCol] = new byte[0];
                        break;
                    // eString and eNull both start as "".
                    default:
                        m_CellValueArr[iCol] = "";
                        break;
                }
            }
        }

        public bool IsNewRow
        {
            get { return m_bNewRow; }
        }

        public bool GetRowModified()
        {
            return m_bModified;
        }

        /// <summary>
        /// 已写入数据库后, 清除新增和修改标记
        /// </summary>
        public void ResetUpdate()
        {
            m_bNewRow = false;
            m_bModified = false;
        }

        protected bool SetValue(int iCol, object value)
        {
            // There is no bounds or type check. The row is marked modified even when the new value
            // equals the old one.
            m_CellValueArr[iCol] = value;
            m_bModified = true;
            return true;
        }

        /// <summary>
        /// 文本按字段类型转换后保存, 数字字段的文本不能解析时返回假且不修改
        /// </summary>
        public bool SetAsString(int iCol, string sValue)
        {
            switch (m_Header.GetFieldType(iCol))
            {
                case CPMDataSet_CellBase.FieldType.eNum:
                    {
                        int iValue = 0;
                        // Uses the current culture. On failure both the cell and the modified flag
                        // keep their old values.
                        if (!int.TryParse(sValue, out iValue))
                        {
                            return false;
                        }
                        return SetValue(iCol, iValue);
                    }
                case CPMDataSet_CellBase.FieldType.eDouble:
                    {
                        double dValue = 0;
                        // double.TryParse follows the current culture, so which decimal separator
                        // it accepts depends on the system.
                        if (!double.TryParse(sValue, out dValue))
                        {
                            return false;
                        }
                        return SetValue(iCol, dValue);
                    }
                case CPMDataSet_CellBase.FieldType.eBuf:
                    // The text is stored as UTF-8 bytes, and GetAsString decodes it back the same
                    // way.
                    return SetValue(iCol, Encoding.UTF8.GetBytes(sValue));
                default:
                    return SetValue(iCol, sValue);
            }
        }

        public string GetAsString(int iCol)
        {
            object value = m_CellValueArr[iCol];
            byte[] buf = value as byte[];
            if (null != buf)
            {
                return Encoding.UTF8.GetString(buf);
            }
            // For a double cell ToString uses the current culture.
            return value.ToString();
        }

        public bool SetAsInteger(int iCol, int iValue)
        {
            switch (m_Header.GetFieldType(iCol))
            {
                case CPMDataSet_CellBase.FieldType.eNum:
                    return SetValue(iCol, iValue);
                case CPMDataSet_CellBase.FieldType.eDouble:
                    return SetValue(iCol, (double)iValue);
                default:
                    // Other fields receive the decimal text, so 42 becomes "42". For eBuf that
                    // text is stored as UTF-8 bytes.
                    return SetAsString(iCol, iValue.ToString());
            }
        }

        public int GetAsInteger(int iCol)
        {
            object value = m_CellValueArr[iCol];
            if (value is int)
            {
                return (int)value;
            }
            if (value is double)
            {
                // The cast truncates toward zero, so 2.9 gives 2 and -2.9 gives -2.
                return (int)(double)value;
            }
            int iValue = 0;
            // Text that does not parse reads as 0, which cannot be told apart from a stored 0.
            int.TryParse(GetAsString(iCol), out iValue);
            return iValue;
        }

        public bool SetAsFloat(int iCol, double dValue)
        {
            switch (m_Header.GetFieldType(iCol))
            {
                case CPMDataSet_CellBase.FieldType.eDouble:
                    return SetValue(iCol, dValue);
                case CPMDataSet_CellBase.FieldType.eNum:
                    // The cast truncates toward zero, so 3.7 is stored as 3.
                    return SetValue(iCol, (int)dValue);
                default:
                    // ToString uses the current culture, so this text may not parse back under a
                    // different culture.
                    return SetAsString(iCol, dValue.ToString());
            }
        }

        public double GetAsFloat(int iCol)
        {
            object value = m_CellValueArr[iCol];
            if (value is int)
            {
                return (int)value;
            }
            if (value is double)
            {
                return (double)value;
            }
            double dValue = 0;
            double.TryParse(GetAsString(iCol), out dValue);
            return dValue;
        }

        /// <summary>
        /// 保存 buf 的前 lBufSize 个字节; 非二进制字段按UTF-8文本保存
        /// </summary>
        public bool SetAsBlob(int iCol, byte[] buf, long lBufSize)
        {
            // lBufSize must lie in 0..buf.Length. A negative size throws at the allocation, and a
            // size larger than buf makes Array.Copy throw.
            byte[] aBuf = new byte[lBufSize];
            Array.Copy(buf, aBuf, lBufSize);
            // The copy is made before the type check, so both branches keep only the first
            // lBufSize bytes.
            if (CPMDataSet_CellBase.FieldType.eBuf != m_Header.GetFieldType(iCol))
            {
                return SetAsString(iCol, Encoding.UTF8.GetString(aBuf));
            }
            return SetValue(iCol, aBuf);
        }

        public bool GetAsBlob(int iCol, out byte[] buf, out long lBufSize)
        {
            // A blob cell returns its stored array, not a copy. Writing through buf changes the
            // cell without setting the modified flag. Other cells return fresh UTF-8 bytes of
            // their text.
            buf = m_CellValueArr[iCol] as byte[];
            if (null == buf)
            {
                buf = Encoding.UTF8.GetBytes(GetAsString(iCol));
            }
            lBufSize = buf.Length;
            // Always returns true. An empty cell gives a zero-length array.
            return true;
        }
    }
}
