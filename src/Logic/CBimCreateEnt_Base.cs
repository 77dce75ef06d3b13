/*
 * Base class for the per-component creators. DoCreateSimGj is the entry point each subclass
 * overrides; this base version creates nothing and returns false. The two shared helpers place
 * scaffolding details in Revit. CreateSimMatGj turns a point chain into beam-type family
 * instances, one per segment, and CreateSimComponentGj places one column-type instance at a point
 * and turns it about the vertical. Both look up a family symbol by name, activate it if needed,
 * and return false only when no symbol is found.
 */
using System;
using FenleVio.VelleRa;
using FenleVio.Data;
using FenleVio.Data.BimEntity;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using FenleVio.Common;
using FenleVio.Geo;

namespace FenleVio.Logic
{
    class CBimCreateEnt_Base
    {
        virtual public bool DoCreateSimGj(Autodesk.Revit.DB.Document reviteDoc, CFloorCCInfo simLevelInfo, CBimComponentInfo componentInfo)
        {
            // 实体结构创建
            return false;
        }

        /// <summary>
        /// 对廊道实体的模板进行处理
        /// </summary>
        /// <param name="reviteDoc"></param>
        /// <param name="simLevelInfo"></param>
        /// <param name="bimEnt"></param>
        /// <param name="simMatEnt">廊道的母板和横杆</param>
        /// <returns></returns>
        virtual public bool CreateSimMatGj(Autodesk.Revit.DB.Document reviteDoc, CFloorCCInfo simLevelInfo, CBimEntity bimEnt, CBimEntity_SimMatEnt simMatEnt)
        {
            FamilySymbol desFamSymb = null;
            // Only members other than steel tubes are turned about their own axis to line up with
            // JMVerY; tube members skip the rotation step.
            bool bForceHorizon = true;
            if(CBimEntity_SimMatEnt.MaterialType.eFangMu == simMatEnt.MatType)
            {
                desFamSymb = VelleRa.CBimFamilyFactory.FindFamilyStyle(reviteDoc, "方木1", null);
            }
            else if (CBimEntity_SimMatEnt.MaterialType.eGangGuan == simMatEnt.MatType)
            {
                // 横杆：模拟美化： 横杆
                desFamSymb = VelleRa.CBimFamilyFactory.FindFamilyStyle(reviteDoc, "横杆", null);
                bForceHorizon = false;
            }
            else
            {
                desFamSymb = VelleRa.CBimFamilyFactory.FindFamilyStyle(reviteDoc, "方木1", null);
            }
            if(null == desFamSymb)
            {
                return false;
            }

            if (!desFamSymb.IsActive)
            {
                desFamSymb.Activate();
            }
            XYZ[] ptArr = simMatEnt.PtArr;
            // Each pair of neighbouring points makes one member, so n points give n-1 instances
            // and fewer than two points give none.
            for (int i = 0; i < ptArr.Length-1; i++)
            {
                CBimBorder border = new CBimBorder(ptArr[i], ptArr[i + 1], 0);
                FamilyInstance familyInst = reviteDoc.Create.NewFamilyInstance(border.GetCurve_UnitFeet(), desFamSymb, simLevelInfo.FloorLevel, StructuralType.Beam);
                if (null != familyInst)
                {
                    Parameter tmpPara;
                    // The family's height parameter takes the entity's Width and its width
                    // parameter takes Length, each converted from millimetres. Parameters missing
                    // from the family are skipped.
                    tmpPara = familyInst.LookupParameter("材料高度");
                    if (null != tmpPara)
                    {
                        tmpPara.Set(Unit.mmToFeet(simMatEnt.Width));
                    }
                    tmpPara = familyInst.LookupParameter("材料宽度");
                    if (null != tmpPara)
                    {
                        tmpPara.Set(Unit.mmToFeet(simMatEnt.Length));
                    }
                    tmpPara = familyInst.get_Parameter(BuiltInParameter.COMPONENT_ROOM_ROTATION_PARAM);
                    if (null != tmpPara)
                    {
                        tmpPara.Set(2);
                    }
                    if (bForceHorizon)
                    {
                        // desDir is a reference direction at right angles to the member. Example:
                        // for curDir (1,0,0) the helper vector is (1,0,10), verZ = (0,-10,0) and
                        // desDir = (0,0,-10), pointing down. For a vertical member the reference
                        // is X when it points down and (-1,1,0) when it points up.
                        XYZ curDir = border.GetEndPt_UnitFeet() - border.GetStartPt_UnitFeet();
                        XYZ desDir = XYZ.BasisY;
                        if (Math.Abs(curDir.X) > 0.001 || Math.Abs(curDir.Y) > 0.001)
                        {
                            XYZ verZ = curDir.CrossProduct(new XYZ(curDir.X, curDir.Y, curDir.Z + 10));
                            desDir = curDir.CrossProduct(verZ);
                        }
                        else
                        {
                            if (curDir.Z < 0.0)
                            {
                                desDir = XYZ.BasisX;
                            }
                            else
                            {
                                desDir = desDir - XYZ.BasisX;
                            }
                        }


                        // Signed angle from the reference to JMVerY, measured about the member
                        // direction. The instance is turned about its own centre line only when
                        // Unit.CheckNeedRotate accepts the angle.
                        double angle = desDir.AngleOnPlaneTo(simMatEnt.JMVerY, curDir.Normalize());
                        if (Unit.CheckNeedRotate(angle))
                        {
                            Line rotAxisLine = border.GetLine_UnitFeet();
                            ElementTransformUtils.RotateElement(reviteDoc, familyInst.Id, rotAxisLine, angle);
                        }
                    }
                }
            }
            return true;
        }

