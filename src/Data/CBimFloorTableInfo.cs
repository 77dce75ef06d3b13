/*
 * Column names and the query for the floor table.
 */
using System.Linq;

namespace FenleVio.Data
{
    class CBimFloorTableInfo
    {
        public CBimFloorTableInfo()
        {}

        public static readonly string field_id = "id";
        public static readonly string field_lcmc = "lcmc";
        public static readonly string field_ldmbg = "ldmbg";
        public static readonly string field_cs = "cs";
        public static readonly string field_cg = "cg";

        /// <summary>
        /// Rows come back ordered by showid, so CBIMDataInterface.FloorInfoArr follows that order.
        /// </summary>
        public static readonly string sql_AllInfo = "select * from floor order by showid";
    }
}
