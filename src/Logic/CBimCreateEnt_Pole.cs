/*
 * Places Revit column instances for one component. Each entity in the component's BimEntityArr
 * gets a family symbol and is placed at its InterPt on the storey's Level, and then its base and
 * top levels and offsets are set. CBimEntity_Pole entities use the family named in the component's
 * vector info, and only they are rotated to VerX and mirrored. CBimEntity_AnZhu entities first
 * load their own family file. After a column is placed, the entity's fill materials and
 * sub-components go to the base class's CreateSimMatGj and CreateSimComponentGj.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using FenleVio.Common;
using FenleVio.Data;
using FenleVio.Data.BimEntity;
using FenleVio.Geo;
using FenleVio.VelleRa;
using System;
using System.Collections.Generic;

namespace FenleVio.Logic
{
    /// <summary>
    /// 柱构件创建类(包括砼柱和安装柱)
    /// </summary>
    class CBimCreateEnt_Pole: CBimCreateEnt_Base
    {
        /// <summary>
        /// 查找暗柱图元样式
        /// </summary>
        /// <param name="reviteDoc"></param>
        /// <param name="simLevelInfo"></param>
        /// <param name="anZhuBimEnt">附属构件，主要记载了要放置的样式的ID</param>
        /// <param name="sFamilyName">主要是返回样式名称，用于效验是否存在族该样式所在的族</param>
        /// <returns></returns>
        protected bool LoadAnZhu_FamilyStyle(Document reviteDoc, CFloorCCInfo simLevelInfo, CBimEntity_AnZhu anZhuBimEnt, ref string sFamilyName)
        {
            // The family file path comes from the entity; sFamilyName is filled in only when
            // LoadFamily returns a Family, so on failure the caller's value stays as it was.
            Family fam = null;
            reviteDoc.LoadFamily(anZhuBimEnt.FamilyPath, out fam);
            if(fam == null)
            {
                return false;
            }
            sFamilyName = anZhuBimEnt.FamilyName;

            return true;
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
            //获取矢量信息(记录矢量的样式名称)
            CBimGjVectorInfo.CBimSimGjVectorInfo vectorInfo = CBIMDataInterface.Instance().GetVectorInfo(componentInfo.GetVectorId());
            List<CBimEntity> zhuEntLst = componentInfo.BimEntityArr;
            foreach (CBimEntity entity in zhuEntLst)
            {
                // Every entity must be a CBimEntity_Pole or derive from it, otherwise this cast
                // throws InvalidCastException.
                CBimEntity_Pole zhuBimEnt = (CBimEntity_Pole)entity;
                //柱主体
                bool beMainStyle = false;
                string sFamilyName = "";
                FamilySymbol famStyle = null;
                // These are exact type checks: a subtype other than CBimEntity_AnZhu matches
                // neither branch and is looked up with an empty family name.
                if (entity.GetType() == typeof(CBimEntity_AnZhu))
                {
                    // The load result is ignored; if loading fails, sFamilyName stays empty for
                    // the lookup below.
                    LoadAnZhu_FamilyStyle(reviteDoc, simLevelInfo, entity as CBimEntity_AnZhu, ref sFamilyName);
                }
                else if (entity.GetType() == typeof(CBimEntity_Pole))
                {
                    beMainStyle = true;
                    sFamilyName = vectorInfo.FamilyName;
                }
                // When no symbol is found, the entity is skipped without any report and the loop
                // moves on.
                famStyle = CBimFamilyFactory.FindFamilyStyle(reviteDoc, sFamilyName, entity);
                if (famStyle != null)
                {
                    XYZ ptCenter = new XYZ(Unit.mmToFeet(zhuBimEnt.InterPt.X), Unit.mmToFeet(zhuBimEnt.InterPt.Y), Unit.mmToFeet(zhuBimEnt.InterPt.Z));
                    // Revit requires a symbol to be active before instances of it can be placed.
                    if (!famStyle.IsActive)
                    {
                        famStyle.Activate();
                    }
                    // simLevelInfo.FloorLevel is dereferenced here and below, so it must already
                    // hold a Level.
                    FamilyInstance pillar = reviteDoc.Create.NewFamilyInstance(ptCenter, famStyle, simLevelInfo.FloorLevel, StructuralType.Column);
                    if (pillar != null)
                    {
                        //调整一下过来
                        double dRotateAngle = XYZ.BasisX.AngleOnPlaneTo(zhuBimEnt.VerX, XYZ.BasisZ);
                        // The angle runs from the X axis to VerX, measured about Z; only
                        // main-style columns are turned, and only when Unit.CheckNeedRotate
                        // returns true.
                        if (beMainStyle && Unit.CheckNeedRotate(dRotateAngle))
                        {
                            // A vertical axis through the insertion point; its 10-foot length only
                            // fixes the direction.
                            Line lineRotateAxis = Line.CreateBound(ptCenter, new XYZ(ptCenter.X, ptCenter.Y, ptCenter.Z + 10));
                            ElementTransformUtils.RotateElement(reviteDoc, pillar.Id, lineRotateAxis, dRotateAngle);
                        }
                        //柱的参考标高
                        Parameter para_BaseLvl = pillar.get_Parameter(BuiltInParameter.FAMILY_BASE_LEVEL_PARAM);
                        if (para_BaseLvl != null)
                        {
                            // Base and top levels are both the storey's Level, so the column's
                            // height comes only from the two offsets set next.
                            para_BaseLvl.Set(simLevelInfo.FloorLevel.Id);
                        }
                        Parameter paraHeightOffsetValue = pillar.get_Parameter(BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM);
                        if (paraHeightOffsetValue != null)
                        {
                            // GetBottomBG is in millimetres and is converted to feet for the base
                            // offset; GetTopBG below is handled the same way.
                            paraHeightOffsetValue.Set(Unit.mmToFeet(zhuBimEnt.GetBottomBG()));
                        }

                        //标高
                        Parameter para_TopLvl = pillar.get_Parameter(BuiltInParameter.FAMILY_TOP_LEVEL_PARAM);
                        if (para_TopLvl != null)
                        {
                            para_TopLvl.Set(simLevelInfo.FloorLevel.Id);
                        }
                        //混凝土标高
                        Parameter paraHeightOffsetValue_TopOffet = pillar.get_Parameter(BuiltInParameter.FAMILY_TOP_LEVEL_OFFSET_PARAM);
                        if (paraHeightOffsetValue_TopOffet != null)
                        {
                            paraHeightOffsetValue_TopOffet.Set(Unit.mmToFeet(zhuBimEnt.GetTopBG()));
                        }

                        //镜像
                        if (beMainStyle && zhuBimEnt.Mirror && ElementTransformUtils.CanMirrorElement(reviteDoc, pillar.Id))
                        {
                            //镜像平面 -- 绕逆时针旋转90度
                            XYZ vec = GeoFun.rotateBy(zhuBimEnt.VerX, Math.PI / 2);
                            // The plane passes through ptCenter with the rotated VerX as its
                            // normal, so the column is reflected across the vertical plane along
                            // its own VerX direction.
                            Plane plane = new Plane(vec, ptCenter);
                            ElementTransformUtils.MirrorElement(reviteDoc, pillar.Id, plane);
                            // MirrorElement leaves the original in place beside the mirrored copy,
                            // so deleting pillar keeps only the reflected column.
                            reviteDoc.Delete(pillar.Id);//删除原图元
                        }

                        //填充
                        if (zhuBimEnt.SimMatEntArr != null)
                        {
                            foreach (CBimEntity_SimMatEnt simMat in zhuBimEnt.SimMatEntArr)
                            {
                                // Fill and sub-component creation receive the source entity, not
                                // pillar, so they still run after a mirrored original has been
                                // deleted.
                                CreateSimMatGj(reviteDoc, simLevelInfo, entity,simMat);
                            }
                        }

                        //创建构造柱-芯柱
                        CBimEntity_SimComponentEnt[] arySimComponentEnt = zhuBimEnt.SimComponentEntArr;
                        if (arySimComponentEnt != null)
                        {
                            foreach (CBimEntity_SimComponentEnt componentEnt in arySimComponentEnt)
                            {
                                CreateSimComponentGj(reviteDoc, simLevelInfo, zhuBimEnt, componentEnt);
                            }
                        }
                    }
                }
            }
            // Returns true even when some or all entities were skipped.
            return true;
        }
    }
}
