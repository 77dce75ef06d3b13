/*
 * Builds one structural column family from the family description's vector data and saves it to
 * m_sSaveFilePath. Inside a single transaction it checks that there is exactly one section entity
 * and builds its profile with GetSectionInfo. It then aligns the profile in plan, extrudes it 2500
 * mm upward from z = 0 and locks its top and bottom faces to the template's upper and lower
 * reference levels. Any early failure rolls back, closes the document and returns false.
 * Exceptions are logged against the family rather than rethrown, and addAlignments is reused by
 * the AnZhu builder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using System.Windows;
using FenleVio.Data.BimEntity;
using FenleVio.VectorGraphic;
using FenleVio.Common;
using FenleVio.VelleRa.JMAlignment;
using System.IO;
namespace FenleVio.VelleRa
{
    class CBimFamilyCreate_Pole : CBimFamilyCreate
    {
        public CBimFamilyCreate_Pole(Autodesk.Revit.ApplicationServices.Application rvtApp, CSimBimFamily simBimFamily, string sFamilyPath, string sSysDirPath)
            : base(rvtApp, simBimFamily, sFamilyPath, sSysDirPath)
        {
        }

        public override bool DoCreate()
        {
            // The base version returns false, and that result is not used.
            base.DoCreate();
            Document famliyDoc = m_rvtApp.NewFamilyDocument(m_sSysDirPath + "\\sysFamily\\结构柱.rft");
            // Declared outside the try so the catch block can check its status.
            Transaction trans = new Transaction(famliyDoc, "revit_Family");
            try
            {
                trans.Start();
                FailureHandlingOptions failOpt = trans.GetFailureHandlingOptions();
                CPMFailuresPreProcessor failPreProc = new CPMFailuresPreProcessor();
                failOpt.SetFailuresPreprocessor(failPreProc);
                failOpt.SetClearAfterRollback(true);
                trans.SetFailureHandlingOptions(failOpt);

                CPMVectorEntityInfo entInfo = m_simBimFamily.GetEntityInfo();
                // A missing entity description ends the build before anything is added; the
                // document is closed on every exit path.
                if (null == entInfo)
                {
                    trans.RollBack();
                    famliyDoc.Close();
                    return false;
                }

                if (!DoCreate_JMInfo(famliyDoc, entInfo))
                {
                    trans.RollBack();
                    famliyDoc.Close();
                    return false;
                }

                trans.Commit();
                // Saving happens after the commit, so a save failure leaves the family changes
                // committed in the closed document.
                famliyDoc.SaveAs(m_sSaveFilePath);
            }
            catch (Exception e)
            {
                // A failed save comes after the commit, so only a transaction still open is
                // rolled back.
                if (trans.GetStatus() == TransactionStatus.Started)
                    trans.RollBack();
                // Errors are logged against the family, not rethrown, and reported as failure.
                CBimErrorMsgOpr.Instance().AddFamilyErrorInfo(m_simBimFamily, e.Message);
                famliyDoc.Close();
                return false;
            }
            famliyDoc.Close();

            return true;
        }

        /// <summary>
        /// Requires exactly one drawing entity, and it must be exactly of type
        /// CPMVectorEntityInfo_JM; anything else returns false.
        /// </summary>
        protected bool DoCreate_JMInfo(Document famliyDoc, CPMVectorEntityInfo entInfo)
        {
            List<CPMVectorEntityInfo_SimEnt> temSimArr = entInfo.VectorDrawInfo;
            if (1 != temSimArr.Count)
            {
                return false;
            }

            CPMVectorEntityInfo_SimEnt temSim = temSimArr[0];
            if (temSim.GetType() != typeof(CPMVectorEntityInfo_JM))
            {
                return false;
            }

            CPMVectorEntityInfo_JM temJM = (CPMVectorEntityInfo_JM)temSim;
            List<CPMVectorEntityInfo_Bian> temBianArr = temJM.BianArr;

            CurveArrArray jmCurveArrArray = null;
            // DTBL goes through Unit.Calc and is truncated by the int cast (2.7 gives 2) to become
            // the box-culvert copy count. The bool result is ignored because the null test below
            // catches every failure.
            GetSectionInfo(temBianArr, (int)Unit.Calc(temSim.DTBL), ref jmCurveArrArray);
            if (null == jmCurveArrArray)
            {
                return false;
            }

            #region 轮廓断面定位

            View plan = findElement(famliyDoc, typeof(ViewPlan), "低于参照标高") as View;
            CJMAlignment_Pole_Custom jmPoleAlignment = new CJMAlignment_Pole_Custom();
            jmPoleAlignment.TryBuildJmAlignment(famliyDoc, plan, jmCurveArrArray[0]);
            #endregion

            #region 拉伸实体
            Plane geomPlane = new Plane(new XYZ(0, 0, 1), new XYZ(0, 0, 0));
            SketchPlane sketch = SketchPlane.Create(famliyDoc, geomPlane);
            const double EXTRUSION_HEIGHT = 2500;
            double height = Unit.mmToFeet(EXTRUSION_HEIGHT);

            bool isSolid = true;
            Extrusion pBox = famliyDoc.FamilyCreate.NewExtrusion(isSolid, jmCurveArrArray, sketch, height);
            if (null == pBox)
            { return false; }
            #endregion
            addAlignments(famliyDoc, pBox);

            return true;
        }

        /// <summary>
        /// The extrusion rises from z = 0, so the +Z face is its top and is locked to 高于参照标高, while
        /// the -Z face is locked to 低于参照标高, both in view 前. A missing level or face raises an
        /// exception here, which the calling method catches and logs.
        /// </summary>
        protected void addAlignments(Document famliyDoc, Extrusion pBox)
        {
            View view = findElement(famliyDoc, typeof(View), "前") as View;
            //模型局端定位
            Level level = findElement(famliyDoc, typeof(Level), "高于参照标高") as Level;
            Reference levelRef = level.GetPlaneReference();
            PlanarFace ceiling = findFace(pBox, new XYZ(0, 0, 1));
            Reference pModelRef = ceiling.Reference;
            famliyDoc.FamilyCreate.NewAlignment(view, levelRef, pModelRef);

            level = findElement(famliyDoc, typeof(Level), "低于参照标高") as Level;
            levelRef = level.GetPlaneReference();
            PlanarFace bottom = findFace(pBox, new XYZ(0, 0, -1));
            Reference pButtomRef = bottom.Reference;
            famliyDoc.FamilyCreate.NewAlignment(view, levelRef, pButtomRef);
        }
    }
}
