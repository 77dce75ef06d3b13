/*
 * Places scaffold uprights in a Revit document from the component data of one floor. For each
 * entity whose runtime type is exactly CBimEntity_LiGan, it places an upright family instance at
 * the entity's InterPt and sets its height. It then places a base plate family instance at
 * DbInsertPt and sizes it. Finally it hands each attached sub-component to the base class's
 * CreateSimComponentGj. Family types come from CBimFamilyFactory by a fixed family name plus the
 * entity, and both instances placed here are hosted on the level held in the passed floor info.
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
    class CBimCreateEnt_LiGan : CBimCreateEnt_Base
    {
        /// <summary>
        /// Works through every entity of the component and always returns true. A missing family
        /// type or parameter only skips that piece, and the sub-components are still created.
        /// </summary>
        public override bool DoCreateSimGj(Document reviteDoc, CFloorCCInfo simLevelInfo, CBimComponentInfo componentInfo)
        {
            List<CBimEntity> euList = componentInfo.BimEntityArr;
            foreach (CBimEntity entity in euList)
            {
                // The check compares exact runtime types, so a subclass of CBimEntity_LiGan is
                // skipped as well as any other entity kind.
                if (entity.GetType() != typeof(CBimEntity_LiGan))
                {
                    continue;
                }

                CBimEntity_LiGan pLigGan = (CBimEntity_LiGan)entity;
                //生成立杆
                {
                    // A null result means no matching type is loaded, and then no upright is
                    // placed for this entity.
                    FamilySymbol lgStyle = CBimFamilyFactory.FindFamilyStyle(reviteDoc, "立杆", entity);
                    if (lgStyle != null)
                    {
                        if (!lgStyle.IsActive)
                        {
                            // The Revit API requires a FamilySymbol to be active before instances
                            // of it can be placed.
                            lgStyle.Activate();
                        }
                        XYZ LGInsertPt = pLigGan.InterPt;
                        // Each coordinate passes through Unit.mmToFeet because Revit takes
                        // positions in its internal feet units, so the entity's point data is
                        // expected in the millimetre scale that Unit.mmToFeet converts from.
                        XYZ LGInsertPtFeet = new XYZ(Unit.mmToFeet(LGInsertPt.X), Unit.mmToFeet(LGInsertPt.Y), Unit.mmToFeet(LGInsertPt.Z));
                        Autodesk.Revit.DB.FamilyInstance insFamily = reviteDoc.Create.NewFamilyInstance(LGInsertPtFeet,
                            lgStyle, simLevelInfo.FloorLevel,
                             Autodesk.Revit.DB.Structure.StructuralType.Column);
                        if (insFamily != null)
                        {


                            // Parameters are looked up by name on the instance, so a family
                            // without a parameter of this name keeps its default height.
                            Parameter pLgHeightPar = insFamily.LookupParameter("立杆高度");
                            if (pLgHeightPar != null)
                            {
                                pLgHeightPar.Set(Unit.mmToFeet(pLigGan.GetLgHeight()));
                            }

                        }
                    }
                }
                  //生成垫板
                {
                    // The base plate is placed at its own point, DbInsertPt, and not at the
                    // upright's point.
                    FamilySymbol dbStyle = CBimFamilyFactory.FindFamilyStyle(reviteDoc, "垫板", entity);
                    if (dbStyle != null)
                    {
                        if (!dbStyle.IsActive)
                        {
                            dbStyle.Activate();
                        }
                        XYZ DbInsertPt = pLigGan.DbInsertPt;
                        XYZ DbInsertPtFeet = new XYZ(Unit.mmToFeet(DbInsertPt.X), Unit.mmToFeet(DbInsertPt.Y), Unit.mmToFeet(DbInsertPt.Z));
                        Autodesk.Revit.DB.FamilyInstance insFamily = reviteDoc.Create.NewFamilyInstance(DbInsertPtFeet,
                            dbStyle, simLevelInfo.FloorLevel,
                             Autodesk.Revit.DB.Structure.StructuralType.Column);
                        if (insFamily != null)
                        {
                            Parameter pHPar = insFamily.LookupParameter("厚度");
                            if (pHPar != null)
                            {

                                // Thickness, length and width come from static fields shared by
                                // all uprights, so every plate gets the same size.
                                pHPar.Set(Unit.mmToFeet(CBimEntity_LiGan.dblMuDbanHd));
                            }
                            Parameter pLPar = insFamily.LookupParameter("长度");
                            if (pLPar != null)
                            {
                                // Length and width both take dblMuDbanCK, so the plate comes out
                                // square.
                                pLPar.Set(Unit.mmToFeet(CBimEntity_LiGan.dblMuDbanCK));
                            }
                            Parameter pWPar = insFamily.LookupParameter("宽度");
                            if (pWPar != null)
                            {
                                pWPar.Set(Unit.mmToFeet(CBimEntity_LiGan.dblMuDbanCK));
                            }
                        }
                    }
                }
                //生成杆件
                CBimEntity_SimComponentEnt[] arrComponentEnt = pLigGan.SimComponentEntArr;
                // This runs even when neither family type was found.
                if (arrComponentEnt != null)
                {
                    foreach (CBimEntity_SimComponentEnt pSecGj in arrComponentEnt)
                    {
                        CreateSimComponentGj(reviteDoc, simLevelInfo, pLigGan, pSecGj);
                    }
                }

            }
            return true;
        }
    }
}
