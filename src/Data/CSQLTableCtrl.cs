/*
 * Wraps one SQLite command and, once the command has been run as a query, its data reader. Callers
 * bind named parameters, execute the command, and read rows through helpers that return bool. The
 * order of calls is: construct with a prepared command, bind parameters, then call either Update
 * to run a statement without results or UpdateRecord to open the reader. After that, step with
 * TableNextRow and read columns, or copy all rows with BindDataSet. Each helper returns false
 * without acting when the object it needs is null: the command for binding and running, the reader
 * for reading.
 */
using System;
using Autodesk.Revit.DB;
using System.Data.SQLite;
using FenleVio.Common;

namespace FenleVio.Data
{
    class CSQLTableCtrl : IDisposable
    {
         /// <summary>
         /// Owned by this object. After Dispose nulls it, every Bind, Update and UpdateRecord call
         /// returns false.
         /// </summary>
         protected SQLiteCommand m_SqliteCommand;
         /// <summary>
         /// Null until UpdateRecord opens it. Until then every read helper, TableNextRow and
         /// BindDataSet return false.
         /// </summary>
         protected SQLiteDataReader m_SqliteReader;
         public CSQLTableCtrl(SQLiteCommand sqliteCommand)
	    {
		    m_SqliteCommand = sqliteCommand;
		    m_SqliteReader = null;
	    }
         ~CSQLTableCtrl()
         {
         }
         /// <summary>
         /// Disposes the reader, if one was opened, before the command it came from, then nulls
         /// both fields.
         /// </summary>
         public void Dispose()
         {
             if (null != m_SqliteReader)
             {
                 m_SqliteReader.Dispose();
             }
             m_SqliteReader = null;

             m_SqliteCommand.Dispose();
             m_SqliteCommand = null;
         }
         public bool BindAsInterger(string sFieldName, int iValue)
	    {
		    if(m_SqliteCommand == null)
		    {
			    return false;
		    }
		    m_SqliteCommand.Parameters.AddWithValue(sFieldName, iValue);
		    return true;
	    }
         public bool BindAsDouble(string sFieldName, double dValue)
	    {
		    if(m_SqliteCommand == null)
		    {
			    return false;
		    }
		    m_SqliteCommand.Parameters.AddWithValue(sFieldName, dValue);
		    return true;
	    }
         public bool BindAsString(string sFieldName, string sValue)
	    {
		    if(m_SqliteCommand == null)
		    {
			    return false;
		    }
		    m_SqliteCommand.Parameters.AddWithValue(sFieldName, sValue);
		    return true;
	    }
         public bool BindAsBlob(string sFieldName, byte[] value)
         {
             if (m_SqliteCommand == null)
             {
                 return false;
             }
             m_SqliteCommand.Parameters.AddWithValue(sFieldName, value);
             return true;
         }
         public bool GetAsString(string sFieldName, ref string sValue)
	    {
		    if(m_SqliteReader == null)
		    {
			    return false;
		    }
             // A NULL column reads as DBNull, whose ToString is an empty string, so NULL and empty
             // text look the same.
             sValue = m_SqliteReader[sFieldName].ToString();
		    return true;
	    }
         public bool GetAsString(int iCol, ref string sValue)
	    {
		    if(m_SqliteReader == null)
		    {
			    return false;
		    }
		    sValue = m_SqliteReader[iCol].ToString();
		    return true;
	    }
         public bool GetAsInteger(string sFieldName, ref int iValue)
	    {
		    if(m_SqliteReader == null)
		    {
			    return false;
		    }
            // Resolves the name to a column index and reuses the index overload.
            int iCol = m_SqliteReader.GetOrdinal(sFieldName);
		    return this.GetAsInteger(iCol, ref iValue);
	    }
         public bool GetAsInteger(int iCol, ref int iValue)
	    {
		    if(m_SqliteReader == null)
		    {
			    return false;
		    }
             // Reads from the current row, so TableNextRow must have returned true first.
             iValue = m_SqliteReader.GetInt32(iCol);
		    return true;
	    }
         public bool GetAsFloat(string sFieldName, ref double dValue)
	    {
		    if(m_SqliteReader == null)
		    {
			    return false;
		    }
            int iCol = m_SqliteReader.GetOrdinal(sFieldName);
		    return this.GetAsFloat(iCol, ref dValue);
	    }
         public bool GetAsFloat(int iCol, ref double dValue)
	    {
		    if(m_SqliteReader == null)
		    {
			    return false;
		    }
            dValue = m_SqliteReader.GetDouble(iCol);
		    return true;
	    }
         public bool GetAsBlob(string sFieldName, ref byte[] pBuf, ref long bufSize)
	    {
		    if(m_SqliteReader == null)
		    {
			    return false;
		    }
            int iCol = m_SqliteReader.GetOrdinal(sFieldName);
		    return this.GetAsBlob(iCol,ref pBuf,ref bufSize);	    
	    }
         public bool GetAsBlob(int iCol, ref byte[] pBuf, ref long bufSize)
	    {
		    if(m_SqliteReader == null)
		    {
			    return false;   
		    }
            try
            {
                // GetBytes with a null buffer returns the blob's length without copying, and the
                // second call fills a buffer of exactly that size. Example: a 16-byte blob sets
                // bufSize to 16 and copies 16 bytes.
                bufSize = m_SqliteReader.GetBytes(iCol, 0, null, 0, 0);
                pBuf = new byte[bufSize];
                m_SqliteReader.GetBytes(iCol, 0, pBuf, 0, (int)bufSize);
            }
            catch (System.Exception)
            {
                // pBuf and bufSize may already have been changed when false is returned.
                return false;
            }
		    return true;
	    }
	    public bool Update()
	    {
		    if(m_SqliteCommand == null)
		    {
			    return false;
		    }
		    m_SqliteCommand.ExecuteNonQuery();
		    return true;
	    }
	    public bool TableNextRow()
	    {
		    if(m_SqliteReader == null)
		    {
			    return false;
		    }
		    return m_SqliteReader.Read();
	    }

