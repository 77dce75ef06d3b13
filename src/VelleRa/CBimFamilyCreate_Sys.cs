/*
 * Creates a family document from a given template and picks a section builder from the family's
 * numeric vector ID. The builder fills the document inside one transaction, which is then
 * committed before the document is saved to m_sSaveFilePath and closed. The switch maps codes to
 * builder classes derived from CSysFamilyCreate_Base. The 10xxx and 11xxx codes go to the Liang
 * builders, the 20xxx codes to the Pole builders and the 60xxx codes to the M_ and C_ builders. An
 * unknown code or a builder returning false rolls back and returns false. A thrown error is
 * recorded against the family first.
 */
using System;
using FenleVio.Common;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using FenleVio.VelleRa.SysFamily;

namespace FenleVio.VelleRa
{
    /// <summary>
    /// 系统梁族文件创建
    /// </summary>
    class CBimFamilyCreate_Sys : CBimFamilyCreate
    {
        /// <summary>
        /// Passes every argument to the base constructor and adds no state of its own.
        /// </summary>
        public CBimFamilyCreate_Sys(Autodesk.Revit.ApplicationServices.Application rvtApp, 
            CSimBimFamily simBimFamily, string sFamilyPath, string sSysDirPath)
            : base(rvtApp, simBimFamily, sFamilyPath, sSysDirPath)
        {
            //none...
        }

