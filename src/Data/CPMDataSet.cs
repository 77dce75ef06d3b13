/*
 * Keeps an in-memory table made of a header of typed columns, a list of rows built on that header,
 * and a list of deleted rows for a later database pass. Callers define columns through the header
 * methods, add rows with InsertRow, then read and write cells by column index or name and
 * zero-based row. Each cell accessor checks the column against the header count and the row
 * against the list before handing the call to the row object. LoadDataSetXMLBuf fills rows from an
 * XML buffer through SetAsString, and SaveDataSetXMLBuf writes the current rows out through
 * BuildItemXML and GetAsString, so both use one element layout.
 */
using System;
using System.Data;
using System.Xml;
using System.Collections.Generic;
using System.Text;

namespace FenleVio.Data
{
    /// <summary>
    /// PM数据集合界面
    /// </summary>
    class CPMDataSet
    {
        /// <summary>
        /// Used as the row element name in saved XML and as the table name in SQL built by
        /// subclasses; it starts null, and SaveDataSetXMLBuf reads its Length, so it has to be set
        /// before saving.
        /// </summary>
        protected string m_TableName;
        /// <summary>
        /// Column definitions, passed to each row's constructor, so every row created here refers
        /// to this one header object.
        /// </summary>
        protected CPMDataSet_Header m_Header;
        /// <summary>
        /// Current rows in order; every zero-based row argument indexes this list, and Reset
        /// empties it.
        /// </summary>
        protected List<CPMDataSet_SimRow> m_SimRowArr;
        // 保存删除的行
        protected List<CPMDataSet_SimRow> m_DelSimRowArr;
        /// <summary>
        /// PMDataSet父类.
        /// </summary>
        public CPMDataSet()
        {
            m_Header = new CPMDataSet_Header();
            m_SimRowArr = new List<CPMDataSet_SimRow>();
            m_DelSimRowArr = new List<CPMDataSet_SimRow>();
        }

        /// <summary>
        /// 设置表名.
        /// </summary>
        public string TableName
        {
            get{ return m_TableName; }
            set { m_TableName = value; }
        }

        #region  表头操作
        /// <summary>
        /// 增加表头字段.
        /// </summary>
        public bool AddField(string strColName,CPMDataSet_CellBase.FieldType fieldType)
        {
            return m_Header.AddField(strColName,fieldType);
        }

        /// <summary>
        /// 设置为主键值
        /// </summary>
        public bool SetFieldPK(int iCol)
        {
            return m_Header.SetFieldPK(iCol);
        }

        /// <summary>
        /// 获取字段索引
        /// </summary>
        public int GetFieldIndex(string strColName)
        {
            return m_Header.GetFieldIndex(strColName);
        }

        /// <summary>
        /// 获取字段数目.
        /// </summary>
        public int GetFieldCount()
        {
            return m_Header.GetFieldCount();
        }

        /// <summary>
        /// Returns true without checking iCol; any range handling is left to the header.
        /// </summary>
        public bool GetFieldName(int iCol, ref string sFieldName)
        {
            sFieldName = m_Header.GetFieldName(iCol);
            return true;
        }

        /// <summary>
        /// 获取字段类型.
        /// </summary>
        public bool GetFieldType(int iCol, ref CPMDataSet_CellBase.FieldType fieldType)
        {
            // As with GetFieldName, true comes back with no check of iCol here.
            fieldType = m_Header.GetFieldType(iCol);
            return true;
        }

        /// <summary>
        /// 是否是主键.
        /// </summary>
        public bool IsPKField(int iCol)
        {
            return m_Header.IsFieldPK(iCol);
        }
        #endregion

        #region 数据增删改查操作
        /// <summary>
        /// 获取数据行数目
        /// </summary>
        public  int GetRowCount()
        {
            return m_SimRowArr.Count;
        }

