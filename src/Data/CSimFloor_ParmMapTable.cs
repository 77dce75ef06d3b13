
/*
 * Defines a table of four integer columns named by CFieldInfo, with id as the primary key.
 * InitFieldStr has to run before rows are saved or written, since without fields SaveDataSetXMLBuf
 * returns false and DoUpdataSql finds no key.
 */
namespace FenleVio.Data
{
	/// <summary>
	/// 构件详细参数表
	/// </summary>
    class CSimFloor_ParmMapTable : CSQLDataSet
    {
        /// <summary>
        /// 构件详细参数表
        /// </summary>
        public CSimFloor_ParmMapTable()
        {
        }

        /// <summary>
        /// 构件详细参数表
        /// </summary>
        public struct CFieldInfo
        {
            /// <summary>
            /// id
            /// </summary>
            public static readonly string id = "id";
            /// <summary>
            ///objid
            /// </summary>
            public static readonly string objid = "objid";
            /// <summary>
            /// key
            /// </summary>
            public static readonly string key = "key";
            /// <summary>
            /// value
            /// </summary>
            public static readonly string valueid = "valueid";
        }

        /// <summary>
        /// 对数据集合初始化
        /// </summary>
        /// <returns></returns>
		public virtual int InitFieldStr()
		{
            // Call order fixes the column indexes 0 to 3, which is also the column order in the
            // generated insert and update statements.
            AddField(CFieldInfo.id, CPMDataSet_CellBase.FieldType.eNum);
            AddField(CFieldInfo.objid, CPMDataSet_CellBase.FieldType.eNum);
            AddField(CFieldInfo.key, CPMDataSet_CellBase.FieldType.eNum);
            AddField(CFieldInfo.valueid, CPMDataSet_CellBase.FieldType.eNum);
            SetFieldPK(GetFieldIndex(CFieldInfo.id));

			// Returns 0 whatever AddField and SetFieldPK reported.
			return 0;
		}
	}
}
