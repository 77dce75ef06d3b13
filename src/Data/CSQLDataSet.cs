/*
 * Extends the in-memory table with a write-back to a database through a connection object given by
 * SetConnectOpr. DoUpdataSql finds the key columns, then sends the pending deletes, then updates
 * for existing rows marked modified, then inserts for rows marked new, and clears the row flags
 * only when all three passes succeeded. Each pass builds its SQL text from the table and field
 * names, asks the connection for a statement object at the first row that needs one, then binds
 * each row's cells to @-named parameters by column type and runs it. A pass with no rows to handle
 * prepares and sends nothing.
 */
using System.Data;
using System.Collections.Generic;
using System.Text;

namespace FenleVio.Data
{
    /// <summary>
    /// SQL数据集
    /// </summary>
    class CSQLDataSet : CPMDataSet
    {
        /// <summary>
        /// Null until SetConnectOpr is called; DoUpdataSql refuses to run without it, and each pass
        /// uses it to prepare statements.
        /// </summary>
        protected CBimConnectOpr m_ConnectOpr;

        /// <summary>
        /// SQL数据集
        /// </summary>
        public CSQLDataSet()
        {
            m_ConnectOpr = null;
        }

        /// <summary>
        ///  定义数据连接状态.
        /// </summary>
        ///<param name="connectOpr">数据库控制指针.</param>
        public void SetConnectOpr(CBimConnectOpr connectOpr)
        {
            // Only the reference is stored; passing null makes the next DoUpdataSql stop with a
            // message.
            m_ConnectOpr = connectOpr;
        }

        /// <summary>
        /// 把DataSet类型的数据，更新到SQL数据库中
        /// </summary>
        public bool DoUpdataSql()
        {
            // 增加数据库连接控制
            if (m_ConnectOpr==null)
            {
                FenleVio.Common.Unit.ShowMessageBox("没有绑定数据库,不能做更新.", "示例Revit");
                return false;
            }

            // 记录主键位置
            List<int> arrPKCol= new List<int>();
            List<int> arrDoSqlUpdateAsBlobCol=new List<int>();
            // Key columns are gathered in header order, which fixes the order of the terms in the
            // delete and update where clauses.
            for (int i = 0; i < m_Header.GetFieldCount(); i++)
            {
                if (m_Header.IsUpdateAsBlobFiled(i))
                {
                    arrDoSqlUpdateAsBlobCol.Add(i);
                }
                //是否是PK字段
                if (m_Header.IsFieldPK(i))
                {
                    arrPKCol.Add(i);
                }
            }

            // Without a key column no row could be matched for delete or update, so nothing is
            // sent at all.
            if (arrPKCol.Count == 0)
            {
                FenleVio.Common.Unit.ShowMessageBox("Pimary Key Column not found!", "示例Revit");
                return false;
            }

            //  删除执行数据库-------------------------------------------------
            bool bRes = DoDeleteActive(arrPKCol);

            //  update 数据库-------------------------------------------------
            bRes = DoMdfActive(arrPKCol) && bRes;

            // 增加执行数据库------------------------------------------------
            bRes = DoInsertActive() && bRes;

            // A statement that could not be prepared is shown as a message box and gives false;
            // the change flags are then kept, so the changes can be written again.
            if (!bRes)
            {
                // bRes is built as pass() && bRes, so each pass still runs after an earlier one
                // failed; with the operands swapped, && would skip the later passes.
                return false;
            }
            // Deletes that did run are already gone from the deleted list, so after a failed run a
            // retry sends only updates and inserts again.
            ResetUpdate();

            return true;
        }