        /// <summary>
        /// 构件族创建函数
        /// </summary>
        /// <param name="sTempFilePath">模板文件路径</param>
        /// <returns>是否成功</returns>
        public override bool DoCreate(string sTempFilePath)
        {
            // The base step runs with the same template path before the family document is created
            // from it.
            base.DoCreate(sTempFilePath);

            //创建族文件
            Document famDoc = m_rvtApp.NewFamilyDocument(sTempFilePath);

            //创建族类型
            Transaction transaction = new Transaction(famDoc, "revit_Family");
            // From here every exit closes famDoc. Only the path that reaches the end has committed
            // and saved.
            try
            {
                //过程事务
                transaction.Start();
                
                //错误信息异常类
                FailureHandlingOptions failOpt = transaction.GetFailureHandlingOptions();
                // Failure handling matches the beam class. A preprocessor receives failures raised
                // on commit, and they are cleared after a rollback.
                CPMFailuresPreProcessor fProcessor = new CPMFailuresPreProcessor();
                failOpt.SetFailuresPreprocessor(fProcessor);
                failOpt.SetClearAfterRollback(true);
                transaction.SetFailureHandlingOptions(failOpt);

                int nVectorId = 0;
                // TryParse leaves 0 when VectorId is not an integer, for example "abc" or null. 0
                // has no case, so famCreateBase stays null and the family fails without an error
                // message.
                int.TryParse(m_simBimFamily.VectorId, out nVectorId);
                CSysFamilyCreate_Base famCreateBase = null;
                // C# rejects duplicate case labels, so each code reaches at most one builder. To
                // add a code, add a label to the group whose builder handles its shape, because
                // listing a code twice will not compile.
                switch (nVectorId)
                {
                       //boundaryRectBuilder（直角矩形）
                case 10101://直角矩形            
                // This group also takes 10511, 10611, 11101 and 11201. So not every code here ends
                // in 01: the beam codes ending in 11 with prefixes 105 and 106 land here and not
                // in the SymT group.
                case 10201://直角矩形-型钢
                case 10401://一般梁-型钢
                case 10501://复杂梁-型钢
                case 10511://复杂梁-型钢,加腋
                case 10601://Slab-型钢
                case 10611://Slab-型钢,加腋
                case 11101://上大下小-矩形
                case 11201://上大下小-矩形 
                   // A new builder object is made on each call, so nothing is carried from one
                   // family to the next.
                   famCreateBase = new CSysFamilyCreateLiang_Rect();
                   break;

                   //boundaryLBuilder（L形）
                case 10102://L形           
                // For the beam shapes ending 02 to 10, the codes with prefixes 101, 102, 104, 105
                // and 106 and the same last two digits share one builder. For example, 10102,
                // 10202, 10402, 10502 and 10602 all reach the L builder.
                case 10202://L形-型钢
                case 10402://一般梁-型钢
                case 10502://复杂梁-型钢
                case 10602://Slab-型钢
                   famCreateBase = new CSysFamilyCreateLiang_L();
                    break;

                   //boundaryInvertedLBuilder（倒L形）
                case 10103://倒L形
                // The same five-prefix grouping holds here and in the groups below, up to the
                // codes ending in 10.
                case 10203://倒L形-型钢
                case 10403://一般梁-型钢
                case 10503://复杂梁-型钢
                case 10603://Slab-型钢
                    famCreateBase = new CSysFamilyCreateLiang_InvertedL();
                    break;

                   //boundaryRectTBuilder（T形）
                case 10104://T形       
                case 10204://T形-型钢
                case 10404://一般梁-型钢
                case 10504://复杂梁-型钢
                case 10604://Slab-型钢
                     famCreateBase = new CSysFamilyCreateLiang_T();
                      break;

                   //boundaryCruciformBuilder（十字形）
                case 10105://十字形     
                case 10205://十字形-型钢
                case 10405://一般梁-型钢
                case 10505://复杂梁-型钢
                case 10605://Slab-型钢
                     famCreateBase = new CSysFamilyCreateLiang_Cross();
                      break;
                
                   //boundaryIshaped1Builder（单工字形）
                case 10106://单工字形
                case 10206://单工字形-型钢
                case 10406://一般梁-型钢
                case 10506://复杂梁-型钢
                case 10606://Slab-型钢
                    famCreateBase = new CSysFamilyCreateLiang_Ishaped1();
                    break;

                   //boundaryIshaped2Builder（双工字形）
                case 10107://双工字形
                case 10207://双工字形-型钢
                case 10407://一般梁-型钢
                case 10507://复杂梁-型钢
                case 10607://Slab-型钢
                    famCreateBase = new CSysFamilyCreateLiang_Ishaped2();
                      break;


                   //boundaryUnilaterallyHLBuilder（单侧竖加劲形）
                case 10108://单侧加劲形
                case 10208://单侧加劲形-型钢
                case 10408://一般梁-型钢
                case 10508://复杂梁-型钢
                case 10608://Slab-型钢
                     famCreateBase = new CSysFamilyCreateLiang_UnilHL();
                     break;

                  //boundaryBilaterallySymmetryBuilder（双侧对称竖加劲形）
                case 10109://双侧对称加劲形
                case 10209://双侧对称加劲形-型钢
                case 10409://一般梁-型钢
                case 10509://复杂梁-型钢
                case 10609://Slab-型钢
                    famCreateBase = new CSysFamilyCreateLiang_bilSymHL();
                      break;

                     //boundaryBilaterallyBuilder（双侧竖加劲形）
                case 10110://双侧加劲形
                case 10210://双侧加劲形-型钢
                case 10410://一般梁-型钢
                case 10510://复杂梁-型钢
                case 10610://Slab-型钢
                    famCreateBase = new CSysFamilyCreateLiang_bilHL();
                    break;

                    //boundarySymTBuilder（加t形）
                case 10111://加t形  
                case 10211://加t形-型钢
                case 10411://一般梁-型钢
                       // Only 10111, 10211 and 10411 reach this builder. 10511 and 10611 are
                       // listed in the rectangle group instead.
                       famCreateBase = new CSysFamilyCreateLiang_SymT();
                    break;

                       //boundaryRectBuilder（直角矩形）
                case 20101://直角矩形 
                case 20201://直角矩形-型钢
                case 20202://直角矩形-型钢
                case 20307://直角矩形-型钢
                case 20401://直角矩形-型钢
                    // Pole codes follow no such digit pattern. For example, 20307 and 20401 reach
                    // the rectangle builder while 20304 reaches T, so each code has to be found in
                    // its own group.
                    famCreateBase = new CSysFamilyCreatePole_Rect();
                    break;

                       //boundaryCircleBuilder（圆形）
                case 20102://圆形
                    // Circle, semicircle, ring, hexagon and octagon each have exactly one code:
                    // 20102, 20103, 20104, 20110 and 20111.
                    famCreateBase = new CSysFamilyCreatePole_Circle();
                    break;

                       //boundarySemicircleBuilder（半圆形）
                case 20103://半圆形
                    famCreateBase = new CSysFamilyCreatePole_Semicircle();
                    break;

                       //boundaryRingBuilder（圆环形）
                case 20104://圆环
                    famCreateBase = new CSysFamilyCreatePole_Ring();
                    break;

                       //boundaryRectTBuilder（T形）
                case 20105://T形
                case 20304://T形-型钢
                    famCreateBase = new CSysFamilyCreatePole_T();
                    break;

                       //boundaryCruciformBuilder（十字形）
                case 20106://十字形
                case 20203://十字形-型钢
                    famCreateBase = new CSysFamilyCreatePole_Cross();
                    break;

                      //boundaryZshapedBuilder（Z形）
                case 20107://Z形
                case 20204://Z形-型钢
                case 20305://Z形-型钢
                    famCreateBase = new CSysFamilyCreatePole_Z();
                    break;

                       //boundaryLBuilder（L形）
                case 20108://L形
                case 20205://L形-型钢
                case 20303://L形-型钢
                    famCreateBase = new CSysFamilyCreatePole_L();
                    break;

                       //boundaryTrapezoidBuilder（等截面梯形）
                case 20109://等截面梯形 
                case 20206://等截面梯形-型钢
                    famCreateBase = new CSysFamilyCreatePole_Trapezoid();
                    break;

                       //boundaryHexagonBuilder（等截面六边形）
                case 20110://等截面六边形
                    famCreateBase = new CSysFamilyCreatePole_Hexagon();
                    break;

                       //boundaryOctagonBuilder（等截面八边形）
                case 20111://等截面八边形
                    famCreateBase = new CSysFamilyCreatePole_Octagon();
                    break;

                       //boundaryIshaped1Builder（单工字形）
                case 20112://单工字形
                case 20207://单工字形-型钢
                    famCreateBase = new CSysFamilyCreatePole_Ishaped1();
                      break;

                       //boundaryIshaped2Builder（双工字形）
                case 20113://双工字形
                case 20208://双工字形-型钢   
                    famCreateBase = new CSysFamilyCreatePole_Ishaped2();
                    break;

                       //boundaryFshapedBuilder（F形（底部开口））
                case 20114://F形
                case 20302://F形-型钢
                    famCreateBase = new CSysFamilyCreatePole_F();
                    break;

                    #region M
                       //MCTRect（门窗洞做成族）
                case 60101://门窗洞做成族,矩形洞
                case 60104://门,矩形洞
                case 60105://门,椭圆拱门洞 
                case 60106://门,圆拱门洞
                case 60107://门,梯形拱门洞
                case 60108://门,梯形下宽上窄
                    // Six codes share CSysFamilyCreateM_Rect: 60101 and 60104 to 60108. Only 60102
                    // and 60103 go to CSysFamilyCreateM_Gong.
                    famCreateBase = new CSysFamilyCreateM_Rect();
                    break;

                       //BoundaryYXShape（多边形洞）
                case 60102://门,拱门洞
                case 60103://门,天安门拱门洞
                    famCreateBase = new CSysFamilyCreateM_Gong();
                    break;
                    #endregion

                    #region C
                       //boundaryRectBuilder（直角矩形） 
                case 60201://矩形
                case 60204://方形直墙
                case 60211://一字墙(从中心点)
                case 60212://一字墙(从起点)
                case 60213://一字墙(从终点)
                    // The codes 60201 to 60214 are each listed once across eight C_ builders.
                    // CSysFamilyCreateC_Gong below is a separate class from
                    // CSysFamilyCreateM_Gong.
                    famCreateBase = new CSysFamilyCreateC_Rect();
                    break;

                       //boundaryCircleBuilder（圆形）
                case 60202://圆形直墙
                    famCreateBase = new CSysFamilyCreateC_Circle();
                    break;

                       //boundarySemicircleBuilder（异形形截面）
                case 60203://闪形墙
                    famCreateBase = new CSysFamilyCreateC_ShanXing();
                    break;

                       //boundaryCShapedBuilder（上带倒角形）
                case 60205://上层墙
                    famCreateBase = new CSysFamilyCreateC_ShangCeng();
                    break;

                       //boundaryCShape2Builder（菱形截面）
                case 60206://菱形墙
                    famCreateBase = new CSysFamilyCreateC_LingXing();
                    break;

                       //boundaryYXShape,多边形截面
                case 60207://三边墙
                case 60208://四边墙
                    famCreateBase = new CSysFamilyCreateC_LiuBian();
                    break;

                       //boundaryGShapeBuilder（下带倒角形）
                case 60209://下层墙
                case 60210://下带倒角(M/C/AWALL)
                    famCreateBase = new CSysFamilyCreateC_Gong();
                    break;

                       //boundaryKShapedBuilder（上带弧形）
                case 60214://竖地六
                    famCreateBase = new CSysFamilyCreateC_ZhiDiLiu();
                    break;
                    #endregion

                // Any code not listed, including 0 from a failed parse, lands here and leaves
                // famCreateBase null.
                default:
                    break;
                }

                // DoCreateFmailyType runs only when a builder exists, because the null check comes
                // first. It works on famDoc inside the still open transaction. A false result,
                // like a missing builder, rolls back and closes without saving or recording an
                // error.
                if (famCreateBase == null || 
                    !famCreateBase.DoCreateFmailyType(famDoc, m_simBimFamily))
                {
                    transaction.RollBack();
                    famDoc.Close();
                    return false;
                }

                //提交事务
                transaction.Commit();
                
                //族文件保存
                famDoc.SaveAs(m_sSaveFilePath);
            }
            catch (Exception ex)
            {
                // The error is recorded against this family instead of being rethrown, famDoc is
                // closed and false returned. A failed save comes after the commit, so only a
                // transaction still open is rolled back.
                if (transaction.GetStatus() == TransactionStatus.Started)
                    transaction.RollBack();

                //添加构件族创建失败信息
                CBimErrorMsgOpr.Instance().AddFamilyErrorInfo(m_simBimFamily, ex.Message);
                famDoc.Close();
                return false;
            }

            // Reached only after the commit and the save succeeded.
            famDoc.Close();
            return true;
        }
    }
}