        /// <summary>
        ///  获取数据行是否为新增加的
        /// </summary>
        public bool GetRowNew(int iRow)
        {
            // An out-of-range row reports false, the same as an existing row that is not new.
            if (iRow < 0 || m_SimRowArr.Count <= iRow)
            {
                return false;
            }
            return m_SimRowArr[iRow].IsNewRow;
        }

        /// <summary>
        /// 插入行.
        /// </summary>
        public int InsertRow(int iIndex)
        {
            // An index of 0 or less, or above the row count, appends and returns the new last
            // index; an index from 1 to the count inserts there and returns it, so this method
            // never puts a row in front of row 0. Example: with 3 rows, InsertRow(0) and
            // InsertRow(5) both return 3, while InsertRow(1) returns 1 and moves the old rows 1
            // and 2 to 2 and 3.
            if (iIndex <= 0 || iIndex > m_SimRowArr.Count)
            {
                CPMDataSet_SimRow aSimRowInfo = new CPMDataSet_SimRow(m_Header);
                m_SimRowArr.Add(aSimRowInfo);
                return m_SimRowArr.Count - 1;
            }
            else
            {
                // 在指定位置插入一行
                CPMDataSet_SimRow aSimRowInfo = new CPMDataSet_SimRow(m_Header);
                m_SimRowArr.Insert(iIndex, aSimRowInfo);
                return iIndex;
            }
        }
        #endregion


        #region 内存中的DataSet  XML操作
        /// <summary>
        /// 清空数据.
        /// </summary>
        public void Reset()
        {
            // Clears both lists, so deleted rows not yet sent to a database are dropped too; the
            // header and table name stay.
            m_SimRowArr.Clear();
            m_DelSimRowArr.Clear();
        }

        /// <summary>
        /// LoadDataSetXMLBuf 读取DataSet
        /// </summary>
        /// <param name="sXMLBuf"></param>
        /// <returns></returns>
        public bool LoadDataSetXMLBuf(string sXMLBuf,bool bAppend)
        {
            // 开始解析dataset,XML
            XmlDocument aPMXmlDocument = new XmlDocument();
            // With no resolver, DTDs or external entities that the buffer refers to are not
            // fetched.
            aPMXmlDocument.XmlResolver = null;
            // Malformed XML throws XmlException here and is not caught, and the rows already
            // present stay. With bAppend they are kept and loaded rows are appended after them;
            // without it they are cleared first.
            aPMXmlDocument.LoadXml(sXMLBuf);
            if (!bAppend)
            {
                Reset();
            }
            XmlElement aDataRoot = aPMXmlDocument.DocumentElement;
            // 没有records
            if (aDataRoot == null)
            {
                // A document with no root element still counts as success, leaving the rows as
                // they stood after the optional Reset.
                return true;
            }

            XmlNode PNodeDataInstance;
            XmlNode PNodeRepCur;
            XmlNode PNodeRepField;
            XmlNode PNodeBuff;
            XmlAttributeCollection vNewAttributeCollection;

            string strBuff;
            string strCellName;

            // Records are read only from the root's first child; in the layout SaveDataSetXMLBuf
            // writes, that child is DataInstance, and the Databefore section after it is not read.
            PNodeDataInstance = aDataRoot.FirstChild;

            PNodeRepCur = PNodeDataInstance.FirstChild;
            while (PNodeRepCur != null)
            {
                // 判断缓冲状态
                vNewAttributeCollection = PNodeRepCur.Attributes;
                PNodeBuff = vNewAttributeCollection.GetNamedItem("buff");
                // 判断是否时删除行.
                if (PNodeBuff != null)
                {
                    strBuff = PNodeBuff.Value ;
                }
                else
                {
                    strBuff = "filter";
                }

                // Only buff="delete" excludes a record, because the first test is covered by the
                // second: "primary", any other value, and a missing attribute (turned into
                // "filter") all load.
                if (strBuff == "primary" || strBuff != "delete" )
                {
                    // InsertRow(0) always appends, so loaded records keep their file order after
                    // any rows already present.
                    int row = InsertRow(0);
                    // 获取字段
                    PNodeRepField = PNodeRepCur.FirstChild;

                    while (PNodeRepField != null)
                    {
                        strCellName = PNodeRepField.Name;

                        // Child elements are matched to columns by name, not by position, so their
                        // order inside a record does not matter; a name that GetFieldIndex maps to
                        // -1 has its text dropped.
                        int viFindCol = GetFieldIndex(strCellName);
                        if (viFindCol != -1)
                        {
                            // InnerText has entities decoded, so "&amp;" in the file arrives as
                            // "&". Values are stored as strings, and conversion to the column type
                            // is left to the row's SetAsString.
                            SetAsString(viFindCol, row, PNodeRepField.InnerText);
                        }
                        // 下一个字段
                        PNodeRepField = PNodeRepField.NextSibling;
                    }
                }
                // 下一个Record
                PNodeRepCur = PNodeRepCur.NextSibling;
            }
            // True for any document that parses, even when no record matched a column.
            return true;
        }

