/*
 * Builds a structural beam family from one vector section. A family document is opened from a
 * template under the system directory. Inside one transaction the section loops are taken from the
 * family's entity info, rotated and swept along a straight path, and the document is then saved to
 * m_sSaveFilePath and closed. DoCreate drives this flow and calls DoCreate_JMInfo, which relies on
 * GetSectionInfo and CreateSketchPlane. Any thrown error is recorded against the family and turned
 * into false. addAlignments ties the sweep's side faces to reference planes looked up by name.
 */
using System;
using System.IO;
using System.Collections.Generic;
using FenleVio.Common;
using FenleVio.VectorGraphic;

using Autodesk.Revit.DB;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;

namespace FenleVio.VelleRa
{
    /// <summary>
    /// 梁族文件创建类（用户自定义）
    /// </summary>
    class CBimFamilyCreate_Liang : CBimFamilyCreate
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="rvtApp">Revit应用程序类对象</param>
        /// <param name="simBimFamily">族类对象</param>
        /// <param name="sFamilyPath">族文件保存路径</param>
        public CBimFamilyCreate_Liang(Autodesk.Revit.ApplicationServices.Application rvtApp, CSimBimFamily simBimFamily, 
            string sFamilyPath, string sSysDirPath)
            : base(rvtApp, simBimFamily, sFamilyPath, sSysDirPath)
        {
            //none...
        }

        /// <summary>
        /// 构件参数族创建
        /// </summary>
        /// <returns>是否成功</returns>
        public override bool DoCreate()
        {
            // The base class step runs first. m_rvtApp, m_sSysDirPath and m_sSaveFilePath used
            // below are inherited fields, and the template path is m_sSysDirPath plus a fixed
            // relative path.
            base.DoCreate();

            //生成族模型
            Document famliyDoc = m_rvtApp.NewFamilyDocument(m_sSysDirPath + "\\sysFamily\\结构梁.rft");
            
            //创建族类型
            Transaction transaction = new Transaction(famliyDoc, "revit_Family");
            // Every exit from here closes famliyDoc. Only the path that reaches the end commits
            // and saves, and every other path leaves the document unsaved.
            try
            {
                //过程事务
                transaction.Start();

                //错误信息异常类
                FailureHandlingOptions failOpt = transaction.GetFailureHandlingOptions();
                // Failures raised while committing are passed to CPMFailuresPreProcessor.
                // SetClearAfterRollback(true) discards them if the transaction is rolled back.
                CPMFailuresPreProcessor fProcessor = new CPMFailuresPreProcessor();
                failOpt.SetFailuresPreprocessor(fProcessor);
                failOpt.SetClearAfterRollback(true);
                // The edited options take effect only once they are handed back to the
                // transaction, before any model change is made.
                transaction.SetFailureHandlingOptions(failOpt);

                //边界计算
                CPMVectorEntityInfo entInfo = m_simBimFamily.GetEntityInfo();
                // A family with no components gives null here. That counts as failure, and no
                // error message is recorded for it.
                if(entInfo == null)
                {
                    transaction.RollBack();
                    famliyDoc.Close();
                    return false;
                }

                //截面计算
                if (!DoCreate_JMInfo(famliyDoc, entInfo))
                {
                    // DoCreate_JMInfo returns false instead of throwing when the section is not
                    // exactly one JM entity or no loops were produced. So this path also records
                    // no error message.
                    transaction.RollBack();
                    famliyDoc.Close();
                    return false;
                }

                //提交事务
                transaction.Commit();

                //保存族文件
                famliyDoc.SaveAs(m_sSaveFilePath);
            }
            catch (Exception ex)
            {
                // The error is recorded against this family instead of being rethrown, the family
                // document is closed and false returned. A failed save comes after the commit, so
                // only a transaction still open is rolled back.
                if (transaction.GetStatus() == TransactionStatus.Started)
                    transaction.RollBack();

                //添加构件族创建失败信息
                CBimErrorMsgOpr.Instance().AddFamilyErrorInfo(m_simBimFamily, ex.Message);
                famliyDoc.Close();
                return false;
            }

            // Reached only after the commit and a successful save.
            famliyDoc.Close();
            return true;
        }

        /// <summary>
        /// 草图平面创建
        /// </summary>
        /// <param name="famliyDoc">族文件对象</param>
        /// <param name="normal">平面法向</param>
        /// <param name="origin">平面原点</param>
        /// <returns>草图平面</returns>
        internal SketchPlane CreateSketchPlane(Document famliyDoc, XYZ normal, XYZ origin)
        {
            //构件平面创建
            Plane skPlane = m_rvtApp.Create.NewPlane(normal, origin);
            if (skPlane == null)
            {
                // Thrown instead of returning null, so DoCreate's catch records the message
                // against the family.
                throw new Exception("Create the geometry plane failed.");
            }

            //草图平面创建
            SketchPlane sketch = SketchPlane.Create(famliyDoc, skPlane);
            if (sketch == null)
            {
                throw new Exception("Create the sketch plane failed.");
            }

            return sketch;
        }

