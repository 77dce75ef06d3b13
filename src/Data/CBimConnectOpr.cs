/*
 * Owns the SQLite connection used by the data classes. ConnectDb opens or creates the file,
 * GetSQLTableCtrl wraps a query in a CSQLTableCtrl that the caller runs and disposes, and CloseDb
 * ends the connection. DoCreateSQLTable and IsTableExsit build and run their own statements on the
 * same connection. Failures to connect or close are shown in a message box rather than thrown.
 */
using System;
using System.Linq;
using System.Text;
using System.Data.SQLite;
using FenleVio.Common;

namespace FenleVio.Data
{
    class CBimConnectOpr
    {
        protected string m_strDbFilePath;
        //数据库连接
        protected SQLiteConnection m_Connection;

        public CBimConnectOpr()
        {
            m_Connection = null;
            m_strDbFilePath = "";
        }
        ~CBimConnectOpr()
        {
        }
        //bOpenDb 为真时代表打开文件，为假时代表创建文件
        public bool ConnectDb(bool bOpenDb, string sDbFilePath)
        {
            try
            {
                if (!bOpenDb)
                {//为假时代表创建文件
                    SQLiteConnection.CreateFile(sDbFilePath);
                }

                m_Connection = new SQLiteConnection();
                // The path goes through the connection string builder, so characters in it are
                // quoted rather than breaking the connection string; any error is shown to the
                // user and returns false.
                SQLiteConnectionStringBuilder connectString = new SQLiteConnectionStringBuilder();
                connectString.DataSource = sDbFilePath;
                m_Connection.ConnectionString = connectString.ToString();
                m_Connection.Open();
            }
            catch (Exception e)
            {
                Unit.ShowMessageBox("连接数据库失败:" + e.Message, "示例Revit");
                return false;
            }
            return true;
        }

        public void CloseDb()
        {
            try
            {
                if (null != m_Connection)
                {
                    m_Connection.Close();
                    m_Connection.Dispose();
                    GC.SuppressFinalize(this);   
                }
            }
            catch (Exception e)
            {
                Unit.ShowMessageBox("关闭数据库失败:" + e.Message, "示例Revit");
            }
        }

        //获取对应的 SQLTable 操作类， 
        //此操作类中添加了与连接连在的操作，比如遍历表，查询表，解译数据等...
        public bool GetSQLTableCtrl(string sSQL, ref CSQLTableCtrl sqlTableCtrl)
        {
            if (null == m_Connection)
            {
                return false;
            }         
            SQLiteCommand sqliteCmd = new SQLiteCommand();
            sqliteCmd.CommandText = sSQL;
            sqliteCmd.Connection = m_Connection;
            sqlTableCtrl = new CSQLTableCtrl(sqliteCmd);
            return true;
        }

        //创建表
        public bool DoCreateSQLTable(CSQLDataSet pTableDataSet)
        {
            if (null == m_Connection || null == pTableDataSet)
            {
                return false;
            }

            // CREATE TABLE comparmsSet    (   comtype INTEGER not null   ,    comparmid INTEGER not null  ,    parmname VARCHAR(50)   , primary key ( comtype  ,  comparmid  )   );
            StringBuilder createSqlBuilder = new StringBuilder();
            // Builds the statement from the dataset's field list: fields id (eNum, key) and name
            // (eString) in table t give CREATE TABLE t(id INTEGER,name TEXT, primary key (id)).
            // Names are inserted as given, without quoting.
            createSqlBuilder.Append("CREATE TABLE ");
            createSqlBuilder.Append(pTableDataSet.TableName);
            createSqlBuilder.Append("(");

            StringBuilder keybuilder = new StringBuilder();
            keybuilder.Append(", primary key (");

            int iFieldCount = pTableDataSet.GetFieldCount();
            bool bAppend = false;
            for (int iIndex = 0; iIndex < iFieldCount; iIndex++)
            {
                if (iIndex > 0)
                {
                    createSqlBuilder.Append(",");
                }
                string sFieldName = "";
                pTableDataSet.GetFieldName(iIndex, ref sFieldName);
                createSqlBuilder.Append(sFieldName);
                createSqlBuilder.Append(" ");

                CPMDataSet_CellBase.FieldType iFieldType = CPMDataSet_CellBase.FieldType.eNull;
                pTableDataSet.GetFieldType(iIndex, ref iFieldType);

                if (CPMDataSet_CellBase.FieldType.eNum == iFieldType)
                {
                    createSqlBuilder.Append("INTEGER");
                }
                else if (CPMDataSet_CellBase.FieldType.eDouble == iFieldType)
                {
                    createSqlBuilder.Append("FLOAT");
                }
                else if (CPMDataSet_CellBase.FieldType.eString == iFieldType)
                {
                    createSqlBuilder.Append("TEXT");
                }
                else
                {
                    // Any type other than number, double or string, eNull included, becomes a Blob
                    // column.
                    createSqlBuilder.Append("Blob");
                }

                if (pTableDataSet.IsPKField(iIndex))
                {//如果是主键
                    if (bAppend)
                    {
                        keybuilder.Append(",");
                    }
                    keybuilder.Append(sFieldName);
                    bAppend = true;
                }               
            }
            
            // The key clause is added only when at least one field is a key, and it then needs its
            // own closing bracket before the table's.
            if (bAppend)
            {
                createSqlBuilder.Append(keybuilder);
                createSqlBuilder.Append(")");
            }
            createSqlBuilder.Append(")");

            using (SQLiteCommand sqliteCmd = new SQLiteCommand())
            {
                sqliteCmd.CommandText = createSqlBuilder.ToString();
                sqliteCmd.Connection = m_Connection;
                // An SQL error here is not caught and reaches the caller.
                sqliteCmd.ExecuteNonQuery();
            }
            return true;
        }

        public bool IsTableExsit(string sTableName)
        {
            // Doubling single quotes keeps the name inside the SQL literal; a null name searches
            // for "".
            string sSafeTableName = null == sTableName ? "" : sTableName.Replace("'", "''");
            // LIKE makes % and _ wildcards and, in SQLite, ignores ASCII case, so "Floor" also
            // finds a table named floor.
            string sSql = string.Format("select * from sqlite_master  where type = 'table' and tbl_name like '{0:s}'", sSafeTableName);
            CSQLTableCtrl sqlTableCtrl = null;
            if (!GetSQLTableCtrl(sSql, ref sqlTableCtrl))
            {
                return false;
            }
            sqlTableCtrl.UpdateRecord();
            // True when at least one matching row comes back.
            bool bExist = sqlTableCtrl.TableNextRow();
            sqlTableCtrl.Dispose();

            return bExist;
        }
      
    }
}
