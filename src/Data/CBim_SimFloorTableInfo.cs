namespace FenleVio.Data
{
    /// <summary>
    /// 楼层构件表 sim_floor_N: 构件(comid)对应的图元对象(objid)和CAD句柄(handle), N 为楼层ID
    /// </summary>
    class CBim_SimFloorTableInfo
    {
        public CBim_SimFloorTableInfo()
        {}

        /// <summary>
        /// sql_SimComIdInfo needs string.Format with an integer floor ID, because the {0:d} format
        /// throws FormatException for a non-integer argument.
        /// </summary>
        public static readonly string field_comid = "comid";
        public static readonly string field_objid = "objid";
        public static readonly string field_handle = "handle";

        //{0} 为楼层ID, 绑定 @comid
        public static readonly string sql_SimComIdInfo = "select * from sim_floor_{0:d} where comid=@comid order by objid";
    }
}
