namespace FenleVio.Data
{
    /// <summary>
    /// Holds only static names and constants. The constructor creates no state.
    /// </summary>
    class CBimComParmTableInfo
    {
        public CBimComParmTableInfo()
        {}

        //参数类型字段
        public static readonly string field_parmtype = "parmtype";
        //构件基础参数的参数类型
        public static readonly int SL_ParmType = 1;
    }
}