        /// <summary>
        /// 保存XML数据.
        /// </summary>
        public bool SaveDataSetXMLBuf(ref string sXMLBuf)
        {
            string strTableName = TableName;
            // An empty table name is written as "table"; any other name goes between the single
            // quotes as given.
            if (strTableName.Length <= 0)
            {
                strTableName = "table";
            }

            // 记录保存表格
            StringBuilder vstrDataSetFile = new StringBuilder();
            // Cleared before the field check, so a false return leaves an empty buffer rather than
            // the caller's old text.
            sXMLBuf = "";
            if (m_Header.GetFieldCount() <= 0)
            {
                return false;
            }

            int rowIndex;
            int vrowCount = this.GetRowCount();
            // 构造头结构
            // 构造行结构


            vstrDataSetFile.Append("<?xml version=\"1.0\" encoding=\"GB2312\" ?>");
            vstrDataSetFile.Append("<!-- Generated by DataSet 1.0 Component  -->");
            vstrDataSetFile.Append("<Data TableName='" + strTableName + "'>");

            StringBuilder  vstr_XML_Current = new StringBuilder();
            StringBuilder vstr_XML_Before = new StringBuilder();
            // The quotes are part of the value because BuildItemXML writes it straight after
            // buff=, giving buff="primary", which the loader reads as a normal record.
            string str_buff = "\"primary\"";
            // Row numbers are one-based here: BuildItemXML writes the number as rowid and reads
            // cells at row - 1. Example: with 2 rows the elements get rowid "1" and "2" and hold
            // rows 0 and 1.
            for (rowIndex = 1; rowIndex <= vrowCount; rowIndex++)
            {
                string strXMLBuf = "";
                string strBeforeXMLBuf = "";
                BuildItemXML(strTableName, rowIndex, str_buff, ref strXMLBuf, ref strBeforeXMLBuf);
                vstr_XML_Current.Append(strXMLBuf);
                if (strBeforeXMLBuf.Length > 0)
                {
                    vstr_XML_Before.Append(strBeforeXMLBuf );
                }
            }

            // Only rows in m_SimRowArr are written; rows held in m_DelSimRowArr do not appear in
            // the output.
            vstrDataSetFile.Append("<DataInstance>");
            vstrDataSetFile.Append(vstr_XML_Current);
            vstrDataSetFile.Append("</DataInstance>");

            vstrDataSetFile.Append("<Databefore>");
            vstrDataSetFile.Append(vstr_XML_Before);

            vstrDataSetFile.Append("</Databefore>");
            // 结束数据
            vstrDataSetFile.Append("</Data>");
            sXMLBuf = vstrDataSetFile.ToString();
            return true;
        }

