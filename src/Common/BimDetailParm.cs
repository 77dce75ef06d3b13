/*
 * Defines the numeric keys that name a component's detail parameters, as one enum split into
 * blocks of 10000 values per data type: int from 1, double from 10001, XYZ from 20001, buffer from
 * 30001, string from 40001, CAD reference from 50001 and parametric reference from 60001. The
 * static start fields repeat six of those block bases as uint. Two smaller enums give their own
 * names to numbers taken from the main enum by cast. Entries without an explicit value take the
 * previous value plus one, so inserting an entry mid-block shifts every later implicit entry in
 * that block.
 */
using System;
using Autodesk.Revit.DB;

namespace FenleVio.Common
{
    /// <summary>
    /// Carries no instance data: every member is a static field or a nested enum, so the class only
    /// groups parameter key numbers.
    /// </summary>
    internal class BimDetailParm
    {

        public BimDetailParm()
        {

        }

        /// <summary>
        /// Each start field equals the Start marker of its DetailParmKey block (1, 10001, 20001,
        /// 30001, 40001, 60001). The fields are uint while the enum is int, so comparing them needs
        /// a cast. No field exists for the 50001 CAD reference block.
        /// </summary>
        public static readonly uint m_iParmKeyInt_Start = 1u;
        public static readonly uint m_iParmKeyDouble_Start = 10001u;
        public static readonly uint m_iParmKeyXYZ_Start = 20001u;
        public static readonly uint m_iParmKeyBuf_Start = 30001u;
        public static readonly uint m_iParmKeyString_Start = 40001u;
        /// <summary>
        /// Keeps the enum's own spelling Refence and marks 60001, the parametric reference block,
        /// not the 50001 CAD reference block.
        /// </summary>
        public static readonly uint m_iParmKeyRefence_Start = 60001u;

        //“Key开始标志block”
        public enum DetailParmKey
        {

            /*
              int数据类型。任何自定义类型参数必须在这个int区中添加。

              注意：

              1.不能修改旧参数的enum数值。

              2.可以在enum结尾添加新参数，
              但要注意m_iParmKeyXXX_Start的数值不能和eParmKeyInt_XXXX的数值冲突。eParmKeyXXXX的数值增长函数为++。
            */

            eParmKeyInt_Start = 1, // 用来标记这个enum块起始值，不要改动
            /// <summary>
            /// Test is set explicitly to Start + 1, and each entry after it counts up by one, so
            /// ComId is 3 and ComType is 4, the numbers OdPolyParmKey borrows.
            /// </summary>
            eParmKeyInt_Test = 2, //demo示例
            eParmKeyInt_ComId, // 构件自定义id
            eParmKeyInt_ComType, // CADPlus特定类型

            //融合
            eParmKeyInt_FillEnt,

            //通用操作
            eParmKeyInt_Mirror,
            eParmKeyInt_Lock,
            eParmKeyInt_TypeModified,

            //自定义图示（非常规显示方式）
            eParmKeyInt_ShowType,

            //自由绘制操作
            eParmKeyInt_FreedomDraw,

            //层次
            eParmKeyInt_ShowLevel,

            /// <summary>
            /// Implicit numbering continues through this run: LiangType is 12, QuanLiangAsGL is 17,
            /// and the run ends with AxisVersion at 58.
            /// </summary>
            eParmKeyInt_LiangType,
            eParmKeyInt_LiangShowState,
            eParmKeyInt_LiangExtraStyle,
            eParmKeyInt_LiangXTSide,
            eParmKeyInt_GuoLiangGZType,
            eParmKeyInt_QuanLiangAsGL,

            eParmKeyInt_ZhuWallToAz,
            eParmKeyInt_ZhuLean,

            eParmKeyInt_Line_BeginClosePoly,
            eParmKeyInt_Line_EndClosePoly,

            eParmKeyInt_BanType,
            eParmKeyInt_BanInfo,
            eParmKeyInt_GBanType,

