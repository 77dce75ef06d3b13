/*
 * Builds horizontal tube members for a component. For each horizontal-tube entity it places one
 * beam-type instance of the "横杆" family per border in the entity's simulated tube list, then
 * places the entity's fasteners and other parts through the base class.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using FenleVio.Data;
using FenleVio.Data.BimEntity;
using FenleVio.VelleRa;
using FenleVio.Common;
using FenleVio.Geo;
using Autodesk.Revit.DB.Structure;

namespace FenleVio.Logic
{
    class CBimCreateEnt_HengGan : CBimCreateEnt_Base
    {
        public override bool DoCreateSimGj(Autodesk.Revit.DB.Document reviteDoc, CFloorCCInfo simLevelInfo, CBimComponentInfo componentInfo)
        {
            List<CBimEntity> bimEntArr = componentInfo.BimEntityArr;
            foreach (CBimEntity enItor in bimEntArr)
            {
                if (enItor.GetType() != typeof(CBimEntity_HengGan))
                {
                    continue;
                }
                // If the family is not found, the whole entity is skipped, including its
                // fasteners.
                FamilySymbol tmpFamSymb = VelleRa.CBimFamilyFactory.FindFamilyStyle(reviteDoc, "横杆", enItor);
                if (null == tmpFamSymb)
                {
                    continue;
                }
                // 横杆
                CBimEntity_HengGan tmpHG = (CBimEntity_HengGan)enItor;
                // 产生横杆模拟数据
                List<CBimBorder> borderArr = tmpHG.SimGanInfo;

                if (!tmpFamSymb.IsActive)
                {
                    tmpFamSymb.Activate();
                }
                for (int i = 0; i < borderArr.Count; i++)
                {
                    CBimBorder border = borderArr[i];
                    FamilyInstance familyInst = reviteDoc.Create.NewFamilyInstance(border.GetCurve_UnitFeet(), tmpFamSymb, simLevelInfo.FloorLevel, StructuralType.Beam);
                    if (null != familyInst)
                    {
                        Parameter tmpPara;
                        tmpPara = familyInst.get_Parameter(BuiltInParameter.COMPONENT_ROOM_ROTATION_PARAM);
                        if (null != tmpPara)
                        {
                            // The rotation parameter is set to 2, the same value the base class
                            // uses for formwork members.
                            tmpPara.Set(2);
                        }
                    }
                }
                // 横杆底部附件
                CBimEntity_SimComponentEnt[] componentArr = tmpHG.SimComponentEntArr; // 包含扣件
                if (null != componentArr)
                {
                    foreach (CBimEntity_SimComponentEnt item in componentArr)
                    {
                        // The result of each placement is not used, so one missing family does not
                        // stop the remaining parts.
                        this.CreateSimComponentGj(reviteDoc, simLevelInfo, tmpHG, item);
                    }
                }
            }
            // Returns true whether or not any member was placed.
            return true;
        }
    }
}