        /// <summary>
        /// 构造指定行的XML
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="row">行号,从1开始</param>
        /// <param name="sbuff"></param>
        /// <param name="sXMLBuf"></param>
        /// <param name="sXMLBefore"></param>
        /// <returns></returns>
        protected bool BuildItemXML(string tableName, int row, string sbuff, ref string sXMLBuf, ref string sXMLBefore)
        {
            bool hasChanged = false;
            bool isNew =false ;
            // 构造行结构
            string vhasChanged = hasChanged && !isNew?"hasChanges=\"modified\" ":"";
            string visNew = isNew ?" IsNew=\"true\" ":"";


            StringBuilder stringColInfo = new StringBuilder();

            // One child element per header column, in column order and named after the field;
            // every column is written, so a row loaded from a record that lacked some elements
            // gains them on save, holding whatever GetAsString returns.
            for (int curCol = 0; curCol < this.GetFieldCount(); curCol++)
            {
                string vval = GetAsString(curCol, row - 1);
                string sFieldName = m_Header.GetFieldName(curCol);
                CPMDataSet_CellBase.FieldType aFieldType=m_Header.GetFieldType(curCol);
                if (CPMDataSet_CellBase.FieldType.eString == aFieldType)
                {
                    // "&" must be replaced first. Doing it after "<" would turn the "&lt;" just
                    // written into "&amp;lt;". Only eString columns are escaped, and other types
                    // are written in their string form.
                    vval = vval.Replace("&", "&amp;");
                    vval = vval.Replace("<", "&lt;");
                    vval = vval.Replace(">", "&gt;");
                }

                stringColInfo.Append("<");
                stringColInfo.Append(sFieldName);
                stringColInfo.Append(">");

                stringColInfo.Append(vval);

                stringColInfo.Append("</");
                stringColInfo.Append(sFieldName);
                stringColInfo.Append(">");
            }

            // 构造行结构
            StringBuilder vstrXMLBuf = new StringBuilder();
            // Example: table "t", row 1 and a single field id holding 5 give <t rowid="1"
            // buff="primary"><id>5</id></t>.
            vstrXMLBuf.Append("<" );
            vstrXMLBuf.Append(tableName );
            vstrXMLBuf.Append( " ");
            vstrXMLBuf.Append( vhasChanged+visNew);
            vstrXMLBuf.Append("rowid=");
            vstrXMLBuf.Append("\"");
            vstrXMLBuf.Append(row.ToString());
            vstrXMLBuf.Append( "\" buff=");
            vstrXMLBuf.Append(sbuff);

            vstrXMLBuf.Append(">");
            vstrXMLBuf.Append(stringColInfo);
            vstrXMLBuf.Append("</");
            vstrXMLBuf.Append(tableName);
            vstrXMLBuf.Append(">");
            // 保存增量.
            sXMLBuf = vstrXMLBuf.ToString();
            return true;
        }
        #endregion


        #region 数据集合操作
        /// <summary>
        /// 设置整数类型的值.
        /// </summary>
        /// <param name="sCol">列名称</param>
        /// <param name="iRow">行</param>
        /// <param name="iValue">值</param>
        /// <returns></returns>
        public bool SetAsInteger(string sCol, int iRow, int iValue)
        {
            // A name that GetFieldIndex maps to -1 fails the column check in the index overload
            // and returns false; every other by-name overload here works the same way.
            return SetAsInteger(GetFieldIndex(sCol), iRow, iValue);
        }

        /// <summary>
        /// 设置整数类型的值.
        /// </summary>
        /// <param name="iCol">列</param>
        /// <param name="iRow">行</param>
        /// <param name="iValue">值</param>
        /// <returns></returns>
        public bool SetAsInteger(int iCol, int iRow, int iValue)
        {
            // Column is checked against the header and row against the list before the row object
            // is called; a failed check returns false and changes nothing.
            if (iCol < 0 || m_Header.GetFieldCount() <= iCol)
            {
                return false;
            }
            if (iRow < 0 || m_SimRowArr.Count <= iRow)
            {
                return false;
            }
            return m_SimRowArr[iRow].SetAsInteger(iCol, iValue);
        }