            //基于墙的深化操作
            eParmKeyInt_WallIsXQiang,
            eParmKeyInt_WallArrowDir,

            eParmKeyInt_WQWBXType,

            eParmKeyInt_MKQJmDirc,

            //点几何体
            eParmKeyInt_DotEntType,

            /// <summary>
            /// The DwhEnt int keys take 30 to 32.
            /// </summary>
            eParmKeyInt_DwhEntType,
            eParmKeyInt_DwhEntKQDirc,
            eParmKeyInt_DwhEntShowSelf,

            //电气管线操作
            eParmKeyInt_BGMode,

            //一般几何体
            eParmKeyInt_IsLean,
            eParmKeyInt_IsEclipse,
            eParmKeyInt_IsLuoX,

            //窗台板
            eParmKeyInt_WinBan_DiffKQDirc,
            eParmKeyInt_WinBan_DiffDefaultGZ,

            //电梯井
            eParmKeyInt_TiaoJiPianXiang,
            eParmKeyInt_TiaoJiOutter,

            //四室墙标志
            eParmKeyInt_MtjcType,

            //构造柱四面墙面标志位
            eParmKeyInt_WallDerocateTag,
            eParmKeyInt_WallDerocateOffsetWall,
            /// <summary>
            /// The WallDerocate int entries take 42 to 44 and are numbered separately from the
            /// WallDerocate CAD reference handles at 50011 to 50013.
            /// </summary>
            eParmKeyInt_WallDerocateDrawName,

            //班马线类型标记
            eParmKeyInt_BwcTrimStartOtOfWbx,
            eParmKeyInt_BwcTrimEndPtOfWbx,

            eParmKeyInt_CeilingDrawName,
            eParmKeyInt_FloorDrawName,

            //室外总图

            //停车场/附属设施景置/其它符号
            eParmKeyInt_AreaComActype,

            //步道砖
            eParmKeyInt_PDVectorID,
            eParmKeyInt_StepNum,
            eParmKeyInt_StepExNum,

            //无障碍设计
            eParmKeyInt_TffpID,
            eParmKeyInt_BjszID,
            eParmKeyInt_BjszType,

            ParmKeyInt_MtjcEdgeInfoHasTFFP,
            ParmKeyInt_MtjcEdgeInfoHasBjsz,

            //检查轴线版本
            ParmKeyInt_AxisVersion,


            //计算长度简化
            ParmKeyInt_SimJsj_XDCount = 60, //选中图元个数       
            /// <summary>
            /// SimJsj_XDCount above is pinned to 60, so 59 stays unused and this entry is 61. C#
            /// accepts duplicate enum values without error, so adding two entries before the pin
            /// would give a second member the value 60.
            /// </summary>
            eParmKeyInt_JsjOnePiece, //方向是否为一竖条

            //提取长度计算
            eParmKeyInt_Jsj_IsZLDir,
            eParmKeyInt_Jsj_IsSameHg,


            eParmKeyInt_Jdc_IsAutoLayout,  // 是否为 自动随轴网排布。
            eParmKeyInt_Jdc_PositionDire,   // 当 非自动随轴网时， 文字（构件名称），位置的计算方式。0为选择方向点 ， 1为自动随轴网布置。

            eParmKeyInt_Lg_DbType,  // 当前 灭火器的 证类型txt 0 统一文字    1 独立文字   2 其它 

            // 基础白模
            eParmKeyInt_BsiteDoor_PolePlyNum,   // 地面上面polyline 顶点数
            eParmKeyInt_BsiteDoor_OtherPlyNum,  // 地面平面上的ploygline 顶点数

            eParmKeyInt_SpecArea_Mode,  // 重点区域 类型

            // 室外安全性  
            eParmKeyRefence_BsiteSpSafe_ZlNum, // 竖笔画的数目

