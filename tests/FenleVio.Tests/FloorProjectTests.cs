/*
 * Builds every family from the sample model, then one floor's project document inside a single
 * transaction with the input steps PmInputCommand uses. The tests then check the levels, grids,
 * walls, slab and opening, columns, beams, hosted doors and windows, and scaffold instances that
 * result. BuildFloor also hooks the progress window's label and records each text change into
 * s_ProgressArr. Listing saves the document and splits the saved text into per-element blocks
 * keyed by element id, and Pick keeps only lines with given keys. Geometry is therefore compared
 * as written in mm, while Mm, Parm, LevelOf and Column read built-in parameters as mm values and
 * level names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using static Autodesk.Revit.DB.BuiltInParameter;
using Autodesk.Revit.UI;
using Xunit;
using FenleVio.Logic;
using FenleVio.VelleRa;

namespace FenleVio.Tests
{
    // 一个楼层的项目: 标高、轴网、载入族、各类构件
    public class FloorProjectTests
    {
        /// <summary>
        /// Every type is both built into families and passed as the chosen types, so components of
        /// every kind can be placed.
        /// </summary>
        static readonly int[] s_AllTypeArr = { 101, 201, 301, 304, 401, 402, 601, 602, 1001, 1002 };
        // 进度窗口上依次出现的信息 (不可见时带 "hidden: ")
        static List<string> s_ProgressArr;

        /// <summary>Builds all families, then one floor's project the way PmInputCommand does.</summary>
        static Document BuildFloor(int iFloorId, params string[] extraSqlArr)
        {
            FamilyBuildTests.BuildFamilies(TestModel.BuildSample(extraSqlArr), s_AllTypeArr);
            var app = new Autodesk.Revit.ApplicationServices.Application();
            CProgressDlg_Control progressDlg = new CProgressDlg_Control();
            s_ProgressArr = new List<string>();
            // The newest form with the progress title is taken. If there is none, no handler is
            // attached and the list stays empty.
            Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Text == "导入进度");
            // Single() throws if the progress form holds no label or more than one.
            Label label = form?.Controls.OfType<Label>().Single();
            if (label != null)
                label.TextChanged += (s, e) => s_ProgressArr.Add((form.Visible ? "" : "hidden: ") + label.Text);
            Document doc = app.NewProjectDocument(FamilyBuildTests.DataDir + "\\Template\\DefaultCHSCHS.rte");
            using (Transaction trans = new Transaction(doc, "revit"))
            {
                trans.Start();
                // Failures posted while the transaction commits go to CPMFailuresPreProcessor. The
                // commit below must still report Committed.
                trans.SetFailureHandlingOptions(trans.GetFailureHandlingOptions().SetClearAfterRollback(true)
                    .SetFailuresPreprocessor(new CPMFailuresPreProcessor()));
                var input = new CBimRevitInputOpr(new UIApplication(app), doc, new List<int> { iFloorId }, s_AllTypeArr.ToList());
                // Levels are imported before grids, families and components. The progress test
                // expects the messages in this same order.
                input.ClearBeforeEnt();
                input.Input_FloorInfo(ref progressDlg);
                input.Input_AxisInfo(ref progressDlg);
                input.Input_Family(ref progressDlg);
                input.Input_ComponentGJ(ref progressDlg);
                Assert.Equal(TransactionStatus.Committed, trans.Commit());
            }
            // The progress window is closed only after the commit. The progress test checks that
            // it is gone afterwards.
            progressDlg.CloseProcess();
            return doc;
        }

        /// <summary>
        /// Elements come back in collector order, and tests index into that order, for example
        /// wallArr[1] for Q2.
        /// </summary>
        static List<T> Elems<T>(Document doc) where T : Element => new FilteredElementCollector(doc).OfClass(typeof(T)).Cast<T>().ToList();

        /// <summary>
        /// For example, 9.8425197 ft × 304.8 gives 3000.000 after rounding to 3 places.
        /// </summary>
        static double Mm(double dFeet) => Math.Round(dFeet * 304.8, 3);

        /// <summary>The saved listing (file unit mm): each element's lines after its `element` line, joined by '|', by id.</summary>
        static Dictionary<int, string> Listing(Document doc)
        {
            string sPath = Path.Combine(TestModel.NewFolder(), "floor.rvt");
            doc.SaveAs(sPath);
            // Splitting on "\nelement " drops the text before the first element. Each block's
            // first line is then "<kind> <id> ...", so word 1 is the id, and blank lines are
            // removed. ToDictionary throws if two blocks share an id.
            return File.ReadAllText(sPath).Split(new[] { "\nelement " }, StringSplitOptions.None).Skip(1)
                .Select(s => s.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToList())
                .ToDictionary(l => int.Parse(l[0].Split(' ')[1]), l => string.Join("|", l.Skip(1)));
        }

        /// <summary>The element's listing lines that start with one of the keys.</summary>
        static string Pick(Dictionary<int, string> listing, Element elem, params string[] keyArr) =>
            string.Join("|", listing[elem.Id.IntegerValue].Split('|').Where(l => keyArr.Any(k => l.StartsWith(k + " "))));

        static string LevelOf(Element elem, BuiltInParameter eParam) => elem.Document.GetElement(elem.get_Parameter(eParam).AsElementId()).Name;

        static double Parm(Element elem, BuiltInParameter eParam) => Mm(elem.get_Parameter(eParam).AsDouble());

        /// <summary>
        /// This gives, for example, "KZ1_500*500 地面+0 地面+3000": the type name, then base level +
        /// offset, then top level + offset, in mm.
        /// </summary>
        static string Column(FamilyInstance inst) => $"{inst.Name} {LevelOf(inst, FAMILY_BASE_LEVEL_PARAM)}+{Parm(inst, FAMILY_BASE_LEVEL_OFFSET_PARAM)}"
            + $" {LevelOf(inst, FAMILY_TOP_LEVEL_PARAM)}+{Parm(inst, FAMILY_TOP_LEVEL_OFFSET_PARAM)}";

        [Fact]
        public void LevelsAndGrids_RangeFloorStoreysStacked_GridsNamedAsInSample()
        {
            Document doc = BuildFloor(1);
            Assert.Equal(new[] { "地面 0", "1 3000", "2 6000" }, Elems<Level>(doc).Select(l => $"{l.Name} {Mm(l.Elevation)}"));   // no template level left
            Assert.Equal(new[] { "地面", "1", "2" }, Elems<ViewPlan>(doc).Select(v => v.Name));
            Assert.Equal(new[] { "A Line", "B Line", "1 Line", "2 Line", "R1 Arc" }, Elems<Grid>(doc).Select(g => g.Name + " " + g.Curve.GetType().Name));
        }

        [Fact]
        public void Walls_TypeByKindAndThickness_TopFollowsEachEnd()
        {
            // Q2 370 thick: the template's brick type is 240
            Document doc = BuildFloor(1, "UPDATE comparmsset_comid SET parmvalue = '370' WHERE comid = 8;");
            List<Wall> wallArr = Elems<Wall>(doc);
            Assert.Equal(new[] { "砼墙 200 200 3000", "砌体墙 370 370 3000" },
                wallArr.Select(w => $"{w.WallType.Name} {Mm(w.WallType.GetCompoundStructure().GetWidth())} {Parm(w, WALL_USER_HEIGHT_PARAM)}"));
            // The profile runs along the base at z 0, up the end to 2800, back along the top from
            // 3000 down to 2800, and down the start. So the top follows each end's height.
            Assert.Equal("curve line 3000 0 0  3000 6000 0|curve line 3000 6000 0  3000 6000 2800|curve line 3000 0 3000  3000 6000 2800"
                + "|curve line 3000 0 3000  3000 0 0", Pick(Listing(doc), wallArr[1], "curve"));

            // Q2 an arc (bulge 0.5) from 500 up to 3000: it stands 500 above its level
            doc = BuildFloor(1, "INSERT INTO sim_floor_parm_map_1 VALUES (1003, 106, 10003, 1003); INSERT INTO sim_floor_double_1 VALUES (1003, 0.5);"
                + "UPDATE sim_floor_double_1 SET value = 500 WHERE id IN (SELECT valueid FROM sim_floor_parm_map_1 WHERE objid = 8 AND key IN (10025, 10027));");
            // The second wall in collector order is Q2.
            Wall arcWall = Elems<Wall>(doc)[1];
            Assert.StartsWith("curve arc ", Pick(Listing(doc), arcWall, "curve"));
            // The base offset is 500, and the height is 3000 - 500 = 2500.
            Assert.Equal("500 2500", $"{Parm(arcWall, WALL_BASE_OFFSET)} {Parm(arcWall, WALL_USER_HEIGHT_PARAM)}");
        }

        [Fact]
        public void Slab_OfItsThickness_WithItsOpening()
        {
            Document doc = BuildFloor(1);
            Floor floor = Assert.Single(Elems<Floor>(doc));
            Assert.Equal("现浇板 120 120 地面", $"{floor.FloorType.Name} {Mm(floor.FloorType.GetCompoundStructure().GetWidth())} {LevelOf(floor, FLOOR_BASE_LEVEL_PARAM)}");
            Opening opening = Assert.Single(Elems<Opening>(doc));
            // The opening's first listed line names the slab as its host, and its first edge runs
            // from (2000, 2000) to (2800, 2000).
            Assert.StartsWith($"host {floor.Id.IntegerValue}|curve line 2000 2000 0  2800 2000 0|", Pick(Listing(doc), opening, "host", "curve"));
        }

        [Fact]
        public void Columns_PlacedTurnedMirrored_WithBaseAndTopOffsets()
        {
            Document doc = BuildFloor(1);
            var listing = Listing(doc);
            var colArr = Elems<FamilyInstance>(doc).Where(i => new[] { "KZ1_500*500", "Pole_10000001", "AnZhu_1" }.Contains(i.Name));
            // Each column's placement matches its entity: KZ2 has X along world Y and is mirrored,
            // and AZ1 is placed at its insert point (0, 6000).
            Assert.Equal(new[] { "KZ1_500*500 地面+0 地面+3000 point 0 0 0|xdir 1 0 0", "Pole_10000001 地面+0 地面+3000 point 6000 0 0|xdir 0 1 0|mirrored true",
                "AnZhu_1 地面+0 地面+3000 point 0 6000 0|xdir 1 0 0" }, colArr.Select(i => Column(i) + " " + Pick(listing, i, "point", "xdir", "mirrored")));
        }

        [Fact]
        public void RangeFloor_ColumnAndWallOnEachOfItsStoreys()
        {
            Document doc = BuildFloor(2);
            var listing = Listing(doc);
            // Floor 2's KZ3 is placed once on each of the two storeys the range floor expands to.
            Assert.Equal(new[] { "KZ3_500*500 1+0 1+3000", "KZ3_500*500 2+0 2+3000" }, Elems<FamilyInstance>(doc).Select(Column));
            // Q3's Di/Ding (0, 3000) are measured from each storey's level
            Assert.Equal(new[] { "1+0 curve line 0 0 3000  6000 0 3000", "2+0 curve line 0 0 6000  6000 0 6000" }, Elems<Wall>(doc)
                .Select(w => $"{doc.GetElement(new ElementId(int.Parse(Pick(listing, w, "level").Split(' ')[1]))).Name}+{Parm(w, WALL_BASE_OFFSET)}"
                    + $" {Pick(listing, w, "curve").Split('|')[0]}"));
        }

        [Fact]
        public void Beams_AlongTheirLines_WithEndElevations()
        {
            Document doc = BuildFloor(1);
            var listing = Listing(doc);
            // KL2's end elevation of -100 is the end height read from its entity.
            Assert.Equal(new[] { "KL1_250*500 地面 0 0 curve line 0 0 0  6000 0 0", "Liang_10000002 地面 0 -100 curve line 6000 0 0  6000 6000 0" },
                Elems<FamilyInstance>(doc).Where(i => i.Name.StartsWith("KL") || i.Name.StartsWith("Liang_")).Select(i => $"{i.Name} "
                    + $"{LevelOf(i, INSTANCE_REFERENCE_LEVEL_PARAM)} {Parm(i, STRUCTURAL_BEAM_END0_ELEVATION)} {Parm(i, STRUCTURAL_BEAM_END1_ELEVATION)} {Pick(listing, i, "curve")}"));
        }

        [Fact]
        public void DoorAndWindow_HostedInTheirWalls_AtTheirSills()
        {
            Document doc = BuildFloor(1);
            var listing = Listing(doc);
            Assert.Equal(new[] { "M1_900*2100 砼墙 200 0 point 1500 6000 0", "C1_1500*1500 砌体墙 240 900 point 3000 3000 0" }, Elems<FamilyInstance>(doc)
                .Where(i => i.Host != null).Select(i => $"{i.Name} {((Wall)i.Host).WallType.Name} {Parm(i, INSTANCE_SILL_HEIGHT_PARAM)} {Pick(listing, i, "point")}"));
        }

        [Fact]
        public void ScaffoldTimberAndTube_FamilyInstancesWithTheirParms()
        {
            Document doc = BuildFloor(1);
            var listing = Listing(doc);
            var instArr = Elems<FamilyInstance>(doc).Where(i => new[] { "横杆", "方木1", "立杆", "垫板", "扣件1", "扣件2" }.Contains(i.Name)).ToList();
            Assert.Equal(new[] {
                "横杆 ydir 0 1 0|curve line 0 -300 -600  6000 -300 -600",    // KL1's steel tube
                "方木1 ydir 0 -1 0|curve line 500 3000 -170  5500 3000 -170", // B1's timber, turned to its JMVerY
                "横杆 ydir 0 1 0|curve line -500 -500 1800  3000 -500 1800", "横杆 ydir 0 1 0|curve line 3000 -500 1800  6500 -500 1800",   // HG1
                "扣件2 point -500 -500 1800|ydir 1 0 0",                     // HG1's fastener, axis horizontal
                "立杆 point -500 -500 0|ydir 0 1 0", "垫板 point -500 -500 -50|ydir 0 1 0", "扣件1 point -500 -500 1800|ydir 0 1 0" },   // LG1
                instArr.Select(i => i.Name + " " + Pick(listing, i, "point", "ydir", "curve")));
            // Each name is read from the first instance with that name. LookupParameter returns
            // null for an unknown name, so a missing parameter throws here.
            string[] parmArr = { "横杆 材料高度 48", "横杆 材料宽度 48", "方木1 材料高度 50", "方木1 材料宽度 100", "立杆 立杆高度 3000", "垫板 厚度 50", "垫板 长度 200", "垫板 宽度 200" };
            Assert.Equal(parmArr, parmArr.Select(s => s.Split(' '))
                .Select(a => $"{a[0]} {a[1]} {Mm(instArr.First(i => i.Name == a[0]).LookupParameter(a[1]).AsDouble())}"));
        }

        [Fact]
        public void Failures_LoggedByKind_RestStillCreated()
        {
            // grid B renamed A (grid names are unique); KL3's vector id has no family
            Document doc = BuildFloor(1, "UPDATE sim_floor_string_1 SET value = replace(value, 'B,', 'A,');");
            Assert.Contains(FamilyBuildTests.Log(), s => s.StartsWith("eErr_ImportAxis 构建轴网错误:"));
            Assert.Contains(FamilyBuildTests.Log(), s => s.StartsWith("eErr_ImportGJ 构件(类型:101 ID:6 名称:KL3):"));
            // Both walls and KZ1 are still created despite the two logged failures.
            Assert.Equal(2, Elems<Wall>(doc).Count);
            Assert.Contains(Elems<FamilyInstance>(doc), i => i.Name == "KZ1_500*500");
        }

        [Fact]
        public void ProgressWindow_ShowsEachStep_ClosedAtEnd()
        {
            BuildFloor(1);
            // The first four messages appear in step order. The column message only needs to
            // appear somewhere later in the list.
            Assert.Equal(new[] { "正在导入楼层信息，请稍后...", "正在导入轴网，请稍后...", "正在创建梁族，请稍后...", "正在创建1层梁构件，请稍后..." }, s_ProgressArr.Take(4));
            Assert.Contains("正在创建1层柱构件，请稍后...", s_ProgressArr);
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f.Text == "导入进度");
        }
    }
}
