/*
 * Creates one structural column family per AnZhu entity across all components of the family
 * description. For each entity it opens the 结构柱.rft template and moves the entity's polyline by
 * its InterPt. It then aligns the profile in plan, extrudes it 2500 mm and locks the top and
 * bottom faces to the levels through the inherited addAlignments. The result is saved as
 * AnZhu_n.rfa in the temp data folder, and the path and name are written back onto the entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using FenleVio.Common;
using FenleVio.Data;
using FenleVio.VelleRa.JMAlignment;
using System.IO;
using FenleVio.Data.BimEntity;

namespace FenleVio.VelleRa
{
    class CBimFamilyCreate_AnZhu : CBimFamilyCreate_Pole
    {
        public CBimFamilyCreate_AnZhu(Autodesk.Revit.ApplicationServices.Application rvtApp, CSimBimFamily simBimFamily, string sFamilyPath, string sSysDirPath)
            : base(rvtApp, simBimFamily, sFamilyPath, sSysDirPath)
        {
        }

        public override bool DoCreate()
        {
            // Numbering starts at 1 and runs across all components, so names within one run do not
            // clash; it advances even when an entity fails.
            int iAnZhu = 1;
            List<CBimComponentInfo> temSimCompInfos = m_simBimFamily.ComponentInfoList;
            for (int i = 0; i < temSimCompInfos.Count; i++)
            {
                CBimComponentInfo temCompont = temSimCompInfos[i];
                List<CBimEntity> temBimEntArr = temCompont.BimEntityArr;
                for (int j = 0; j < temBimEntArr.Count; j++)
                {
                    // An entity of another type becomes null here; it then fails inside
                    // BuildSimAnZhuInfo's try block, which logs the error.
                    CBimEntity_AnZhu temAnZhu = temBimEntArr[j] as CBimEntity_AnZhu;
                    BuildSimAnZhuInfo(temAnZhu, iAnZhu);
                    iAnZhu++;
                }
            }
            // Per-entity failures only reach the error log; this always reports success.
            return true;
        }

        protected bool BuildSimAnZhuInfo(CBimEntity_AnZhu anZhuEnt, int iAnZhuID)
        {
            Document famliyDoc = m_rvtApp.NewFamilyDocument(m_sSysDirPath + "\\sysFamily\\结构柱.rft");
            try
            {
                using (Transaction trans = new Transaction(famliyDoc, "revit_Family"))
                {
                    trans.Start();
                    // The failure preprocessor is installed before any change, so failures raised
                    // while extruding go through CPMFailuresPreProcessor.
                    FailureHandlingOptions failOpt = trans.GetFailureHandlingOptions();
                    CPMFailuresPreProcessor failPreProc = new CPMFailuresPreProcessor();
                    failOpt.SetFailuresPreprocessor(failPreProc);
                    failOpt.SetClearAfterRollback(true);
                    trans.SetFailureHandlingOptions(failOpt);

                    if (!DoCreate_JMInfo(famliyDoc, anZhuEnt))
                    {
                        trans.RollBack();
                        famliyDoc.Close();
                        return false;
                    }

                    // Committed before saving, since Revit does not save a document while a
                    // transaction is open.
                    trans.Commit();

                    string sAnZhuFamilyName = string.Format("AnZhu_{0:d}", iAnZhuID);

                    string sDataPath = "";
                    Unit.GetSysDataPath(out sDataPath);
                    // With iAnZhuID 3 the file is the data path plus \temp\AnZhu_3.rfa, in the folder
                    // CBimFamilyFactory writes the other families to.
                    string sAnZhuFamilyPath = String.Format("{0:s}\\temp\\{1:s}.rfa", sDataPath, sAnZhuFamilyName);
                    // CreateDirectory does nothing if the folder exists, and File.Delete does
                    // nothing if the file is missing; deleting first lets SaveAs replace an
                    // earlier family of the same name.
                    Directory.CreateDirectory(sDataPath + "\\temp");
                    File.Delete(sAnZhuFamilyPath);
                    famliyDoc.SaveAs(sAnZhuFamilyPath);

                    // Set only after a successful save, so entities that failed keep their
                    // previous path and name.
                    anZhuEnt.FamilyPath = sAnZhuFamilyPath;
                    anZhuEnt.FamilyName = sAnZhuFamilyName;
                }
            }
            catch (Exception e)
            {
                // The exception is logged against the family and the method still returns true.
                CBimErrorMsgOpr.Instance().AddFamilyErrorInfo(m_simBimFamily, e.Message);
            }
            famliyDoc.Close();

            return true;
        }

        /// <summary>
        /// Unlike the parent version, the profile comes from the entity's polyline rather than from
        /// section edges, but it is positioned, extruded and aligned the same way.
        /// </summary>
        protected bool DoCreate_JMInfo(Document famliyDoc, CBimEntity_AnZhu anZhuEnt)
        {
            CPmDbPLine zhuPline = anZhuEnt.ZhuPline;
            zhuPline.transfromby(anZhuEnt.InterPt);
            CurveArrArray jmCurveArrArray = m_rvtApp.Create.NewCurveArrArray();
            jmCurveArrArray.Append(zhuPline.LineCurveArr_UnitFeet);
            if (null == jmCurveArrArray)
            {
                return false;
            }

            #region 轮廓断面定位

            // The profile is aligned in the plan view 低于参照标高 before the extrusion is made from it.
            View plan = findElement(famliyDoc, typeof(ViewPlan), "低于参照标高") as View;
            CJMAlignment_Pole_Custom jmPoleAlignment = new CJMAlignment_Pole_Custom();
            jmPoleAlignment.TryBuildJmAlignment(famliyDoc, plan, jmCurveArrArray[0]);
            #endregion

            #region 拉伸实体
            Plane geomPlane = new Plane(new XYZ(0, 0, 1), new XYZ(0, 0, 0));
            SketchPlane sketch = SketchPlane.Create(famliyDoc, geomPlane);
            // 2500 mm is only the starting height; addAlignments then ties the top and bottom
            // faces to the levels.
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
    }
}
