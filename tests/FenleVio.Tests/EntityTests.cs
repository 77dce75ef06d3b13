/*
 * Loads chosen component types from the sample model and checks the entity objects read for each
 * component: insert points, directions, mirroring, elevations, outlines, hole links and attached
 * scaffold material. Values are compared as formatted text, so the ToString form of points, such
 * as "(0, 0, 0)", is part of each check. Two further tests open the model and read storey levels
 * through CBimDraw_LevelInfo and grid lines through CBimAxis. Ent reaches entities through
 * ComponentDataTests.Com by component name.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Xunit;
using FenleVio.Common;
using FenleVio.Data.BimEntity;
using FenleVio.Geo;
using FenleVio.Logic;

namespace FenleVio.Tests
{
    // 从楼层表读取构件图元, 楼层标高和轴网
    public class EntityTests
    {
        /// <summary>
        /// Assert.Single fails when the component has zero entities or more than one, so every
        /// lookup also checks the entity count.
        /// </summary>
        static CBimEntity Ent(string sComName)
        {
            return Assert.Single(ComponentDataTests.Com(sComName).BimEntityArr);
        }

        static string Seg(CBimBorder border)
        {
            return border.StartPt + "-" + border.EndPt;
        }

        [Fact]
        public void ColumnsAndBeams_ReadWithTheirValues()
        {
            // Only beam type 101 and column type 201 are loaded, so components of other types are
            // not read.
            ComponentDataTests.Load(TestModel.BuildSample(), 101, 201);
            var kz1 = Assert.IsType<CBimEntity_Pole>(Ent("KZ1"));
            Assert.Equal("(0, 0, 0) (1, 0, 0) False 0 3000", $"{kz1.InterPt} {kz1.VerX} {kz1.Mirror} {kz1.GetBottomBG()} {kz1.GetTopBG()}");
            var kz2 = Assert.IsType<CBimEntity_Pole>(Ent("KZ2"));
            // KZ2 is turned so that its X axis runs along world Y, and it is mirrored. The project
            // test later places it with the same direction and the same mirroring.
            Assert.Equal("(6000, 0, 0) (0, 1, 0) True", $"{kz2.InterPt} {kz2.VerX} {kz2.Mirror}");
            var az1 = Assert.IsType<CBimEntity_AnZhu>(Ent("AZ1"));
            Assert.Equal(4, az1.ZhuPline.BorderArr.Count);   // closed outline
            // The fourth edge closes the loop at x -100 from y 6200 back to 5800. This is the left
            // side of a 200 x 400 box around the insert point (0, 6000).
            Assert.Equal("(-100, 6200, 0)-(-100, 5800, 0)", Seg(az1.ZhuPline.BorderArr[3]));
            var kz3 = Assert.IsType<CBimEntity_Pole>(Ent("KZ3"));
            // KZ3 belongs to floor 2, the range floor "2~3", and its handle carries that floor's
            // prefix.
            Assert.Equal("2 2F1 3000", $"{kz3.ComponentInfo.FloorID} {kz3.Handle} {kz3.GetTopBG()}");

            var kl2 = Assert.IsType<CBimEntity_Liang>(Ent("KL2"));
            // KL2's end is 100 below its start. The project test expects the same -100 on the
            // placed beam's end elevation.
            Assert.Equal("(6000, 0, 0)-(6000, 6000, 0) 0 -100", $"{Seg(kl2.LiangBorder)} {kl2.GetStartDbg()} {kl2.GetEndDbg()}");
            // KL1 carries exactly one material entity: a 48 x 48 steel tube that runs the full
            // 6000 beam length, offset to y -300 and z -600.
            var tube = Assert.Single(Assert.IsType<CBimEntity_Liang>(Ent("KL1")).SimMatEntArr);
            Assert.Equal("eGangGuan 48 48 (0, 0, 1) (0, -300, -600) (6000, -300, -600)",
                $"{tube.MatType} {tube.Width} {tube.Length} {tube.JMVerY} {string.Join(" ", tube.PtArr.Select(p => p.ToString()))}");
        }

        [Fact]
        public void WallsDoorsAndWindows_ReadWithTheirValues()
        {
            ComponentDataTests.Load(TestModel.BuildSample(), 301, 304, 601, 602);
            Assert.IsType<CBimEntity_Wall>(Ent("Q1"));
            var q2 = Assert.IsType<CBimEntity_Wall>(Ent("Q2"));
            // Q2's top drops from 3000 at its start to 2800 at its end, while both bottoms stay at
            // 0. This is the sloped top that the wall listing later shows.
            Assert.Equal("1F8 (3000, 0, 0)-(3000, 6000, 0) 0 3000 0 2800",
                $"{q2.Handle} {Seg(q2.WallBorder)} {q2.GetStartDiBg()} {q2.GetStartDingBg()} {q2.GetEndDiBg()} {q2.GetEndDingBg()}");
            var m1 = Assert.IsType<CBimEntity_DoorWindow>(Ent("M1"));
            // M1 is hosted by handle 1F7, while C1 is hosted by Q2's handle 1F8 and sits with its
            // bottom at 900.
            Assert.Equal("(1500, 6000, 0) 1F7 0", $"{m1.InterPt} {m1.GetWallHandle()} {m1.GetBottomBG()}");
            var c1 = Assert.IsType<CBimEntity_DoorWindow>(Ent("C1"));
            Assert.Equal("(3000, 3000, 0) 1F8 900", $"{c1.InterPt} {c1.GetWallHandle()} {c1.GetBottomBG()}");
        }

        [Fact]
        public void SlopedSlab_ReadsOutlineSlopeTimber_AndFindsItsHole()
        {
            // The SQL attaches the point (6000, 0, 600) under this key and the point (0, 0, 0)
            // under the next key to the slab's parameter map.
            int iKey = (int)BimDetailParm.DetailParmKey.eParmKeyXYZ_GBanStart;
            ComponentDataTests.Load(TestModel.BuildSample(
                $"INSERT INTO sim_floor_parm_map_1 VALUES (1001, 9, {iKey}, 1001), (1002, 9, {iKey + 1}, 1002);"
                + "INSERT INTO sim_floor_xyz_1 VALUES (1001, 6000, 0, 600), (1002, 0, 0, 0);"), 401, 402);
            var ban = Assert.IsType<CBimEntity_Ban>(Ent("B1"));
            CurveArray outline = ban.GetCurveArray_UnitFeet();
            Assert.Equal(4, outline.Size);
            Assert.True(outline.get_Item(1).GetEndPoint(1).IsAlmostEqualTo(new XYZ(Unit.mmToFeet(6000), Unit.mmToFeet(6000), 0)));
            // The slope is a rise of 600 over a run of 6000, so the angle is atan2(600, 6000) ≈
            // 0.0997 rad, compared to 9 decimal places.
            Assert.Equal(Math.Atan2(600, 6000), ban.GetBanAngle(), 9);
            Line arrow = ban.GetSlopedArrow();   // from the low end to the high end
            // Both ends of the arrow have z 0, even though the stored high point has height 600,
            // so the arrow lies flat in plan.
            Assert.True(arrow.GetEndPoint(0).IsAlmostEqualTo(XYZ.Zero) && arrow.GetEndPoint(1).IsAlmostEqualTo(new XYZ(Unit.mmToFeet(6000), 0, 0)));
            var timber = Assert.Single(ban.SimMatEntArr);
            Assert.Equal("eFangMu 50 100 (500, 3000, -170)", $"{timber.MatType} {timber.Width} {timber.Length} {timber.PtArr[0]}");

            Assert.Equal(new[] { "1FA" }, ban.HoleHandleArr);
            object holeObj;
            // The hole is found again by the slab's floor id and its first hole handle.
            // Assert.Same then checks that the lookup returns the very D1 object, not a copy.
            CCADHandle2ObjectOpr.Instance().FindBanHole_Entity(ban.ComponentInfo.FloorID, ban.HoleHandleArr[0], out holeObj);
            Assert.Same(Ent("D1"), holeObj);
            Assert.Equal(4, Assert.IsType<CBimEntity_BanHole>(holeObj).GetCurveArray_UnitFeet().Size);
        }

        [Fact]
        public void ScaffoldTubes_ReadWithPadAndFasteners()
        {
            ComponentDataTests.Load(TestModel.BuildSample(), 1001, 1002);
            var hg = Assert.IsType<CBimEntity_HengGan>(Ent("HG1"));
            // HG1 is stored as two segments that meet at x 3000.
            Assert.Equal(new[] { "(-500, -500, 1800)-(3000, -500, 1800)", "(3000, -500, 1800)-(6500, -500, 1800)" }, hg.SimGanInfo.Select(Seg));
            var fastener = Assert.Single(hg.SimComponentEntArr);
            // The fastener sits at HG1's start, with its Z axis along the tube.
            Assert.Equal("eFastener (-500, -500, 1800) (1, 0, 0) (0, 1, 0)", $"{fastener.ComponentType} {fastener.PtBase} {fastener.VerZ} {fastener.VerY}");
            var lg = Assert.IsType<CBimEntity_LiGan>(Ent("LG1"));
            // The pad sits 50 below the pole's insert point. That is the pad thickness
            // dblMuDbanHd, and dblMuDbanCK gives its 200 size.
            Assert.Equal("(-500, -500, 0) (-500, -500, -50) 3000 50 200",
                $"{lg.InterPt} {lg.DbInsertPt} {lg.GetLgHeight()} {CBimEntity_LiGan.dblMuDbanHd} {CBimEntity_LiGan.dblMuDbanCK}");
            Assert.Equal("(0, 0, 1)", Assert.Single(lg.SimComponentEntArr).VerZ.ToString());
        }

        [Fact]
        public void RangeFloorName_ExpandsToStackedStoreys()
        {
            // Floor 1's height is raised to 3300. The range floor then expands into storeys 2 and
            // 3, both with FloorId 2: storey 2 starts at 0 + 3300 = 3300 and storey 3 at 3300 +
            // 3000 = 6300.
            TestModel.Open(TestModel.BuildSample("UPDATE floor SET cg = '3300' WHERE id = 1;"));
            CBimDraw_LevelInfo levelInfo = new CBimDraw_LevelInfo();
            levelInfo.Init();
            Assert.Equal(new[] { "1 1 0", "2 2 3300", "3 2 6300" }, levelInfo.FloorCCInfoArr.Select(f => $"{f.sFloorCC} {f.FloorId} {f.LDMBG}"));
        }

        [Fact]
        public void GridLines_ReadWithNames()
        {
            TestModel.Open(TestModel.BuildSample());
            CBimAxis axis = new CBimAxis(1);
            Assert.Equal(new[] { "A", "B", "1", "2", "R1" }, axis.AxisNameArr);
            Assert.Equal("(0, -1000, 0)-(0, 7000, 0)", Seg(axis.AxisBorderArr[2]));
            // Only R1 has a bulge, so it is the only arc among the grid lines.
            Assert.Equal(new[] { 0, 0, 0, 0, 0.2 }, axis.AxisBorderArr.Select(b => b.Bugle));

            // R1 with bulge -2: clockwise over more than a half circle, radius 5000 round (3000, 11000)
            TestModel.Open(TestModel.BuildSample("UPDATE sim_floor_string_1 SET value = replace(value, ',0.2', ',-2') WHERE value LIKE 'R1,%';"));
            Arc arc = new CBimAxis(1).AxisBorderArr[4].GetArc_UnitFeet();
            // A bulge b spans 4·atan(|b|) radians, which for -2 is ≈ 4.4286 rad. The arc length is
            // 5000 × 4.4286 ≈ 22143 mm, and the feet length is scaled back to mm by 304.8.
            Assert.Equal(5000 * 4 * Math.Atan(2), arc.Length * 304.8, 3);
            Assert.True(arc.Center.IsAlmostEqualTo(new XYZ(Unit.mmToFeet(3000), Unit.mmToFeet(11000), 0)));
        }
    }
}