        /// <summary>
        ///  获取整数类型的值
        /// </summary>
        /// <param name="iCol">列</param>
        /// <param name="iRow">行</param>
        /// <returns></returns>
        public int GetAsInteger(int iCol, int iRow)
        {
            // Out-of-range positions give 0, which cannot be told apart from a stored 0.
            if (iCol < 0 || m_Header.GetFieldCount() <= iCol)
            {
                return 0;
            }
            if (iRow < 0 || m_SimRowArr.Count <= iRow)
            {
                return 0;
            }
            return m_SimRowArr[iRow].GetAsInteger(iCol);
        }

        /// <summary>
        ///  获取整数类型的值
        /// </summary>
        /// <param name="sColName">列名称</param>
        /// <param name="iRow">行</param>
        /// <returns></returns>
        public int GetAsInteger(string sColName, int iRow)
        {
            return GetAsInteger(GetFieldIndex(sColName), iRow);
        }

        /// <summary>
        /// 设置字符串类型的值.
        /// </summary>
        /// <param name="sCol">列名称</param>
        /// <param name="iRow">行</param>
        /// <param name="sValue">字符串</param>
        /// <returns></returns>
        public bool SetAsString(string sCol, int iRow, string sValue)
        {
            return SetAsString(GetFieldIndex(sCol), iRow, sValue);
        }
        /// <summary>
        /// 设置字符串类型的值.
        /// </summary>
        /// <param name="iCol">列</param>
        /// <param name="iRow">行</param>
        /// <param name="sValue">字符串</param>
        /// <returns></returns>
        public bool SetAsString(int iCol, int iRow, string sValue)
        {
            if (iCol < 0 || m_Header.GetFieldCount() <= iCol)
            {
                return false;
            }
            if (iRow < 0 || m_SimRowArr.Count <= iRow)
            {
                return false;
            }
            return m_SimRowArr[iRow].SetAsString(iCol, sValue);
        }

        /// <summary>
        ///  获取字符串的值
        /// </summary>
        /// <param name="iCol">列</param>
        /// <param name="iRow">行</param>
        /// <returns></returns>
        public string GetAsString(int iCol, int iRow)
        {
            if (iCol < 0 || m_Header.GetFieldCount() <= iCol)
            {
                // Out-of-range positions give an empty string rather than null, so a caller such
                // as BuildItemXML can go on to call Replace on it.
                return "";
            }
            if (iRow < 0 || m_SimRowArr.Count <= iRow)
            {
                return "";
            }
            return m_SimRowArr[iRow].GetAsString(iCol);
        }

        /// <summary>
        /// 获取字符串类型的值.
        /// </summary>
        /// <param name="sColName">列名称</param>
        /// <param name="iRow">行</param>
        /// <returns></returns>
        public string GetAsString(string sColName, int iRow)
        {
            return GetAsString(GetFieldIndex(sColName), iRow);
        }

        /// <summary>
        /// Stores a double through the name lookup and forwards to the index overload.
        /// </summary>
        public bool SetAsFloat(string sCol, int iRow, double dValue)
        {
            return SetAsFloat(GetFieldIndex(sCol), iRow, dValue);
        }

        /// <summary>
        ///  均以double类型返回
        /// </summary>
        /// <param name="iCol">列</param>
        /// <param name="iRow">行</param>
        /// <param name="dValue"></param>
        /// <returns></returns>
        public bool SetAsFloat(int iCol, int iRow, double dValue)
        {
            if (iCol < 0 || m_Header.GetFieldCount() <= iCol)
            {
                return false;
            }
            if (iRow < 0 || m_SimRowArr.Count <= iRow)
            {
                return false;
            }
            return m_SimRowArr[iRow].SetAsFloat(iCol, dValue);
        }

