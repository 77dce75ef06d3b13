/*
 * Column names and the lookup query for the vectorgraph table; the query's @vectorindex parameter
 * must be bound before it runs, and it returns every row with that index.
 */
using System.Linq;

namespace FenleVio.Data
{
    class CBimVectorGraphTable
    {
        public CBimVectorGraphTable()
        {}

        //VectorGraph中的字段ID
        public static readonly string field_id = "id";
        // VectorGraph中的字段vectorId
        public static readonly string field_vectorindex = "vectorindex";
        //VectorGraph中的字段vectorInfo
        public static readonly string field_vectorinfo = "vectorinfo";

        //查询Vectorgraph中的相应信息
        public static readonly string sql_SimVectorInfo = "select * from vectorgraph where vectorindex=@vectorindex";
    }
}