        public bool UpdateRecord()
        {
            if (m_SqliteCommand == null)
            {
                return false;
            }
            // Runs the command as a query and keeps the reader for the read helpers and
            // BindDataSet.
            m_SqliteReader = m_SqliteCommand.ExecuteReader();
            return true;
        }

        public bool BindDataSet(ref CSQLDataSet sqlDataSet)
        {
            if (sqlDataSet == null)
            {
                return false;
            }
            if (m_SqliteReader == null)
            {
                return false;
            }
            // Copies every remaining row of the open reader into the data set, one inserted row
            // per result row, keyed by column name. Columns are mapped by SQLite field type: long
            // goes through GetAsInteger, double through GetAsFloat and string through GetAsString.
            // Any other type shows a message box and leaves that cell unset. Example: a row (id
            // INTEGER 5, name TEXT 'A') calls SetAsInteger("id", row, 5) and SetAsString("name",
            // row, "A").
            int fieldCount = m_SqliteReader.FieldCount;

            //数据插入到Dataset中
            while (this.TableNextRow())
            {
                // Every Set call for this result row writes to the index that InsertRow returned.
                int rowIdx = sqlDataSet.InsertRow(0);
                for (int i = 0; i < fieldCount; ++i)
                {
                    Type dataType = m_SqliteReader.GetFieldType(i);
                    string sKey = m_SqliteReader.GetName(i);
                    if (dataType == typeof(long))
                    {
                        int iValue = 0;
                        this.GetAsInteger(i, ref iValue);
                        sqlDataSet.SetAsInteger(sKey, rowIdx, iValue);
                    }
                    else if (dataType == typeof(double))
                    {
                        double dValue = 0;
                        this.GetAsFloat(i, ref dValue);
                        sqlDataSet.SetAsFloat(sKey, rowIdx, dValue);
                    }
                    else if (dataType == typeof(string))
                    {
                        String sValue = "";
                        this.GetAsString(i, ref sValue);
                        sqlDataSet.SetAsString(sKey, rowIdx, sValue);
                    }
                    else
                    {
                        Unit.ShowMessageBox("出现没有支持的数据类型!", "宏远Revit");
                    }
                }
            }
            return true;
        }
    }
}