        /// <summary>
        ///  浮点类型
        /// </summary>
        /// <param name="iCol">列</param>
        /// <param name="iRow">行</param>
        /// <returns></returns>
        public double GetAsFloat(int iCol, int iRow)
        {
            if (iCol < 0 || m_Header.GetFieldCount() <= iCol)
            {
                // Out-of-range positions give 0.0.
                return 0;
            }
            if (iRow < 0 || m_SimRowArr.Count <= iRow)
            {
                return 0;
            }
            return m_SimRowArr[iRow].GetAsFloat(iCol);
        }

        /// <summary>
        ///  浮点类型
        /// </summary>
        /// <param name="sColName">列名称</param>
        /// <param name="iRow">行</param>
        /// <returns></returns>
        public double GetAsFloat(string sColName, int iRow)
        {
            return GetAsFloat(GetFieldIndex(sColName), iRow);
        }

        /// <summary>
        /// 设置Blob类型的数据
        /// </summary>
        /// <param name="sCol">列名称</param>
        /// <param name="iRow">行</param>
        /// <param name="buf"></param>
        /// <param name="lBufSize"></param>
        /// <returns></returns>
        public bool SetAsBlob(string sCol, int iRow, byte[] buf, long lBufSize)
        {
            return SetAsBlob(GetFieldIndex(sCol), iRow, buf, lBufSize);
        }

        /// <summary>
        /// 设置Blob类型的数据
        /// </summary>
        /// <param name="iCol">列</param>
        /// <param name="iRow">行</param>
        /// <param name="buf"></param>
        /// <param name="lBufSize"></param>
        /// <returns></returns>
        public bool SetAsBlob(int iCol, int iRow, byte[] buf, long lBufSize)
        {
            if (iCol < 0 || m_Header.GetFieldCount() <= iCol)
            {
                return false;
            }
            if (iRow < 0 || m_SimRowArr.Count <= iRow)
            {
                return false;
            }
            // The buffer and its stated size are handed to the row together; this method does not
            // compare lBufSize with buf.Length.
            return m_SimRowArr[iRow].SetAsBlob(iCol, buf, lBufSize);
        }

        /// <summary>
        ///  获取Blob的数据类型
        /// </summary>
        /// <param name="iCol">列</param>
        /// <param name="iRow">行</param>
        /// <param name="buf"></param>
        /// <param name="lBufSize"></param>
        /// <returns></returns>
        public bool GetAsBlob(int iCol, int iRow, out byte[] buf, out long lBufSize)
        {
            // Out parameters must be assigned before the early returns, so a failed check yields a
            // null buffer and size 0.
            buf = null;
            lBufSize = 0;
            if (iCol < 0 || m_Header.GetFieldCount() <= iCol)
            {
                return false;
            }
            if (iRow < 0 || m_SimRowArr.Count <= iRow)
            {
                return false;
            }
            return m_SimRowArr[iRow].GetAsBlob(iCol, out buf, out lBufSize);
        }

        /// <summary>
        /// 获取Blob类型数据
        /// </summary>
        /// <param name="sColName">列名称</param>
        /// <param name="iRow">行</param>
        /// <param name="buf"></param>
        /// <param name="lBufSize"></param>
        /// <returns></returns>
        public bool GetAsBlob(string sColName, int iRow, out byte[] buf, out long lBufSize)
        {
            // The index overload assigns both out values again on every path.
            buf = null;
            lBufSize = 0;
            return GetAsBlob(GetFieldIndex(sColName), iRow, out buf, out lBufSize);
        }

        /// <summary>
        /// 重置更新状态
        /// </summary>
        public bool ResetUpdate()
        {
            // Clears the new and modified flags of every row.
            for (int i = 0; i < m_SimRowArr.Count; i++)
            {
                // Called by DoUpdataSql after a successful write, so afterwards no row is picked
                // up by its insert or update passes until its flags are set again.
                m_SimRowArr[i].ResetUpdate();
            }
            return true;
        }
        #endregion
    }
}