        public virtual bool CreateSimComponentGj(Autodesk.Revit.DB.Document reviteDoc, CFloorCCInfo simLevelInfo, CBimEntity bimEnt, CBimEntity_SimComponentEnt simComponentEnt)
        {
            FamilySymbol tmpFamSymb = null;
            if (CBimEntity_SimComponentEnt.ComponentMode.eFastener == simComponentEnt.ComponentType)
            {
                // A fastener whose normalised VerZ has almost no Z part is horizontal and uses the
                // "扣件2" family. Every other fastener and all non-fastener components use "扣件1".
                XYZ bVerZ = simComponentEnt.VerZ.Normalize();
                if(Math.Abs(bVerZ.Z) < 0.0001)
                {
                    tmpFamSymb = VelleRa.CBimFamilyFactory.FindFamilyStyle(reviteDoc, "扣件2", null);
                }
                else
                {
                    tmpFamSymb = VelleRa.CBimFamilyFactory.FindFamilyStyle(reviteDoc, "扣件1", null);
                }
            }
            else
            {
                tmpFamSymb = VelleRa.CBimFamilyFactory.FindFamilyStyle(reviteDoc, "扣件1", null);
            }
            if (null == tmpFamSymb)
            {
                return false;
            }

            if (!tmpFamSymb.IsActive)
            {
                tmpFamSymb.Activate();
            }

            // 构件实体的创建
            XYZ basePt = new XYZ(Unit.mmToFeet(simComponentEnt.PtBase.X), Unit.mmToFeet(simComponentEnt.PtBase.Y), Unit.mmToFeet(simComponentEnt.PtBase.Z)); 
            // PtBase is given in millimetres; each coordinate is converted before the instance is
            // placed on the level as a column.
            FamilyInstance familyInst = reviteDoc.Create.NewFamilyInstance(basePt, tmpFamSymb, simLevelInfo.FloorLevel, StructuralType.Column);
            if (null != familyInst)
            {
                // 进行构件的角度的调整
                XYZ desDir = new XYZ(simComponentEnt.VerY.X, simComponentEnt.VerY.Y, 0);
                if (CBimEntity_SimComponentEnt.ComponentMode.eFastener == simComponentEnt.ComponentType)
                {
                    XYZ bVerZ = simComponentEnt.VerZ.Normalize();
                    if (Math.Abs(bVerZ.Z) < 0.0001)
                    {
                        desDir = bVerZ;
                    }
                }
                // Counter-clockwise angle from +Y to the heading about +Z. Example: a heading of
                // (1,0,0) gives 3π/2, and the instance is then turned about a vertical line
                // through basePt.
                double rotateAngle = XYZ.BasisY.AngleOnPlaneTo(desDir, XYZ.BasisZ);
                if (Unit.CheckNeedRotate(rotateAngle))
                {
                    Line rotAxisLine = Line.CreateBound(basePt, new XYZ(basePt.X, basePt.Y, basePt.Z + 10));
                    ElementTransformUtils.RotateElement(reviteDoc, familyInst.Id, rotAxisLine, rotateAngle);
                }
            }
            return true;
        }
    }
}