            // 越岭材数据规则特征
            eParmKeyInt_PmAz_CheckRule, // 0 codecheck  1 standardcheck  2  normalcheck
            /// <summary>
            /// After SpecArea_Mode at 69, the Refence-prefixed ZlNum above takes 70 inside the int
            /// block despite its prefix, so CheckRule is 71 and this entry is 72.
            /// </summary>
            eParmKeyInt_PmAz_IsVct, // 是否虚拟材
            eParmKeyInt_PmAz_FFType,  // 断面类型
            eParmKeyInt_PmAz_LineNum, // 每立方米的接线数 60 or 84

            eParmKeyInt_PmAz_MainLineType,  //主线类型
            eParmKeyInt_PmAz_StreamDir, //电流方向
            eParmKeyInt_PmAz_IsJoinPipe, //是否穿管
            /// <summary>
            /// This entry is 78, and the last int entry, Dot_IsMirror, is 79, so 80 through 10000
            /// remain free below the double base.
            /// </summary>
            eParmKeyInt_PmAz_IsVecDingTcg, //是否屋顶天窗

            // 图片块属性
            eParmKeyInt_PmAz_Dot_IsMirror,//是否镜像


            /*
              double数据类型。任何自定义类型参数必须在这个double区中添加。
              注意：
              1.不能修改旧参数的enum数值。
              2.可以在enum結尾添加新参数，
              但要注意m_iParmKeyXXX_Start的数值不能和eParmKeyDouble_XXXX的数值冲突。eParmKeyXXXX的数值增长函数为++。
            */
            eParmKeyDouble_Start = 10001, // 用来标记这个enum块起始值，絕對不要改動
            /// <summary>
            /// Numbering restarts from the block's explicit base: GjWidth is 10003 and the last
            /// double entry, PmAz_Dot_Angle, is 10072. The number 10003 is also reused under other
            /// names by OdPolyParmKey and ExtendSolidParmKey.
            /// </summary>
            eParmKeyDouble_Test = 10002,//demo示例
            eParmKeyDouble_GjWidth, //构件宽度
            eParmKeyDouble_GjLeftWidth, //构件左宽度
            eParmKeyDouble_GjJMHeight, //构件加密高度,配合eParmKeyComType_GjJiaMi使用

            eParmKeyDouble_LiangGongGao,

            eParmKeyDouble_LiangXTHb_Start,
            eParmKeyDouble_LiangXTBb_Start,
            eParmKeyDouble_LiangXTHb_End,
            eParmKeyDouble_LiangXTBb_End,

            eParmKeyDouble_GuoLiangGzDef,
            eParmKeyDouble_GuoLiangGzStart,
            eParmKeyDouble_GuoLiangGzEnd,

            eParmKeyDouble_StartBGSelf,
            eParmKeyDouble_EndBGSelf,
            eParmKeyDouble_GHeightSelf,

            //基于墙的深化操作
            eParmKeyDouble_WallblTopQH,
            /// <summary>
            /// WallLeanAngBegin and WallLeanAngEnd are 10018 and 10019. These implicit numbers stay
            /// the same only while nothing is inserted above them in this block.
            /// </summary>
            eParmKeyDouble_WallLeanAngBegin,
            eParmKeyDouble_WallLeanAngEnd,
            eParmKeyDouble_DotEntLength,
            eParmKeyDouble_DotEntWidth,

            //Pc斜墙
            eParmKeyDouble_Pc_DiffWidth1,
            eParmKeyDouble_Pc_DiffWidth2,

            //点几何体
            eParmKeyDouble_DwhEntLength,

            //一般几何体
            eParmKeyDouble_StartDi,
            eParmKeyDouble_StartDing,
            eParmKeyDouble_EndDi,
            eParmKeyDouble_EndDing,


            //窗台板
            eParmKeyDouble_WinBan_DiffWinBanWidth,
            eParmKeyDouble_WinBan_DiffGZ_Default,
            eParmKeyDouble_WinBan_DiffGZ_Start,
            eParmKeyDouble_WinBan_DiffGZ_End,

            //结构表面积构件
            eParmKeyDouble_BwcBugleOfWbx,