        /// <summary>
        /// 构件截面族创建
        /// </summary>
        /// <param name="famliyDoc">族文件对象</param>
        /// <param name="entInfo">矢量图元信息</param>
        /// <returns>是否成功</returns>
        protected bool DoCreate_JMInfo(Document famliyDoc, CPMVectorEntityInfo entInfo)
        {
            //文件矢量图元信息
            List<CPMVectorEntityInfo_SimEnt> simEntArr = entInfo.VectorDrawInfo;

            // Exactly one entity is required. Zero or several make the whole family fail.
            if(simEntArr.Count != 1)
            {
                return false;
            }

            //图元项
            CPMVectorEntityInfo_SimEnt simEntItem = simEntArr[0];

            //矩形或上层矩形
            if (simEntItem.GetType() == typeof(CPMVectorEntityInfo_JM))
            {
                CPMVectorEntityInfo_JM jmInfoObj = (CPMVectorEntityInfo_JM)simEntItem;

                //截面获取
                List<CPMVectorEntityInfo_Bian> bianArr = jmInfoObj.BianArr;
                // The Unit.Calc result is truncated toward zero by the int cast before
                // GetSectionInfo sees it, so a fractional part is dropped.
                int nDTBL = (int)Unit.Calc(simEntItem.DTBL);
                CurveArrArray curveArrArr = null;
                // GetSectionInfo fills curveArrArr through ref. Starting it as null lets the check
                // below detect that nothing was produced.
                GetSectionInfo(bianArr, nDTBL, ref curveArrArr);
                if (curveArrArr == null)
                    return false;

                //矢量X值异常时，进行矢量变换操作 (构件边界与使用时的变换矩阵不同)
                Transform rotAboutX = Transform.CreateRotationAtPoint(XYZ.BasisX, Unit.PI / 2.0, XYZ.Zero);
                Transform rotAboutZ = Transform.CreateRotationAtPoint(XYZ.BasisZ, -Unit.PI / 2.0, XYZ.Zero);
                // The product applies rotAboutZ first and rotAboutX second. For example, section point
                // (1,0,0) ends at (0,0,-1), and (0,1,0) ends at (1,0,0). Swapping the operands
                // gives a different result.
                Transform transform = rotAboutX * rotAboutZ;
                // The loops are transformed in place, before the profile is built from them.
                GeoFun.Transform_Curve(transform, curveArrArr);

                //Sweep放样图元创建
                SweepProfile sweProfile = m_rvtApp.Create.NewCurveLoopsProfile(curveArrArr);

                //草图构件平面获取
                XYZ normal = XYZ.BasisZ;
                // The path plane is the XY plane through the origin, which holds the path line
                // built below.
                SketchPlane skPlane = CreateSketchPlane(famliyDoc, normal, XYZ.Zero);

                //草图路径截线创建
                XYZ pt1 = new XYZ(Unit.mmToFeet(609.6), 0, 0);
                // The path is one line on the X axis from +609.6 mm to -609.6 mm, 1219.2 mm long,
                // running toward -X.
                XYZ pt2 = new XYZ(Unit.mmToFeet(-609.6), 0, 0);
                Curve skLine = Line.CreateBound(pt1, pt2);
                CurveArray skCurveArr = new CurveArray();
                // The sweep below is solid, follows this one-curve path and places the profile at
                // the start of curve index 0, the end at pt1.
                skCurveArr.Append(skLine);

                //Sweep数据组装创建
                famliyDoc.FamilyCreate.NewSweep(true, skCurveArr, skPlane, sweProfile, 0, ProfilePlaneLocation.Start);
            }
            else
            {
                // The exact-type test above sends a subclass of CPMVectorEntityInfo_JM here as
                // well, so it fails like any other entity kind.
                return false;
            }

            return true;
        }

        /// <summary>
        /// 添加构件族模型的参线
        /// </summary>
        /// <param name="famliyDoc">族文件对象</param>
        /// <param name="sweep">构件对象</param>
        private void addAlignments(Document famliyDoc, Sweep sweep)
        {
            Options opt = new Options();
            // ComputeReferences makes the returned faces carry references, which NewAlignment
            // needs to lock a face to a plane.
            opt.ComputeReferences = true;

            // The view and both reference planes are found by name in the family document, so the
            // template must contain them.
            View FloorPlan = findElement(famliyDoc, typeof(View), "参照标高") as View;

            ReferencePlane refPlaneLeft = findElement(famliyDoc, typeof(ReferencePlane), "杆件左") as ReferencePlane;
            // The face whose normal is -X is aligned to the left plane, and the face with +X below
            // is aligned to the right plane.
            PlanarFace pf = findFace(sweep.get_Geometry(opt), new XYZ(-1, 0, 0));
            Reference reference;
            // When no -X face is found, the left alignment is skipped and the right one is still
            // made.
            if (null != pf)
            {
                reference = pf.Reference;
                famliyDoc.FamilyCreate.NewAlignment(FloorPlan, refPlaneLeft.GetReference(), reference);
            }

            ReferencePlane refPlaneRight = findElement(famliyDoc, typeof(ReferencePlane), "杆件右") as ReferencePlane;
            PlanarFace pf2 = findFace(sweep.get_Geometry(opt), new XYZ(1, 0, 0));
            reference = pf2.Reference;
            famliyDoc.FamilyCreate.NewAlignment(FloorPlan, refPlaneRight.GetReference(), reference);
        }
    }
}