        /// <summary>
        ///  删除执行数据库
        /// </summary>
        protected bool DoDeleteActive(List<int> arrPKCol)
        {
            StringBuilder aStringBuilder = new StringBuilder();
            CSQLTableCtrl PSqlTableCtrl = null;

            // The delete statement is prepared once, on the first row, and is rebound with new
            // values for each row. If preparing fails, false is returned and the deleted rows are
            // kept.
            bool bFirst = true;
            // 删除表
            for (int row = 0; row < m_DelSimRowArr.Count; row++)
            {
                // 具体某一行
                CPMDataSet_SimRow aRowData = m_DelSimRowArr[row];

                // 如果是第一行.
                if (bFirst)
                {
                    // 构造delete语句 
                    aStringBuilder.Clear();
                    // Example: key columns id and objid on table T give "id=@id and objid=@objid",
                    // then "delete from T where id=@id and objid=@objid".
                    for (int i = 0; i < arrPKCol.Count; i++)
                    {
                        int fieldIndex = arrPKCol[i];

                        if (aStringBuilder.Length > 0)
                        {
                            aStringBuilder.Append(" and ");
                        }
                        string sFieldName = m_Header.GetFieldName(fieldIndex);

                        aStringBuilder.Append(sFieldName);
                        aStringBuilder.Append("=@");
                        aStringBuilder.Append(sFieldName);
                    }
                    string sql = string.Format("delete from {0:s} where {1:s}", TableName, aStringBuilder.ToString());
                    // The statement is prepared only once a deleted row exists, so an empty list
                    // sends nothing and returns true.
                    if (!m_ConnectOpr.GetSQLTableCtrl(sql, ref PSqlTableCtrl))
                    {
                        FenleVio.Common.Unit.ShowMessageBox(string.Format("DoSqlUpdate():{0:s}",sql), "示例Revit");
                        return false;
                    }
                    bFirst = false;
                }
                //类型修改
                for (int i = 0; i < arrPKCol.Count; i++)
                {
                    int fieldIndex = arrPKCol[i];
                    string viFieldName = m_Header.GetFieldName(fieldIndex);
                    CPMDataSet_CellBase.FieldType viFieldType = m_Header.GetFieldType(fieldIndex);
                    // The type comes from the header, not the row: eNum goes through
                    // BindAsInterger, eDouble through BindAsDouble, eBuf key columns are not
                    // bound, and every other type is bound as text.
                    switch (viFieldType)
                    {
                        case CPMDataSet_CellBase.FieldType.eNum:
                            {
                                PSqlTableCtrl.BindAsInterger(viFieldName, aRowData.GetAsInteger(fieldIndex));
                            }
                            break;
                        case CPMDataSet_CellBase.FieldType.eDouble:
                            {
                                PSqlTableCtrl.BindAsDouble(viFieldName, aRowData.GetAsFloat(fieldIndex));
                            }
                            break;
                        case CPMDataSet_CellBase.FieldType.eBuf:
                            break;
                        case CPMDataSet_CellBase.FieldType.eString:
                        default:
                            {
                                PSqlTableCtrl.BindAsString(viFieldName, aRowData.GetAsString(fieldIndex));
                            }
                            break;
                    }
                }
                // 执行删除操作
                PSqlTableCtrl.Update();
            }
            // The deleted list is emptied once every delete has run.
            m_DelSimRowArr.Clear();
            return true;
        }

        /// <summary>
        ///  增加执行数据库
        /// </summary>
        protected bool DoInsertActive()
        {
            // Column counter for the statement text, reset before use.
            int iCurCol = 0;

            bool bFirst = true;
            CSQLTableCtrl PSqlTableCtrl = null;

            // 增加行
            for (int iRow = 0; iRow < this.GetRowCount(); iRow++)
            {
                //是新增加的一行.
                if (GetRowNew(iRow))
                {
                    // Only rows flagged new are inserted; whether a loaded or inserted row starts
                    // flagged is set by the row class.
                    CPMDataSet_SimRow aRowData = m_SimRowArr[iRow];
                    // 临时字符串变量
                    if (bFirst)
                    {
                        // 构造Insert语句 
                        StringBuilder sbFieldNames = new StringBuilder();
                        StringBuilder sbParmNames = new StringBuilder();
                        iCurCol = 0;
                        // Every column is listed, key columns included, in header order. Example:
                        // fields id and objid on table T give insert into T (id,objid) values
                        // (@id,@objid).
                        for (; iCurCol < m_Header.GetFieldCount(); iCurCol++)
                        {
                            if (sbFieldNames.Length > 0)
                            {
                                sbFieldNames.Append(  ",");
                                sbParmNames.Append(",");
                            }
                            string sFieldName = m_Header.GetFieldName(iCurCol);
                            sbFieldNames.Append(sFieldName);
                            sbParmNames.Append( "@" + sFieldName);
                        }

                        string sql = string.Format("insert into {0:s} ({1:s}) values ({2:s})", TableName, sbFieldNames.ToString(), sbParmNames.ToString());

                        if (!m_ConnectOpr.GetSQLTableCtrl(sql, ref PSqlTableCtrl))
                        {
                            FenleVio.Common.Unit.ShowMessageBox(string.Format("DoSqlUpdate():{0:s}",sql), "示例Revit");
                            return false;
                        }
                        bFirst = false;
                    }

                    // Each row binds every column again under the parameter names the statement
                    // was built with, so the previous row's values are replaced before Update
                    // runs.
                    int iFieldCount = m_Header.GetFieldCount();
                    for (int i = 0; i < iFieldCount; i++)
                    {
                        // 类型
                        CPMDataSet_CellBase.FieldType vFieldType = m_Header.GetFieldType(i);
                        string sFieldName = m_Header.GetFieldName(i);
                        switch (vFieldType)
                        {
                            case CPMDataSet_CellBase.FieldType.eNum:
                                {
                                    PSqlTableCtrl.BindAsInterger(sFieldName, aRowData.GetAsInteger(i));
                                }
                                break;
                            case CPMDataSet_CellBase.FieldType.eDouble:
                                {
                                    PSqlTableCtrl.BindAsDouble(sFieldName, aRowData.GetAsFloat(i));
                                }
                                break;
                            // eBuf columns are bound as blobs.
                            case CPMDataSet_CellBase.FieldType.eBuf:
                                {
                                    byte[] pBuf = null;
                                    long lBufSize = 0;
                                    aRowData.GetAsBlob(i, out pBuf, out lBufSize);
                                    PSqlTableCtrl.BindAsBlob(sFieldName, pBuf);
                                }
                                break;
                            case CPMDataSet_CellBase.FieldType.eString:
                            default:
                                {
                                    PSqlTableCtrl.BindAsString(sFieldName, aRowData.GetAsString(i));
                                }
                                break;
                        }
                    }
                    PSqlTableCtrl.Update();
                }
            }
            // True even when no row was new, in which case no statement was prepared.
            return true;
        }