            //室外总图
            //停车场/附属设施景置/其它符号
            eParmKeyDouble_AreaComRadiusA,
            eParmKeyDouble_AreaComRadiusB,
            eParmKeyDouble_AreaComRingWid,
            eParmKeyDouble_OuterComQuotiety,

            //步道砖
            eParmKeyDouble_PDW3,
            eParmKeyDouble_PDW4,
            eParmKeyDouble_PDW5,
            eParmKeyDouble_PDW6,
            eParmKeyDouble_PDWidth,
            eParmKeyDouble_PDB1,
            eParmKeyDouble_PDB2,
            eParmKeyDouble_PDB4,
            eParmKeyDouble_PDExW,
            eParmKeyDouble_PDExW1,
            eParmKeyDouble_PDExW2,

            //台阶
            eParmKeyDouble_StepLen,
            eParmKeyDouble_StepWid,
            eParmKeyDouble_StepPtc,

            //台阶
            eParmKeyDouble_StepExLen,
            eParmKeyDouble_StepExWid,
            /// <summary>
            /// The StepEx triple takes 10052 to 10054, directly after the Step triple at 10049 to
            /// 10051.
            /// </summary>
            eParmKeyDouble_StepExPtc,

            //无障碍设计
            eParmKeyDouble_TffpGZ,
            eParmKeyDouble_TffpXS,
            eParmKeyDouble_BjszA,
            eParmKeyDouble_BjszB,

            //计算长度简化
            eParmKeyDouble_SimJsj_Depth, //二段线标注-距离


            //提取长度计算
            eParmKeyDouble_Jsj_LgDi,

            eParmKeyDouble_Lg_DblGdDzDbHd,  // Float：一段灭火器的高度
            eParmKeyDouble_Lg_DblGdDzDbRad, // Float：一段灭火器的半径


            eParmKeyDouble_Lg_DblKtDzDbLW, // Float：一段空调的宽度
            eParmKeyDouble_Lg_DblMuDbanHd, // 选择消火栓时，Float：悬挂 消火栓木盒的高度
            eParmKeyDouble_Lg_DblMuDbanCK, // 选择消火栓时，Float：悬挂 消火栓木盒的宽度

            // 总平面设计 室外道路小区的深度
            eParmKeyDouble_BsiteRoad_Depth,
            // 参数编辑的角度
            eParmKeyDouble_BsiteParamEdit_Ang,


            // 越岭材
            eParmKeyDouble_PmAz_Width,  //宽度
            /// <summary>
            /// PmAz_Width is 10068, and the four entries after it run up to 10072.
            /// </summary>
            eParmKeyDouble_PmAz_QJWidth,  //墙面宽
            eParmKeyDouble_PmAz_QJHigh,  //墙面高
            eParmKeyDouble_PmAz_QJAngle,  //偏移角                                         
            eParmKeyDouble_PmAz_Dot_Angle,  //点自身角度

            /*
              XYZ数据类型。任何自定义类型参数必须在这个XYZ区中添加。

              注意：

              1.不能修改旧参数的enum数值。

              2.可以在enum结尾添加新参数，
                但要注意m_iParmKeyXYZ_Start的数值不能和eParmKeyXYZ_XXXX的数值冲突。eParmKeyXYZ_XXXX的数值增长函数为++。
             
            */
            eParmKeyXYZ_Start = 20001, // 用来标记这个enum块起始值，絕對不要改動
            /// <summary>
            /// XYZ numbering restarts here: TextPos is 20003 and BasePt is 20004, the two values
            /// ExtendSolidParmKey reuses. TextPos also backs eOdPoly_PtStart.
            /// </summary>
            eParmKeyXYZ_Test = 20002,//demo示例

            //自定义图示
            eParmKeyXYZ_TextPos,

            // 构件 基点
            eParmKeyXYZ_BasePt,

            // 绘制方向
            eParmKeyXYZ_VctX,


            //构造柱
            eParmKeyXYZ_ZhuDirc,

            //一般几何体
            eParmKeyXYZ_Line_CornerBeginPoly,
            eParmKeyXYZ_Line_CornerEndPoly,

