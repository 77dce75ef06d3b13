/*
 * Calls a native library to turn packed parameter and vector buffers into a table or text that
 * managed code can read. BuildVectorParmDataSet decodes a buffer and caches the column names,
 * after which GetRowCount and GetAsString read cells by column name and row. Each string the
 * library returns is copied into a managed string and then handed back to String_FreeMem.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


namespace FenleVio.Data
{
    /// <summary>
    /// Wraps a native table decoded from a packed parameter buffer. The native table is freed when
    /// another buffer is decoded into this instance, or in the finalizer; field names are cached after
    /// decoding.
    /// </summary>
    class CBimDataSetInterface
    {
        //使用 CBIMDataBase 类查询表对应的数据映射表；此类针对缓存中的数据表进行操作
        //FirstBIMData主要用于构件单例信息解译
        protected System.IntPtr m_pTablePtr;
        //字段列表
        protected System.Collections.Generic.List<string> m_FieldInfoArr;

        [DllImport("PMGraphicGeoFunOpr.dll")]
        protected static extern IntPtr VectorParmDataSet_Buf2TablePtr(byte[] pBuf, long lBufSize);

        [DllImport("PMGraphicGeoFunOpr.dll")]
        protected static extern int DataSet_FieldCount(IntPtr pVectorParmTablePtr, ref int iFieldCount);

        [DllImport("PMGraphicGeoFunOpr.dll")]
        protected static extern int DataSet_FieldName(IntPtr pTablePtr, int iCol, ref IntPtr pFieldName);

        [DllImport("PMGraphicGeoFunOpr.dll")]
        protected static extern int DataSet_RowCount(IntPtr pTablePtr, ref int iRowCount);

        //从表中获取字符型数据
        [DllImport("PMGraphicGeoFunOpr.dll")]
        protected static extern int DataSet_CellValue(IntPtr pTablePtr, int iCol, int iRow, ref IntPtr pCellValue);

        [DllImport("PMGraphicGeoFunOpr.dll")]
        protected static extern int DataSet_FreeMem(IntPtr pTablePtr);

        //释放字符型内存
        [DllImport("PMGraphicGeoFunOpr.dll")]
        protected static extern int String_FreeMem(IntPtr pString);
        [DllImport("PMGraphicGeoFunOpr.dll")]
        protected static extern int VectorInfoBuf_String(byte[] pBuf, long lBufSize, ref IntPtr pVectorInfo);

        public CBimDataSetInterface()
        {
            m_pTablePtr = default(IntPtr);
            m_FieldInfoArr = new List<string>();
        }
        ~CBimDataSetInterface()
        {
            DataSet_FreeMem(m_pTablePtr);
        }

        //参数 pVectorParmBuf 代表构件或图元的简化参数，不包括扩展参
        public bool BuildVectorParmDataSet(byte[] pVectorParmBuf, long vectorParmBufSize)
        {
            if (null == pVectorParmBuf)
            {
                return false;
            }

            // A nonzero result is taken as the table handle; 0 means decoding failed and no fields
            // are read. A table decoded before is freed.
            IntPtr pTablePtr = VectorParmDataSet_Buf2TablePtr(pVectorParmBuf, vectorParmBufSize);

            if (IntPtr.Zero != pTablePtr)
            {
                DataSet_FreeMem(m_pTablePtr);
                m_pTablePtr = pTablePtr;
                //解译表头信息
                BuildFieldInfo();
                return true;
            }
            return false;
        }

        protected bool BuildFieldInfo()
        {
            int iFieldCount = 0;
            m_FieldInfoArr.Clear();
            // The cache is cleared first, so if the count cannot be read no column is known and
            // every GetAsString returns "".
            if (0 != DataSet_FieldCount(m_pTablePtr, ref iFieldCount))
            {
                return false;
            }            
            for (int i = 0; i < iFieldCount; i++)
            {
                IntPtr pFieldName = default(IntPtr);
                DataSet_FieldName(m_pTablePtr, i, ref pFieldName);
                // The text is copied before String_FreeMem releases the native buffer; reversing
                // the two would read freed memory.
                string sField = Marshal.PtrToStringAnsi(pFieldName);
                //释放字符型内存
                String_FreeMem(pFieldName);
                m_FieldInfoArr.Add(sField);
            }
            return true;
        }
        /// <summary>
        /// Exact, case-sensitive match; the first column with the name wins, and -1 means no such
        /// column.
        /// </summary>
        protected int GetFieldCol(string sCol)
        {
            for (int i = 0; i < m_FieldInfoArr.Count;i++)
            {
                if (m_FieldInfoArr[i] == sCol)
                {
                    return i; 
                }
            }
            return -1;
        }

        public int GetRowCount()
        {
            int iCount = 0;
            // The native return code is ignored, so iCount stays 0 when the call does not set it.
            DataSet_RowCount(m_pTablePtr, ref iCount);
            return iCount;
        }
        
        public string GetAsString(string sCol , int iRow)
        {
            int col = GetFieldCol(sCol);
            if (-1 == col)
                return "";

             IntPtr pCellValue = default(IntPtr);
             // Rows are zero-based for the caller and passed on one higher, so row 0 is requested
             // as native row 1.
             DataSet_CellValue(m_pTablePtr, col, iRow + 1, ref pCellValue);

             // If the library hands back a zero pointer, PtrToStringAnsi gives null rather than
             // "".
             string sCellValue = Marshal.PtrToStringAnsi(pCellValue);
             String_FreeMem(pCellValue);
            return sCellValue;
        }

        /// <summary>
        /// Works without any decoded table: a nonzero native result returns false and leaves
        /// sVectorInfo unchanged; otherwise the text is copied out and the native buffer freed.
        /// </summary>
        public static bool GetVectorInfo_string(byte[] pVectorInfoBuf, long vectorInfoSize , ref string sVectorInfo)
        {
            IntPtr pVectorInfo = default(IntPtr);
            int iResult = VectorInfoBuf_String(pVectorInfoBuf, vectorInfoSize, ref pVectorInfo);
            if (0 != iResult)
            {
                return false;
            }
            sVectorInfo = Marshal.PtrToStringAnsi(pVectorInfo);
            String_FreeMem(pVectorInfo);
            return true;
        }

    }
}
