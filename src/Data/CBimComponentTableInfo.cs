namespace FenleVio.Data
{
    class CBimComponentTableInfo
    {
        public CBimComponentTableInfo()
        {}

        public static readonly string field_id = "id";
        public static readonly string field_comtype = "comtype";
        public static readonly string field_floorid = "floorid";
        public static readonly string field_comname = "comname";
        //构件的打包参数(Blob)
        public static readonly string field_vectorparm = "vectorparm";

        //文件中出现的构件类型, 升序, 每种一行
        public static readonly string sql_AllComTypeInfo = "select distinct comtype from component order by comtype";
        //某一类型的所有构件
        public static readonly string sql_SimComTypeInfo = "select * from component where comtype=@comtype";
    }
}