            //高款板
            eParmKeyXYZ_GBanStart,
            eParmKeyXYZ_GBanEnd,

            //斜墙
            eParmKeyXYZ_WallctDirXQiang,

            //Pc斜墙
            eParmKeyXYZ_Pc_DiffBegin,
            eParmKeyXYZ_Pc_DiffEnd,
            eParmKeyXYZ_Pc_DiffCorner,

            //盲窗井
            eParmKeyXYZ_VctPlaneDi,
            eParmKeyXYZ_VctPlaneDing,
            eParmKeyXYZ_PtOn1,
            eParmKeyXYZ_PtOn2,
            eParmKeyXYZ_PtOn3,
            /// <summary>
            /// PtOn1 to PtOn4 take 20017 to 20020.
            /// </summary>
            eParmKeyXYZ_PtOn4,

            eParmKeyXYZ_AreaEntBottomPt,
            eParmKeyXYZ_AreaEntTopPt,

            eParmKeyXYZ_BwcstartPtOfWbx,
            eParmKeyXYZ_BwcendPtOfWbx,

            //室外总图
            //停车场/附属设施景置/其它符号
            eParmKeyXYZ_AreaComCentre,
            eParmKeyXYZ_AreaComEllipse,
            eParmKeyXYZ_OuterComVectorX,
            eParmKeyXYZ_OuterComVectorY,

            //计算长度简化
            eParmKeyXYZ_SimJsj_TextPos, //文字位置


            //提取长度计算
            eParmKeyXYZ_Jsj_DeflateDir,

            eParmKeyXYZ_Jsj_InsertPt,

            eParmKeyXYZ_Jdc_PtsJdcV,
            eParmKeyXYZ_Jdc_VctXl,

            eParmKeyXYZ_Jdc_JdcBasePt,     // 距离桥架边缘的距离。排序后的第一个节点。

            eParmKeyXYZ_Jdc_VctJdcDraw,   //  绘图方向。

            eParmKeyXYZ_Jdc_PtsBeginAndEnd, // 桥架起始点。顺序排序后的两个端点。

            /// <summary>
            /// This entry is 20037, and the block ends with PmAz_VctFG at 20039.
            /// </summary>
            eParmKeyXYZ_LG_DbInsertPt,

            // 电气 选中捕获 图元的组选中框 起始点
            eParmKeyXYZ_GroupInsertPt,

            // 越岭材的方向
            eParmKeyXYZ_PmAz_VctFG,


            /*
              Buffer数据类型。任何自定义类型参数必须在这个Buffer区中添加。

              注意：

              1.不能修改旧参数的enum数值。

              2.可以在enum结尾添加新参数，
              但要注意m_iParmKeyXXX_Start的数值不能和eParmKeyBuffer_XXXX的数值冲突。eParmKeyXXXX的数值增长函数为++。
            */
            eParmKeyBuf_Start = 30001, // 用来标记这个enum块起始值，絕對不要改動
            /// <summary>
            /// Test is 30002, and GjObjectPrivateData at 30003 is the only other buffer key.
            /// </summary>
            eParmKeyBuf_Test = 30002,

            //构件私有数据
            eParmKeyBuf_GjObjectPrivateData,


            /*
              string数据类型。任何自定义类型参数必须在这个string区中添加。
              注意：
              1.不能修改旧参数的enum数值。
              2.可以在enum结尾添加新参数，
              但要注意m_iParmKeyXXX_Start的数值不能和eParmKeyString_XXXX的数值冲突。m_iParmKeyXXX_Start的数值不能和eParmKeyString_XXXX的数值冲突。eParmKeyXXXX的数值增长函数为++。
            */
            eParmKeyString_Start = 40001, // 用来标记这个enum块起始值，絕對不要改動
            /// <summary>
            /// String numbering has pinned points. GjName and GjSizeInfo take 40003 and 40004, then
            /// GjObjectClassName is pinned at 40006, DwhEntWallComID at 40012 and PointComPattern
            /// at 40019. This skips 40005, 40008 to 40011 and 40015 to 40018, and each pin restarts
            /// the count for the entries after it.
            /// </summary>
            eParmKeyString_Test = 40002, //示例

