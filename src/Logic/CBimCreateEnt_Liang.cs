/*
 * Places beams in a Revit document for one floor's component. The family name comes from the
 * component's vector info, which is fetched once through CBIMDataInterface and used for every
 * beam. For each entity that is exactly a CBimEntity_Liang, it places a beam instance along the
 * entity's border curve on the floor's level. It then sets the reference level and the two end
 * elevations, and passes the beam's material and sub-component entities to the base class
 * creators.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using FenleVio.Common;
using FenleVio.Data;
using FenleVio.Data.BimEntity;
using FenleVio.Geo;
using FenleVio.VelleRa;

namespace FenleVio.Logic
{
    class CBimCreateEnt_Liang : CBimCreateEnt_Base
    {
        /// <summary>
        /// Always returns true; a beam whose family type cannot be found is skipped along with its
        /// material and sub-component entities.
        /// </summary>
        public override bool DoCreateSimGj(Document reviteDoc,CFloorCCInfo simLevelInfo,CBimComponentInfo componentInfo)
        {
            CBimGjVectorInfo.CBimSimGjVectorInfo pVecInfo = CBIMDataInterface.Instance().GetVectorInfo(componentInfo.GetVectorId());
            List<CBimEntity> euList = componentInfo.BimEntityArr;
            foreach (CBimEntity entity in euList)
            {
                if (entity.GetType() != typeof(CBimEntity_Liang))
                {
                    continue;
                }

                // The family name is the same for every beam here, because it comes from the
                // component's vector info and not from the entity.
                FamilySymbol famStyle = CBimFamilyFactory.FindFamilyStyle(reviteDoc, pVecInfo.FamilyName, entity);
                if (famStyle != null)
                {
                    if (!famStyle.IsActive)
                    {
                        // Revit refuses to place instances of an inactive FamilySymbol, so it is
                        // activated first.
                        famStyle.Activate();
                    }

                    CBimEntity_Liang liang = (CBimEntity_Liang)entity;
                    // The curve overload places a structural beam along the border line, and
                    // GetCurve_UnitFeet supplies that curve in Revit's feet units.
                    Autodesk.Revit.DB.FamilyInstance insFamily = reviteDoc.Create.NewFamilyInstance(liang.LiangBorder.GetCurve_UnitFeet(),
                        famStyle,simLevelInfo.FloorLevel,Autodesk.Revit.DB.Structure.StructuralType.Beam);
                    if (insFamily != null)
                    {
                        Parameter pLevelPar = insFamily.get_Parameter(BuiltInParameter.INSTANCE_REFERENCE_LEVEL_PARAM);
                        Parameter pStartPar = insFamily.get_Parameter(BuiltInParameter.STRUCTURAL_BEAM_END0_ELEVATION);
                        Parameter pEndPar = insFamily.get_Parameter(BuiltInParameter.STRUCTURAL_BEAM_END1_ELEVATION);
                        // Each parameter is written only when the instance has it and Revit allows
                        // editing it. Otherwise the value Revit chose at placement stays.
                        if (pLevelPar != null && !pLevelPar.IsReadOnly)
                        {
                            ElementId newID = simLevelInfo.FloorLevel.Id;
                            pLevelPar.Set(newID);
                        }

                        if (pStartPar != null && !pStartPar.IsReadOnly)
                        {
                            // The start and end elevations come from GetStartDbg and GetEndDbg and
                            // are converted with Unit.mmToFeet, so each end can sit at its own
                            // height.
                            double dblStart = Unit.mmToFeet(liang.GetStartDbg());
                            pStartPar.Set(dblStart);
                        }

                        if (pEndPar != null && !pEndPar.IsReadOnly)
                        {
                            double dblEnd = Unit.mmToFeet(liang.GetEndDbg());
                            pEndPar.Set(dblEnd);
                        }
                    }

                    if (liang.SimMatEntArr != null)
                    {
                        foreach (CBimEntity_SimMatEnt pGj in liang.SimMatEntArr)
                        {
                            // The untyped entity is passed here, whereas the sub-component call
                            // below receives the cast beam.
                            CreateSimMatGj(reviteDoc, simLevelInfo, entity, pGj);
                        }
                    }

                    CBimEntity_SimComponentEnt[] arrComponentEnt = liang.SimComponentEntArr;
                    if (arrComponentEnt != null)
                    {
                        foreach (CBimEntity_SimComponentEnt pSecGj in arrComponentEnt)
                        {
                            CreateSimComponentGj(reviteDoc, simLevelInfo, liang, pSecGj);
                        }
                    }
                }
            }
            return true;
        }
    }
}
