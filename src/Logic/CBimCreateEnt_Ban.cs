/*
 * Creates Revit floor slabs for slab components, one slab per slab entity, then cuts their
 * openings and places their formwork members and fasteners through the base class helpers. A floor
 * type is settled first. A type whose name equals the built name is reused; otherwise a type
 * matching a keyword is duplicated under that name and its structural layer set to the component's
 * width. If no type can be found or made, no slab of that component is created. FindFloorFace is a
 * separate lookup for a floor's downward-facing planar face.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using FenleVio.Data;
using FenleVio.Common;
using FenleVio.VelleRa;
using FenleVio.Geo;
using FenleVio.Data.BimEntity;

namespace FenleVio.Logic
{
    class CBimCreateEnt_Ban : CBimCreateEnt_Base
    {
        /// <summary>
        /// Builds the wanted type name from the slab width text, plus a keyword used to find a
        /// template type. Only BAN_XB components are supported; any other type returns false.
        /// Example: width text "120" gives the name "现浇板 120".
        /// </summary>
        protected bool BuildFamilyName(CBimComponentInfo componentInfo, ref string sFamilyName, ref string sNameKey)
        {
            string strBanWidth = "";
            componentInfo.GetParmValue(CComParmMacroDefine.sBan_Width, ref strBanWidth);

            CComParmMacroDefine.ComType eType = (CComParmMacroDefine.ComType)(componentInfo.ComType);
            switch (eType)
            {
                case CComParmMacroDefine.ComType.BAN_XB: // 现浇板
                    {
                        sFamilyName = string.Format("现浇板 {0:s}", strBanWidth);
                        sNameKey = "常规 -";
                        break;
                    }
                default:
                    {
                        return false;
                    }
            }
            return true;
        }

        protected FloorType GetFamily_FloorType(Document reviteDoc, CBimComponentInfo componentInfo)
        {
            string sFamilyName = "", sNameKey = "";
            if(BuildFamilyName(componentInfo, ref sFamilyName, ref sNameKey) == false){
                return null;
            }
            // 查找族是否存在
            ElementClassFilter typeFilter = new ElementClassFilter(typeof(FloorType));
            FilteredElementCollector collector = new FilteredElementCollector(reviteDoc);
            collector = collector.WherePasses(typeFilter);

            // An exact name match ends the search at once. Otherwise the last type seen whose name
            // contains the keyword becomes the template, because each keyword match overwrites the
            // one before.
            FloorType fitFloorType = null;
            FloorType desFamKeyName = null;
            foreach (FloorType iTor in collector)
            {
                string strName = iTor.Name;
                if (strName == sFamilyName)
                {
                    fitFloorType = iTor;
                    break;
                }
                if (strName.IndexOf(sNameKey) != -1)
                {
                    desFamKeyName = iTor;
                }
            }
            if (null != fitFloorType)
            {
                return fitFloorType;
            }
            if (desFamKeyName == null)
            {
                return null;
            }
            // 使用duplicate复制一个
            FloorType newFamySymb = desFamKeyName.Duplicate(sFamilyName) as FloorType;
            // The duplicate starts with the template's layers. Only the core layer's width is
            // changed below, and the structure must be written back with SetCompoundStructure to
            // take effect.
            CompoundStructure cs = newFamySymb.GetCompoundStructure();

            // 获取结合结构中的核心结构
            if (null != cs)
            {
                IList<CompoundStructureLayer> layers = cs.GetLayers();
                int nIdx = 0;
                // Finds the first layer whose function is Structure. That core layer receives the
                // slab width; a type with no such layer keeps its widths.
                foreach (CompoundStructureLayer item in layers)
                {
                    if (MaterialFunctionAssignment.Structure == item.Function)
                    {
                        break;
                    }
                    nIdx++;
                }
                string sWidth = "";
                componentInfo.GetParmValue(CComParmMacroDefine.sBan_Width, ref sWidth);
                double fWidth = 0;
                // Width text that does not parse leaves fWidth at 0, and that 0 is what gets
                // written to the layer.
                double.TryParse(sWidth, out fWidth);

                // nIdx equals layers.Count only when no Structure layer was found. Example: layers
                // [Finish, Structure, Membrane] give nIdx 1, so layer 1 gets the width.
                if (nIdx < layers.Count)
                    cs.SetLayerWidth(nIdx, Unit.mmToFeet(fWidth));
                newFamySymb.SetCompoundStructure(cs);
            }
            return newFamySymb;
        }

        public override bool DoCreateSimGj(Autodesk.Revit.DB.Document reviteDoc, CFloorCCInfo simLevelInfo, CBimComponentInfo componentInfo)
        {
            CBIMDataInterface.Instance().GetVectorInfo(componentInfo.GetVectorId());
            // Without a floor type, no slab of this component is built and false is returned.
            FloorType desFamilySymb = GetFamily_FloorType(reviteDoc, componentInfo);
            if (null == desFamilySymb)
            {
                return false;
            }

            List<CBimEntity> bimEntArr = componentInfo.BimEntityArr;
            foreach (CBimEntity enItor in bimEntArr)
            {
                // This is an exact type test, so subclasses of CBimEntity_Ban are skipped along
                // with other entity kinds.
                if(enItor.GetType() != typeof(CBimEntity_Ban))
                {
                    continue;
                }
                CBimEntity_Ban tmpBan = (CBimEntity_Ban)enItor;
                CurveArray profile = tmpBan.GetCurveArray_UnitFeet();
                Line slopedArrow = tmpBan.GetSlopedArrow();
                double slope = tmpBan.GetBanAngle();
                // Creates a structural slab on the component's level from the profile, sloped
                // along slopedArrow by the entity's angle.
                Floor floor = reviteDoc.Create.NewSlab(profile, simLevelInfo.FloorLevel, slopedArrow, slope, true);
                if (null != floor)
                {
                    floor.FloorType = desFamilySymb;
                    // The average offset is cleared first. The base offset below then places the
                    // slab at the entity's lowest point, converted from millimetres.
                    floor.get_Parameter(BuiltInParameter.FLOOR_PARAM_OFFSET_AVERAGE).Set(0);

                    // 设置板属性的参数
                    Parameter forBaseLevel = floor.get_Parameter(BuiltInParameter.FLOOR_BASE_LEVEL_PARAM);
                    Parameter forBaseOffset = floor.get_Parameter(BuiltInParameter.FLOOR_BASE_OFFSET_PARAM);
                    if (null != forBaseLevel && !forBaseLevel.IsReadOnly)
                    {
                        forBaseLevel.Set(simLevelInfo.FloorLevel.Id);
                    }
                    if (null != forBaseOffset && !forBaseOffset.IsReadOnly)
                    {
                        forBaseOffset.Set(Unit.mmToFeet(tmpBan.MostBottomPt.Z));
                    }
                }
                // Openings are cut after type and level are set, and only in a slab that was
                // created. Formwork and fasteners follow for each slab.
                if (null != floor)
                    BuildBanHole(reviteDoc, tmpBan, ref floor);
                // Formwork members and fasteners are placed for each slab entity even when NewSlab
                // returned null.
                if (tmpBan.SimMatEntArr != null)
                {
                    foreach (CBimEntity_SimMatEnt item in tmpBan.SimMatEntArr)
                    {
                        CreateSimMatGj(reviteDoc, simLevelInfo, enItor, item);
                    }
                }
                // 附件绘制
                CBimEntity_SimComponentEnt[] componentArr = tmpBan.SimComponentEntArr; // 包含扣件
                if (null != componentArr)
                {
                    foreach (CBimEntity_SimComponentEnt item in componentArr)
                    {
                        this.CreateSimComponentGj(reviteDoc, simLevelInfo, tmpBan, item); 
                    }
                }
            }
            // Returns true once a floor type exists, whether or not each slab was created.
            return true;
        }
        /// <summary>
        /// Cuts one opening in the floor for each hole handle whose hole entity is found on the
        /// slab's floor; handles with no entity are skipped. The true argument asks NewOpening for
        /// an opening cut perpendicular to the face.
        /// </summary>
        protected void BuildBanHole(Document reviteDoc,CBimEntity_Ban banEnt, ref Floor floor)
        {
            string[] holeHandleInfoArr = banEnt.HoleHandleArr;
            for (int i = 0; i < holeHandleInfoArr.Length; ++i)
            {
                object holeObj = null;
                CCADHandle2ObjectOpr.Instance().FindBanHole_Entity(banEnt.ComponentInfo.FloorID, holeHandleInfoArr[i], out holeObj);
                if(null == holeObj){
                    continue;
                }
                CBimEntity_BanHole holeEnt = (CBimEntity_BanHole)holeObj;
                CurveArray holeCurveArr = holeEnt.GetCurveArray_UnitFeet();
                reviteDoc.Create.NewOpening(floor, holeCurveArr, true); 
            }
            return;
        }

        /// <summary>
        /// Scans every solid of the floor's geometry and returns the last planar face whose normal
        /// lies within 0.01 radians of straight down, or null if none does. ComputeReferences is
        /// set so the returned face carries a reference usable by other Revit calls.
        /// </summary>
        public Face FindFloorFace(Autodesk.Revit.DB.Floor floor)
        {
            Autodesk.Revit.DB.Face bottomFace = null;
            Options geomOptions = new Options();
            geomOptions.ComputeReferences = true;

            // 使用几何信息选项检索楼板几何图形
            GeometryElement geomElement = floor.get_Geometry(geomOptions);

            foreach (GeometryObject geomObject in geomElement)
            {
                Autodesk.Revit.DB.Solid geomSolid = geomObject as Autodesk.Revit.DB.Solid;
                if (geomSolid != null && geomSolid.Faces.Size > 0)
                {
                    foreach (Autodesk.Revit.DB.Face tmpFace in geomSolid.Faces)
                    {
                        PlanarFace tmpPanFace = tmpFace as PlanarFace;
                        if (tmpPanFace != null && tmpPanFace.FaceNormal.AngleTo(new XYZ(0, 0, -1)) < 0.01)
                        {
                            bottomFace = tmpFace;
                        }
                    }
                }
            }

            return bottomFace;
        }
    }
}
