namespace FenleVio.Data
{
    /// <summary>
    /// 数据集单元格
    /// </summary>
    class CPMDataSet_CellBase
    {
        /// <summary>
        /// 字段类型
        /// </summary>
        public enum FieldType
        {
            /// <summary>
            /// eNull is 0. It is also what the header returns for an out-of-range column.
            /// </summary>
            eNull = 0,//空
            eNum,//整数
            eDouble,//浮点
            eString,//字符串
            eBuf//二进制缓存
        }
    }
}