            //构件基本信息，非几何数据
            eParmKeyString_GjName,
            eParmKeyString_GjSizeInfo,

            //构件封装的Object类信息，用于反射机制
            eParmKeyString_GjObjectClassName = 40006,

            //构造柱
            eParmKeyString_ZhuTopSize,

            //点几何体
            eParmKeyString_DwhEntWallComID = 40012,

            //高款板
            eParmKeyString_DingBgAry,
            /// <summary>
            /// DingBgAry is 40013 and DiBgAry is 40014, counted from the pin at 40012.
            /// </summary>
            eParmKeyString_DiBgAry,

            //结构表面积构件
            eParmKeyString_PointComPattern = 40019,

            //无障碍设计
            eParmKeyString_Bjsz,

            /// <summary>
            /// Counting resumes from the 40019 pin: Bjsz is 40020, and these three take 40021 to
            /// 40023.
            /// </summary>
            eParmKeyString_DwhEntvertexs,
            eParmKeyString_DwhEntBulges,
            eParmKeyString_DwhEntWidth,

            //窗台板
            eParmKeyString_WinBan_DiffWidth,

            //室外总图
            //停车场/附属设施景置/其它符号
            eParmKeyString_OuterComWidth,

            //轴线
            eParmKeyString_AxisSymbolData,
            eParmKeyString_DimensionData,
            eParmKeyString_AxisLineData_HOR,     //水平轴
            eParmKeyString_AxisLineData_VER,     //垂直轴
            eParmKeyString_AxisLineData_OBL,     //斜轴
            eParmKeyString_AxisLineData_ARC,     //弧轴
            eParmKeyString_AxisLineData_OTHER,   //其他轴
            /// <summary>
            /// The axis line entries from HOR to OTHER take 40028 to 40032, and this entry is
            /// 40033.
            /// </summary>
            eParmKeyString_DimensionStyleData,   //标注样式
            //计算长度简化
            eParmKeyString_SimJsj_Pitches, //各线段距离

            eParmKeyString_Jsj_IndexBegin,
            eParmKeyString_Jsj_IndexEnd,

            eParmKeyString_PmAz_System,  // 系统类型
            eParmKeyString_PmAz_LineFormat,  // 接线方式
            eParmKeyString_PmAz_MainLineInfo, // 数据详细信息
            eParmKeyString_PmAz_WiresInfo, // 数据详细信息
            /// <summary>
            /// PgInfo closes the string block at 40041.
            /// </summary>
            eParmKeyString_PmAz_PgInfo, // 数据详细信息


            /*
              CADRef数据类型。任何CAD类型参数必须在这个CADRef区中添加。
              注意：
              1.不能修改旧参数的enum数值。
              2.可以在enum结尾添加新参数，
              但要注意m_iParmKeyXXX_Start的数值不能和eParmKeyCADRef_XXXX的数值冲突。m_iParmKeyXXX_Start的数值不能和eParmKeyCADRef_XXXX的数值冲突。eParmKeyXXXX的数值增长函数为++。
            */
            eParmKeyCADRef_Start = 50001,  // 用来标记这个enum块起始值，絕對不要改動
            /// <summary>
            /// Test is 50002, and the next entries are pinned from 50005, leaving 50003 and 50004
            /// unassigned.
            /// </summary>
            eParmKeyCADRef_Test = 50002,

            eParmKeyCADRef_GuoLiangHdlDwh = 50005,
            eParmKeyCADRef_BanHdlDwh = 50006,
            eParmKeyCADRef_WallHdlDwh = 50007,
            eParmKeyCADRef_TWindowHdlDwh = 50008,
            eParmKeyCADRef_DwhEntWallHdlDwh = 50009,
            eParmKeyCADRef_MtjcHdlDwh = 50010,

