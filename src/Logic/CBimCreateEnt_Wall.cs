/*
 * Creates Revit walls for one component from its CBimEntity_Wall entities. GetFamily_WallType
 * first settles on a WallType: BuildFamilyName derives a type name and a search key from the
 * component type and its width parameter. A type with that exact name is reused; otherwise a type
 * whose name contains the key is duplicated under the new name, and its first Structure layer, if
 * any, is resized to the width. DoCreateSimGj then builds each wall from its border and four
 * elevations relative to the storey's LDMBG. It registers each wall with CCADHandle2ObjectOpr and
 * passes fill materials and sub-components to the base class helpers.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using FenleVio.Common;
using FenleVio.Data;
using FenleVio.Data.BimEntity;
using FenleVio.Geo;
using FenleVio.VelleRa;
using System.Collections.Generic;

namespace FenleVio.Logic
{
    /// <summary>
    /// 墙构件创建类(包括砼墙、砌体墙、玻璃栏板墙、玻璃隔墙和暗墙)
    /// </summary>
    class CBimCreateEnt_Wall : CBimCreateEnt_Base
    {
        /// <summary>
        /// 构造族名，每个墙族需要记录暗墙族名
        /// </summary>
        /// <param name="componentInfo"></param>
        /// <returns></returns>
        protected bool BuildFamilyName(CBimComponentInfo componentInfo, ref string sFamilyName, ref string sNameKey)
        {
            // The width stays the raw parameter string and goes into the type name unchanged, so
            // "200" and "200.0" would name different types.
            string sWallWidth = "";
            componentInfo.GetParmValue(CComParmMacroDefine.sWall_Width, ref sWallWidth);

            CComParmMacroDefine.ComType comType = (CComParmMacroDefine.ComType)componentInfo.ComType;
            // Only the four wall kinds listed here get a name; any other ComType returns false,
            // and GetFamily_WallType then returns null.
            switch(comType)
            {
                case CComParmMacroDefine.ComType.QIANG_TWQ:
                case CComParmMacroDefine.ComType.QIANG_TNQ:
                    {//混泥土墙
                        sFamilyName = string.Format("砼墙 {0:s}", sWallWidth);
                        // sNameKey is a substring used to choose a template type to copy when no
                        // type has the exact name.
                        sNameKey = "混凝土";
                    }
                    break;
                case CComParmMacroDefine.ComType.QIANG_ZWQ:
                case CComParmMacroDefine.ComType.QIANG_ZNQ:
                    {//砌体墙
                        sFamilyName = string.Format("砌体墙 {0:s}", sWallWidth);
                        sNameKey = " 砖";
                    }
                    break;
                default:
                    return false;
            }

            return true;
        }


        /// <summary>
        /// 获取族类型--墙类型
        /// </summary>
        /// <param name="reviteDoc"></param>
        /// <param name="componentInfo"></param>
        /// <returns></returns>
        protected WallType GetFamily_WallType(Document reviteDoc, CBimComponentInfo componentInfo)
        {
            string sFamilyName = "";
            string sNameKey = "";
            if (BuildFamilyName(componentInfo, ref sFamilyName, ref sNameKey) == false)
            {
                return null;
            }

            // Every wall type in the document is scanned once.
            ElementClassFilter filter = new ElementClassFilter(typeof(WallType));
            FilteredElementCollector collector = new FilteredElementCollector(reviteDoc);
            collector = collector.WherePasses(filter);
            WallType fitWallType = null;
            WallType defWallType = null;//默认的墙类型
            foreach(WallType curWallType in collector)
            {
                string sWallType = curWallType.Name;
                // An exact name match ends the search at once.
                if(sWallType == sFamilyName)
                {//找到了
                    fitWallType = curWallType;
                    break;
                }
                else
                {
                    if(-1 != sWallType.IndexOf(sNameKey))
                    {
                        // Without an exact match, the last type in collector order whose name
                        // contains the key becomes the template, because later matches overwrite
                        // earlier ones.
                        defWallType = curWallType;
                    }
                }
            }

            if(fitWallType != null)
            {//如果存在墙族
                return fitWallType;
            }

            //如果不存在墙族
            if(defWallType == null)
            {
                // With neither an exact name nor a template, no type is created and DoCreateSimGj
                // returns false.
                return null;
            }

            //拷贝族
            WallType newFitWallType = defWallType.Duplicate(sFamilyName) as WallType;
            //获取墙的复合结构
            CompoundStructure compoundStructure = newFitWallType.GetCompoundStructure();
            // The copy carries the new name, so a later call with the same width finds it by exact
            // match instead of duplicating again.
            if(compoundStructure != null)
            {
                IList<CompoundStructureLayer> aryLayer = compoundStructure.GetLayers();
                int iCoreLayerIndex = 0;
                // The core layer is the first layer whose function is Structure. A type with no
                // such layer keeps its widths.
                foreach(CompoundStructureLayer layer in aryLayer)
                {
                    if(MaterialFunctionAssignment.Structure == layer.Function)
                    {//找到结构层了
                        break;
                    }
                    // After the loop, iCoreLayerIndex is either the index of the first Structure
                    // layer or aryLayer.Count.
                    iCoreLayerIndex++;
                }

                string sWallWidth = "";
                //设置结构层（主体层)的厚度
                componentInfo.GetParmValue(CComParmMacroDefine.sWall_Width, ref sWallWidth);
                double dWallWidth = 0;
                // A width that fails to parse becomes 0; for example "200" gives 200 mm, about
                // 0.656 ft, as the new core width.
                double.TryParse(sWallWidth, out dWallWidth);
                // Only the core layer is resized; the other layers keep the template's widths, so
                // the total thickness is the new core width plus theirs.
                if (iCoreLayerIndex < aryLayer.Count)
                    compoundStructure.SetLayerWidth(iCoreLayerIndex, Unit.mmToFeet(dWallWidth));
                // The edited structure is written back to the new type.
                newFitWallType.SetCompoundStructure(compoundStructure);
            }

            return newFitWallType;
        }


        /// <summary>
        /// 进行图元创建
        /// </summary>
        /// <param name="reviteDoc"></param>
        /// <param name="simLevelInfo"></param>
        /// <param name="componentInfo"></param>
        /// <returns></returns>
        public override bool DoCreateSimGj(Document reviteDoc, CFloorCCInfo simLevelInfo, CBimComponentInfo componentInfo)
        {
            //获取矢量信息
            CBIMDataInterface.Instance().GetVectorInfo(componentInfo.GetVectorId());

            //获取墙类型
            WallType wallType = GetFamily_WallType(reviteDoc, componentInfo);
            if(wallType == null)
            {
                // Without a wall type, no entity is created and the method reports false.
                return false;
            }

            List<CBimEntity> aryWallEntLst = componentInfo.BimEntityArr;
            foreach (CBimEntity entity in aryWallEntLst)
            {
                // This is an exact type check: only CBimEntity_Wall itself is built here, and
                // other entities in the array are skipped.
                if (entity.GetType() != typeof(CBimEntity_Wall))
                {
                    continue;
                }
                CBimEntity_Wall wallEnt = (CBimEntity_Wall)entity;
                //墙主体

                //获取墙边线
                CBimBorder borderWall = wallEnt.WallBorder;

                //根据墙边线位置，计算出对应的上下表面
                //上下表面比墙的线多了个来回线
                XYZ wallStart = new XYZ(Unit.mmToFeet(borderWall.StartPt.X), Unit.mmToFeet(borderWall.StartPt.Y), Unit.mmToFeet(simLevelInfo.LDMBG + wallEnt.GetStartDiBg()));
                // Z values are absolute: the storey's LDMBG plus the entity's per-end values, all
                // in mm before conversion. For example, LDMBG 3000 with GetStartDiBg 0 and
                // GetStartDingBg 2800 gives 3000 and 5800 mm.
                XYZ wallEnd = new XYZ(Unit.mmToFeet(borderWall.EndPt.X), Unit.mmToFeet(borderWall.EndPt.Y), Unit.mmToFeet(simLevelInfo.LDMBG + wallEnt.GetEndDiBg()));
                XYZ wallDEnd = new XYZ(Unit.mmToFeet(borderWall.EndPt.X), Unit.mmToFeet(borderWall.EndPt.Y), Unit.mmToFeet(simLevelInfo.LDMBG + wallEnt.GetEndDingBg()));
                XYZ wallDStart = new XYZ(Unit.mmToFeet(borderWall.StartPt.X), Unit.mmToFeet(borderWall.StartPt.Y), Unit.mmToFeet(simLevelInfo.LDMBG + wallEnt.GetStartDingBg()));

                // The base line keeps the border's Bugle, so an arc border gives an arc base
                // curve.
                CBimBorder borderDi = new CBimBorder(wallStart, wallEnd, borderWall.Bugle);

                //创建图元
                Wall wall = null;
                // An arc wall is created from its base curve with one height taken at the start
                // point, so the end's values do not shape it. The offset passed is GetStartDiBg
                // relative to the level, not the absolute Z.
                if (borderWall.IsArc)
                {//弧线
                    //创建弧形墙--传入的底边界一定是弧形线
                    //创建矩形墙--传入的底边界可以直线或弧线
                    double wallHeiht = wallDStart.Z - wallStart.Z;//墙高
                    // The base offset is the wall's bottom elevation above its storey's level.
                    wall = Wall.Create(reviteDoc, borderDi.GetCurve(), wallType.Id, simLevelInfo.FloorLevel.Id, wallHeiht, Unit.mmToFeet(wallEnt.GetStartDiBg()), true, false);
                }
                else
                {//直线--需要创建多条线
                    // A straight wall is built from a profile in its vertical plane: base, end
                    // edge, top and start edge. Different heights at the two ends therefore give a
                    // sloped top; for example, 2800 at the start and 3400 at the end make a
                    // trapezoid.
                    List<Curve> curveList = new List<Curve>();
                    CBimBorder borderEnd = new CBimBorder(wallEnd, wallDEnd, 0);
                    CBimBorder borderDing = new CBimBorder(wallDStart, wallDEnd, borderWall.Bugle);
                    CBimBorder borderStart = new CBimBorder(wallDStart, wallStart, 0);
                    
        
                    curveList.Add(borderDi.GetCurve());
                    curveList.Add(borderEnd.GetCurve());
                    curveList.Add(borderDing.GetCurve());
                    curveList.Add(borderStart.GetCurve());
                    wall = Wall.Create(reviteDoc, curveList, wallType.Id, simLevelInfo.FloorLevel.Id, false);
                }
                // Registers the new wall under the storey's FloorCC and the entity's Handle.
                CCADHandle2ObjectOpr.Instance().AddWallElement(simLevelInfo.FloorCC, wallEnt.Handle, wall);
                Parameter parmBaseOffset = wall.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET);


                //填充
                if(wallEnt.SimMatEntArr != null)
                {
                    foreach (CBimEntity_SimMatEnt simMat in wallEnt.SimMatEntArr)
                    {
                        // Fill and sub-component creation run once per wall entity, after its wall
                        // has been created.
                        CreateSimMatGj(reviteDoc, simLevelInfo, entity,simMat);
                    }
                }

                //创建玻璃幕墙梃
                CBimEntity_SimComponentEnt[] arySimComponentEnt = wallEnt.SimComponentEntArr;
                if (arySimComponentEnt != null)
                {
                    foreach (CBimEntity_SimComponentEnt componentEnt in arySimComponentEnt)
                    {
                        CreateSimComponentGj(reviteDoc, simLevelInfo, wallEnt, componentEnt);
                    }
                }
            }

            // Returns true once all entities have been visited, even if none was a
            // CBimEntity_Wall.
            return true;
        }
    }
}
