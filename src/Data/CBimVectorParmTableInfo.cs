namespace FenleVio.Data
{
    /// <summary>
    /// Column names only. Each row pairs one parameter name with its value.
    /// </summary>
    class CBimVectorParmTableInfo
    {
        public CBimVectorParmTableInfo()
        {}

        //参数名称
        public static readonly string field_parmname = "parmname";
        //参数值
        public static readonly string field_parmvalue = "parmvalue";
    }
}