            //构造柱
            eParmKeyCADRef_WallDerocatehdlWallDe = 50011,
            eParmKeyCADRef_WallDerocatehdlTiJiao = 50012,
            /// <summary>
            /// The WallDerocate handles are pinned at 50011 to 50013. Implicit counting then gives
            /// SimJsj_MjHandle 50014 through BsiteDoor_WallHdl 50024.
            /// </summary>
            eParmKeyCADRef_WallDerocatehdlQiangQun = 50013,

            //计算长度简化
            eParmKeyCADRef_SimJsj_MjHandle, //面积/地坪基础
            eParmKeyCADRef_JsjLinkHandle, //复制长度标注的图元的句柄
            eParmKeyCADRef_JsjFatherHandle,

            eParmKeyCADRef_Jsj_StartExtHgId,    // 起始端  延伸梁  与附近剪力墙或者结构墙  的链接句柄
            eParmKeyCADRef_Jsj_EndExtHgId,      // 终止端

            eParmKeyCADRef_Jsj_StartBeamHgId,    // 起始端  延伸梁  与附近剪力墙或者结构墙  的链接句柄
            eParmKeyCADRef_Jsj_EndBeamHgId,      // 终止端

            eParmKeyCADRef_Jdc_BeginEndIds,     // 该桥架起始端  和终止端  的墙体系列。
            eParmKeyCADRef_Jdc_HgBetween,       // 记录两端支架的组件  穿过的梁  的Id。

            eParmKeyCADRef_Jdc_HgId,    // 每一段  桥架所  穿过的  混凝土墙。Id列表。


            eParmKeyCADRef_BsiteDoor_WallHdl, // 实体块 （整条墙的句柄，用于记录 GC 布置的信息）


            /// <summary>
            /// These entries are pinned at 50026 and 50028, skipping 50025 and 50027. DotArray
            /// continues at 50029, and EndHdlAry ends the block at 50033.
            /// </summary>
            eParmKeyCADRef_PmAz_Handle = 50026, // GC生成的越岭材包围盒的句柄
            eParmKeyCADRef_PmAz_MarkEntHandle = 50028, // 记录 地面线圈 的材xdata
            eParmKeyCADRef_PmAz_DotArray, // 记录 块引用 的材xdata
            eParmKeyCADRef_PmAz_BeginHdl, // 记录 此地面线圈（多段线）的句柄    ----   长度计算 开始点
            eParmKeyCADRef_PmAz_EndHdl, // 记录 此地面线圈（多段线）的句柄      ----     长度计算 结束点     
            eParmKeyCADRef_PmAz_BeginHdlAry, // 记录 此地面线圈（多段线）的句柄 组    ----   长度计算 开始点
            eParmKeyCADRef_PmAz_EndHdlAry, // 记录 此地面线圈（多段线）的句柄 组   ----     长度计算 结束点     


            /*
              Refence数据类型。任何参变量引用类型参数必须在这个CADRef区中添加。
              注意：
              1.不能修改旧参数的enum数值。
              2.可以在enum结尾添加新参数，
              但要注意m_iParmKeyXXX_Start的数值不能和eParmKeyRef_XXXX的数值冲突。m_iParmKeyXXX_Start的数值不能和eParmKeyString_XXXX的数值冲突。eParmKeyXXXX的数值增长函数为++。
            */
            eParmKeyRefence_Start = 60001,  // 用来标记这个enum块起始值，絕對不要改動

            /// <summary>
            /// Test is 60002, and the entries below it take 60003 to 60010. STJSJInfo is then
            /// pinned at 60059, skipping 60011 to 60058.
            /// </summary>
            eParmKeyRefence_Test = 60002,

            //一般几何体
            eParmKeyRefence_CenterLine,

            eParmKeyRefence_DotJmPoly,
            eParmKeyRefence_Line_LeftPoly,
            eParmKeyRefence_Line_RightPoly,
            eParmKeyRefence_Line_m_plyArea,
            eParmKeyRefence_WallrdActualLeft,
            eParmKeyRefence_WallrdActualRight,