        /// <summary>
        /// 修改执行数据库
        /// </summary>
        bool DoMdfActive(List<int> arrPKCol)
        {
            // 增加数据库连接控制
            CSQLTableCtrl PSqlTableCtrl = null;

            bool bFirst = true;
            // 修改字段存储数组.
            List<int> arrModiFieldCol = new List<int>();

            // 修改行
            for (int iRow = 0; iRow < this.GetRowCount(); iRow++)
            {
                // New rows are left to DoInsertActive even if they were also changed, so no row is
                // both inserted and updated in one run.
                if (!GetRowNew(iRow))
                {
                    CPMDataSet_SimRow aRowData = m_SimRowArr[iRow];
                    // Only rows the row object reports as modified are sent.
                    if (aRowData.GetRowModified())
                    {
                        // 临时字符串变量
                        if (bFirst)
                        {
                            // 构造update语句 
                            StringBuilder aStringBuilder = new StringBuilder();
                            // The set list covers every column, not just changed ones, so the
                            // whole row is written, and key columns are set to their own current
                            // value too.
                            for (int i = 0; i < m_Header.GetFieldCount(); i++)
                            {
                                if (aStringBuilder.Length > 0)
                                {
                                    aStringBuilder.Append( ",");
                                }
                                string sFieldName = m_Header.GetFieldName(i);
                                aStringBuilder.Append(sFieldName);
                                aStringBuilder.Append("=@");
                                aStringBuilder.Append(sFieldName);

                                arrModiFieldCol.Add(i);
                            }

                            StringBuilder sPKStrBuilder = new StringBuilder();
                            for (int i = 0; i < arrPKCol.Count; i++)
                            {
                                int fieldIndex = arrPKCol[i];
                                if (i > 0)
                                {
                                    sPKStrBuilder.Append(" and ");
                                }
                                string sFieldName = m_Header.GetFieldName(fieldIndex);
                                sPKStrBuilder.Append(sFieldName);
                                sPKStrBuilder.Append("=@");
                                sPKStrBuilder.Append(sFieldName);

                                // Key indexes are appended after all columns, so each key column
                                // appears twice in the binding list and its value is bound to the
                                // same @ name twice.
                                arrModiFieldCol.Add(fieldIndex);
                            }


                            // Example: fields id, objid, key, valueid with key id on table T give
                            // update T set id=@id,objid=@objid,key=@key,valueid=@valueid where
                            // id=@id, and a binding list of 0,1,2,3,0.
                            string sql = string.Format("update {0:s} set {1:s} where {2:s}", TableName, aStringBuilder.ToString(), sPKStrBuilder.ToString());

                            if (!m_ConnectOpr.GetSQLTableCtrl(sql, ref PSqlTableCtrl))
                            {
                                FenleVio.Common.Unit.ShowMessageBox(string.Format("DoSqlUpdate():{0:s}",sql), "示例Revit");
                                return false;
                            }
                            bFirst = false;
                        }

                        // The binding list is built once with the statement and reused for each
                        // later modified row; the where part takes the key's current value, so the
                        // row is matched by the key it holds now.
                        for (int i = 0; i < arrModiFieldCol.Count; i++)
                        {
                            int fieldIndex = arrModiFieldCol[i];
                            CPMDataSet_CellBase.FieldType vFieldType = m_Header.GetFieldType(fieldIndex);
                            string viFieldName = m_Header.GetFieldName(fieldIndex);
                            switch (vFieldType)
                            {
                                case CPMDataSet_CellBase.FieldType.eNum:
                                    {
                                        PSqlTableCtrl.BindAsInterger(viFieldName, aRowData.GetAsInteger(fieldIndex));
                                    }
                                    break;
                                case CPMDataSet_CellBase.FieldType.eDouble:
                                    {
                                        PSqlTableCtrl.BindAsDouble(viFieldName, aRowData.GetAsFloat(fieldIndex));
                                    }
                                    break;
                                // Unlike the delete pass, blob columns are bound here, taking the
                                // buffer from GetAsBlob; the size it returns is not passed on.
                                case CPMDataSet_CellBase.FieldType.eBuf:
                                    {
                                        byte[] pBuf = null;
                                        long lBufSize = 0;
                                        aRowData.GetAsBlob(fieldIndex, out pBuf, out lBufSize);
                                        PSqlTableCtrl.BindAsBlob(viFieldName, pBuf);
                                    }
                                    break;
                                case CPMDataSet_CellBase.FieldType.eString:
                                default:
                                    {
                                        PSqlTableCtrl.BindAsString(viFieldName, aRowData.GetAsString(fieldIndex));
                                    }
                                    break;
                            }
                        }
                        PSqlTableCtrl.Update();
                    }
                }
            }
            return true;
        }
    }
}
