namespace FenleVio.Data
{
    /// <summary>
    /// 构件类型和参数名称定义
    /// </summary>
    class CComParmMacroDefine
    {
        /// <summary>
        /// 构件类型: 类别 = 值 / 100 * 100
        /// </summary>
        public enum ComType
        {
            /// <summary>
            /// Each category is a multiple of 100 and its subtypes add 1, 2, and so on. For example
            /// 302 / 100 * 100 gives 300.
            /// </summary>
            LIANG = 100,//梁
            ZHU = 200,//柱
            QIANG = 300,//墙
            QIANG_TWQ = 301,//砼外墙
            QIANG_TNQ = 302,//砼内墙
            QIANG_ZWQ = 303,//砖外墙
            QIANG_ZNQ = 304,//砖内墙
            BAN = 400,//板
            BAN_XB = 401,//现浇板
            BAN_BDONG = 402,//板洞
            MC = 600,//门窗
            MC_M = 601,//门
            MC_C = 602,//窗
            /// <summary>
            /// These give category 1000 by the same rule, and 1000 has no member of its own.
            /// </summary>
            BIMSAFE_JSJ_HG = 1001,//脚手架横杆
            BIMSAFE_JSJ_LG = 1002//脚手架立杆
        }

        //矢量图标识
        public static readonly string sVectorId = "VectorId";
        //板厚
        public static readonly string sBan_Width = "板厚";
        //墙厚
        public static readonly string sWall_Width = "墙厚";
    }
}