            //窗台板
            eParmKeyRefence_WinBan_DiffCent,

            //计算长度简化
            eParmKeyRefence_STJSJInfo = 60059, //关联信息CBimJSJInfo

            //提取长度计算
            eParmKeyRefence_LiGan_Gan,
            /// <summary>
            /// LiGan_Gan follows the 60059 pin at 60060, so this entry is 60061. The block ends
            /// with PmAz_PlyBoundShow at 60072.
            /// </summary>
            eParmKeyRefence_LiGan_DBan,
            eParmKeyRefence_HangGan_GanArr,
            eParmKeyRefence_ZCLiang_GanArr,

            eParmKeyRefence_ComponentInfoArr,

            // 基础白模
            eParmKeyRefence_BsiteDoor_PolePoly,    // 地面上面polyline 
            eParmKeyRefence_BsiteDoor_OtherPoly,  // 地面平面上的ploygline 

            eParmKeyRefence_BsiteRoad_ActPoly,   //总平面设计中 用到的 

            eParmKeyRefence_BsiteSpSafe_ZlBrd, // 直笔画 矩形 集合
            eParmKeyRefence_BsiteSpSafe_Wpoly, // 文字集

            eParmKeyRefence_PmAz_PlyBound, // 线圈的包围盒
            eParmKeyRefence_PmAz_PlyCenShow, //多段线的中点
            eParmKeyRefence_PmAz_PlyBoundShow, // 线圈的包围盒


        }

        /// <summary>
        /// Each member is cast from a DetailParmKey member, so it shares that key's number and
        /// data-type block. A number here can therefore equal a main-enum key that has a different
        /// meaning.
        /// </summary>
        public enum OdPolyParmKey // makeentryodpoly 热区  样条线  的 参赛命名空间；
        {

            eOdPoly_PolyNum = (int)DetailParmKey.eParmKeyInt_ComId, // 多段线 顶点个数。  3
            eOdPoly_PolyClose = (int)DetailParmKey.eParmKeyInt_ComType, // 多段线 是否闭合。 4

            eOdPoly_PtStart = (int)DetailParmKey.eParmKeyXYZ_TextPos,  // 多段线起始点坐标。20003

            /// <summary>
            /// Written as Test + 1 instead of naming a member, so it follows whatever comes after
            /// Test. That is 10003, the same number as eParmKeyDouble_GjWidth.
            /// </summary>
            eOdPoly_BugleStart = (int)DetailParmKey.eParmKeyDouble_Test + 1, // 多段线 起始bugle数值。10003

        }



        //拉伸实体笔记
        public enum ExtendSolidParmKey
        {

            /// <summary>
            /// Like OdPolyParmKey, these reuse main-enum numbers. eSolid_BasePt and eOdPoly_PtStart
            /// are both 20003, and eSolid_Height equals eOdPoly_BugleStart at 10003, so which
            /// meaning applies depends on the enum the caller uses.
            /// </summary>
            eSolid_BasePt = (int)DetailParmKey.eParmKeyXYZ_TextPos,  // 构造柱梯形底面在底部的一条边(Boss)。 20003 
            eSolid_ExtVer = (int)DetailParmKey.eParmKeyXYZ_BasePt, // 等腰梯形的上边的边（只保存四个点，有特殊形状的封口）。20004

            eSolid_Height = (int)DetailParmKey.eParmKeyDouble_Test + 1, // 实体的拉伸长度。 10003
            /// <summary>
            /// Test + 1 and Test + 2 resolve to 60003 and 60004, the numbers of
            /// eParmKeyRefence_CenterLine and eParmKeyRefence_DotJmPoly.
            /// </summary>
            eSolid_Path = (int)DetailParmKey.eParmKeyRefence_Test + 1, // 实体的路径多段线(Line类型)。 60003

            eSolid_JM = (int)DetailParmKey.eParmKeyRefence_Test + 2, // 加密区域的多段线(Line类型)。60004                    
        }

    }
}
