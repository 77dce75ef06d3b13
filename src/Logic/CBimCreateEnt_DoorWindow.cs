/*
 * Places door and window family instances into host walls for a component. DoCreateSimGj finds
 * each door or window entity's wall through its handle and the level's floor. It then finds the
 * family named by the component's vector info and inserts it at the entity's point with its sill
 * height set. GetFamilySymbol and GetFamilySymbol_Type are a separate lookup that picks the first
 * type of the first family in the door or window category.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit;
using FenleVio.Data;
using FenleVio.Data.BimEntity;
using FenleVio.VelleRa;
using FenleVio.Common;

namespace FenleVio.Logic
{
    class CBimCreateEnt_DoorWindow : CBimCreateEnt_Base
    {
        /// <summary>
        /// Maps MC_M to doors and MC_C to windows; any other component type yields null.
        /// </summary>
        protected FamilySymbol GetFamilySymbol(Document reviteDoc, CBimComponentInfo componentInfo)
        {
            CComParmMacroDefine.ComType eType = (CComParmMacroDefine.ComType)componentInfo.ComType;
            switch (eType)
            {
                case CComParmMacroDefine.ComType.MC_M:
                    {
                        return this.GetFamilySymbol_Type(reviteDoc, componentInfo, BuiltInCategory.OST_Doors);
                    }
                case CComParmMacroDefine.ComType.MC_C:
                    {
                        return this.GetFamilySymbol_Type(reviteDoc, componentInfo, BuiltInCategory.OST_Windows);
                    }
                default:
                    return null;
            }
        }
        /// <summary>
        /// Families are matched by category name against the document's category, not by family
        /// name. The first family of that category with any type wins, and its first type id is
        /// returned; null means no family qualifies.
        /// </summary>
        protected FamilySymbol GetFamilySymbol_Type(Document reviteDoc, CBimComponentInfo componentInfo, BuiltInCategory iCategory)
        {
            // 获取族
            FilteredElementIterator famItor = new FilteredElementCollector(reviteDoc).OfClass(typeof(Family)).GetElementIterator();
            while (famItor.MoveNext())
            {
                Family curFam = famItor.Current as Family;
                if (null == curFam.FamilyCategory)
                {
                    continue;
                }
                if (curFam.FamilyCategory.Name != reviteDoc.Settings.Categories[iCategory].Name)
                {
                    continue;
                }
                ISet<ElementId> familySymbIdSet = curFam.GetFamilySymbolIds();
                if (familySymbIdSet.Count > 0)
                {
                    // 获取族类型
                    return reviteDoc.GetElement(familySymbIdSet.FirstOrDefault()) as FamilySymbol;
                }
            }
            return null;
        }
        public override bool DoCreateSimGj(Autodesk.Revit.DB.Document reviteDoc, CFloorCCInfo simLevelInfo, CBimComponentInfo componentInfo)
        {
            CBimGjVectorInfo.CBimSimGjVectorInfo vecInfo = CBIMDataInterface.Instance().GetVectorInfo(componentInfo.GetVectorId());
            List<CBimEntity> bimEntArr = componentInfo.BimEntityArr;
            foreach (CBimEntity enItor in bimEntArr)
            {
                // This is an exact type test, so only CBimEntity_DoorWindow instances are placed.
                // An entity whose wall cannot be found is skipped with nothing created.
                if (enItor.GetType() != typeof(CBimEntity_DoorWindow))
                {
                    continue;
                }
                CBimEntity_DoorWindow tmpDW = (CBimEntity_DoorWindow)enItor;
                Element wallElement = null;
                CCADHandle2ObjectOpr.Instance().FindWallElement(simLevelInfo.FloorCC, tmpDW.GetWallHandle(), out wallElement);
                if (null != wallElement)
                {
                    FamilySymbol famlitySymb = CBimFamilyFactory.FindFamilyStyle(reviteDoc, vecInfo.FamilyName, enItor);
                    if (null != famlitySymb)
                    {
                        if (!famlitySymb.IsActive)
                        {
                            famlitySymb.Activate();
                        }
                        // Regenerates after activation so the activated symbol is current in the
                        // document before an instance is placed from it.
                        reviteDoc.Regenerate();
                        XYZ insertPt = new XYZ(Unit.mmToFeet(tmpDW.InterPt.X), Unit.mmToFeet(tmpDW.InterPt.Y), Unit.mmToFeet(tmpDW.InterPt.Z)); 

                        if (!famlitySymb.IsActive)
                        {
                            famlitySymb.Activate();
                        }
                        // The wall is passed as host, so the instance is placed in that wall at
                        // insertPt on the floor's level.
                        FamilyInstance famInst = reviteDoc.Create.NewFamilyInstance(insertPt, famlitySymb, wallElement, simLevelInfo.FloorLevel, StructuralType.NonStructural);
                        if (null != famInst)
                        {
                            // Sill height comes from the entity's bottom elevation in millimetres;
                            // families without this parameter keep their default.
                            Autodesk.Revit.DB.Parameter para = famInst.get_Parameter(BuiltInParameter.INSTANCE_SILL_HEIGHT_PARAM); 
                            if (null != para)
                            {
                                para.Set(Unit.mmToFeet(tmpDW.GetBottomBG()));
                            }
                        }
                    }
                }
            }
            // Returns true regardless of how many entities were placed.
            return true;
        }
    }
}
