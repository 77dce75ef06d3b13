namespace FenleVio.Data
{
    /// <summary>
    /// 矢量图构建信息表, 每行一个面
    /// </summary>
    class CProject_VectorBuildInfoTable : CSQLDataSet
    {
        /// <summary>
        /// 矢量图构建信息表
        /// </summary>
        public CProject_VectorBuildInfoTable()
        {
            // 保存的XML中表名为 table
            TableName = "table";
        }

        /// <summary>
        /// 矢量图构建信息表字段
        /// </summary>
        public struct CFieldInfo
        {
            /// <summary>
            /// id
            /// </summary>
            public static readonly string id = "id";
            /// <summary>
            /// hzxx: 面的类型 CFT, YZ, QIU, ZHU, TAI, SPETAI, ZUI, JM
            /// </summary>
            public static readonly string hzxx = "hzxx";
            /// <summary>
            /// qdm: 面的几何
            /// </summary>
            public static readonly string qdm = "qdm";
            /// <summary>
            /// zzm
            /// </summary>
            public static readonly string zzm = "zzm";
            /// <summary>
            /// gd: 高度
            /// </summary>
            public static readonly string gd = "gd";
            /// <summary>
            /// tgx: 逻辑关系 1和 2减 3交
            /// </summary>
            public static readonly string tgx = "tgx";
            /// <summary>
            /// dtbl: 对体标记
            /// </summary>
            public static readonly string dtbl = "dtbl";
        }

        /// <summary>
        /// 对数据集合初始化
        /// </summary>
        /// <returns></returns>
        public virtual int InitFieldStr()
        {
            // id is the integer primary key. The other columns hold text and may carry parameter
            // names, so they stay strings.
            AddField(CFieldInfo.id, CPMDataSet_CellBase.FieldType.eNum);
            AddField(CFieldInfo.hzxx, CPMDataSet_CellBase.FieldType.eString);
            AddField(CFieldInfo.qdm, CPMDataSet_CellBase.FieldType.eString);
            AddField(CFieldInfo.zzm, CPMDataSet_CellBase.FieldType.eString);
            AddField(CFieldInfo.gd, CPMDataSet_CellBase.FieldType.eString);
            AddField(CFieldInfo.tgx, CPMDataSet_CellBase.FieldType.eString);
            AddField(CFieldInfo.dtbl, CPMDataSet_CellBase.FieldType.eString);
            SetFieldPK(GetFieldIndex(CFieldInfo.id));

            return 0;
        }
    }
}
