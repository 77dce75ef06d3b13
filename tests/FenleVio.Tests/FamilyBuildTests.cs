/*
 * Builds family files for the chosen component types into a fresh temp folder beside the test
 * assembly, then checks the written text of those files, the vector info recorded for each vector
 * id, and the shared error log. BuildFamilies and Log are also used by FloorProjectTests. Rfa
 * reads one written file as a single '|'-joined string, so a run of consecutive lines can be
 * matched with Contains, StartsWith or EndsWith. Box produces the four-edge loop text expected for
 * a rectangle centred on the origin.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using FenleVio.Common;
using FenleVio.Data;
using FenleVio.Data.BimEntity;
using FenleVio.VelleRa;

namespace FenleVio.Tests
{
    // 按构件类型生成族文件 (系统族样板、自定义柱/梁、暗柱)
    public class FamilyBuildTests
    {
        /// <summary>
        /// The assembly's folder is the base for templates such as sysFamily and Template, and for
        /// the temp output folder.
        /// </summary>
        internal static string DataDir => Path.GetDirectoryName(typeof(CBimFamilyFactory).Assembly.Location);

        /// <summary>
        /// Reads the chosen types and builds their families as the command does, into an empty temp folder
        /// (a Temp folder left by older builds goes too: beside it, Mono's MONO_IOMAP writes temp\ files into it).
        /// </summary>
        internal static void BuildFamilies(string sModelPath, params int[] comTypeArr)
        {
            // Both spellings are deleted so that only files written by the current test can be
            // read afterwards.
            foreach (string sDir in new[] { "temp", "Temp" }.Select(s => Path.Combine(DataDir, s)).Where(Directory.Exists))
                Directory.Delete(sDir, true);
            ComponentDataTests.Load(sModelPath, comTypeArr);
            var factory = new CBimFamilyFactory(new Autodesk.Revit.ApplicationServices.Application());
            // BuildAllFamily must return true for every type, even when one vector id has no
            // template. The last test in this file relies on that.
            foreach (CBimComTypeInfo comTypeInfo in CBIMDataInterface.Instance().ComTypeInfoArr)
                Assert.True(factory.BuildAllFamily(comTypeInfo));
        }

        /// <summary>The log as "kind message" lines.</summary>
        internal static List<string> Log()
        {
            var modeArr = new List<CBimErrorMsgOpr.BimErrorMode>();
            var infoArr = new List<string>();
            // Both lists are filled in parallel. Entries are paired by index, so each mode takes
            // the message at the same position.
            CBimErrorMsgOpr.Instance().GetErrorInfo(ref modeArr, ref infoArr);
            // For example, an axis entry with "a1" becomes "eErr_ImportAxis a1".
            return modeArr.Select((m, i) => m + " " + infoArr[i]).ToList();
        }

        /// <summary>A family file written under temp, its lines trimmed and joined by '|'.</summary>
        static string Rfa(string sName) => string.Join("|", File.ReadAllLines(Path.Combine(DataDir, "temp", sName)).Select(l => l.Trim()));

        /// <summary>A listed loop round a rectangle centred on the origin.</summary>
        static string Box(int iX, int iY) => string.Format("|loop|curve line -{0} -{1} 0  {0} -{1} 0|curve line {0} -{1} 0  {0} {1} 0"
            + "|curve line {0} {1} 0  -{0} {1} 0|curve line -{0} {1} 0  -{0} -{1} 0|", iX, iY);

        [Fact]
        public void SystemSection_TemplateFamilyWithATypePerComponent()
        {
            // KZ3's vectorparm becomes a tab- and newline-separated table with B 400 and H 700,
            // stored as a BLOB, so its section differs from KZ1's.
            BuildFamilies(TestModel.BuildSample("UPDATE component SET vectorparm = CAST(replace(replace("
                + "'parmname|parmvalue;B|400;H|700', '|', char(9)), ';', char(10)) AS BLOB) WHERE comname = 'KZ3';"), 201);
            string sRfa = Rfa("Pole_20101.rfa");
            Assert.StartsWith("revit family|units mm|category OST_StructuralColumns|familyparam B type length|familyparam H type length|", sRfa);
            // Each distinct section becomes one type, named component name + "_" + B*H, in the
            // order KZ1 then KZ3.
            Assert.EndsWith("|familytype KZ1_500*500|param B = 500|param H = 500|familytype KZ3_400*700|param B = 400|param H = 700", sRfa);
            var vectorInfo = CBIMDataInterface.Instance().GetVectorInfo("20101");
            Assert.Equal("Pole_20101 " + DataDir + "\\temp\\Pole_20101.rfa", vectorInfo.FamilyName + " " + vectorInfo.FamilyPath);
            // The entity keeps the name of the type it was given, so it can be placed with that
            // type later.
            Assert.Equal("KZ3_400*700", ComponentDataTests.Com("KZ3").BimEntityArr[0].FamilyType);
        }

        [Fact]
        public void CustomColumn_ExtrudedFromStoredSection_CapsOnTemplateLevels()
        {
            BuildFamilies(TestModel.BuildSample(), 201);
            // Each half-width parameter is half the section: B 400 gives B1 = B2 = 200, and H 600
            // gives A1 = A2 = 300.
            string sRfa = Rfa("Pole_10000001.rfa");   // KZ2: B 400 x H 600
            Assert.Contains("|familytype|param B1 = 200|param B2 = 200|param A1 = 300|param A2 = 300|", sRfa);
            // every offset plane spans the outline padded by 10 ft (3048 mm) on each side
            Assert.Contains("|name OffsetH_1|view 3|bubble -200 -3348 0|free -200 3348 0|", sRfa);
            // OffsetH_1 spans y ±(300 + 3048) = ±3348, and OffsetV_3 spans x ±(200 + 3048) =
            // ±3248.
            Assert.Contains("|name OffsetV_3|view 3|bubble -3248 300 0|free 3248 300 0|", sRfa);
            // The extrusion's sketch is Box(200, 300), which is the full 400 x 600 section.
            Assert.Contains("|element Extrusion 16|sketchplane 15" + Box(200, 300) + "solid true|param EXTRUSION_START_PARAM = 0|param EXTRUSION_END_PARAM = 2500|", sRfa);
            // 高于参照标高 (2) holds the top cap, 低于参照标高 (1) the bottom one
            Assert.Matches(new Regex(@"\|refs 2 16:1\|alignment true\|.*\|refs 1 16:0\|alignment true$"), sRfa);
            Assert.Equal("Pole_10000001", CBIMDataInterface.Instance().GetVectorInfo("10000001").FamilyName);
        }

        [Fact]
        public void SaveFailsAfterCommit_LoggedAndReportedAsFailure()
        {
            // 保存路径的文件夹不存在
            ComponentDataTests.Load(TestModel.BuildSample(), 101, 201);
            var app = new Autodesk.Revit.ApplicationServices.Application();
            // All families of the loaded types are keyed by vector id. ToDictionary throws if two
            // families share one.
            var familyMap = CBIMDataInterface.Instance().ComTypeInfoArr.SelectMany(t => new CBimFamilyGroup(t).SimBimFamilyArr).ToDictionary(f => f.VectorId);
            // The folder "missing" is never created, so each DoCreate fails when it saves.
            string sPath = Path.Combine(TestModel.NewFolder(), "missing", "x.rfa");
            Assert.False(new CBimFamilyCreate_Pole(app, familyMap["10000001"], sPath, DataDir).DoCreate());
            Assert.False(new CBimFamilyCreate_Liang(app, familyMap["10000002"], sPath, DataDir).DoCreate());
            Assert.False(new CBimFamilyCreate_Sys(app, familyMap["20101"], sPath, DataDir).DoCreate(DataDir + "\\sysFamily\\Pole_20101.rft"));
            // The log order matches the call order. A line that does not match the pattern yields
            // an empty group and fails the comparison.
            Assert.Equal(new[] { "10000001", "10000002", "20101" }, Log().Select(s => Regex.Match(s, @"^eErr_ImportFamily 族\(矢量ID:(\d+)\):.*missing").Groups[1].Value));
        }

        [Fact]
        public void CustomBeam_StoredSectionSweptAlongTemplatePath()
        {
            BuildFamilies(TestModel.BuildSample(), 101);
            // KL2: B 300 x H 600 hanging below its top edge, along the 1219.2 mm path of 结构梁.rft
            Assert.Contains("|element Sweep 6|sketchplane 5|loop|curve line 609.6 0 0  -609.6 0 0|loop|curve line -150 0 0  -150 -600 0|"
                + "curve line -150 -600 0  150 -600 0|curve line 150 -600 0  150 0 0|curve line 150 0 0  -150 0 0|solid true|",
                Rfa("Liang_10000002.rfa"));
            Assert.Equal("Liang_10000002", CBIMDataInterface.Instance().GetVectorInfo("10000002").FamilyName);
        }

        [Fact]
        public void HiddenColumns_OneFamilyPerEntity_FromItsOutline()
        {
            // AZ2: a second hidden column with AZ1's detail data
            BuildFamilies(TestModel.BuildSample("INSERT INTO component (id, comtype, floorid, comname) VALUES (20, 201, 1, 'AZ2');"
                + "INSERT INTO comparmsset_comid VALUES (20, 0, 'VectorId', '20301', '');"
                + "INSERT INTO sim_floor_1 VALUES (20, 3, '1F20');"), 201);
            // i numbers the families in the order AZ1, AZ2. It is only incremented inside the Rfa
            // call, after the expected path has been formed.
            int i = 1;
            foreach (string sComName in new[] { "AZ1", "AZ2" })
            {
                var anZhu = Assert.IsType<CBimEntity_AnZhu>(Assert.Single(ComponentDataTests.Com(sComName).BimEntityArr));
                Assert.Equal(DataDir + "\\temp\\AnZhu_" + i + ".rfa AnZhu_" + i, anZhu.FamilyPath + " " + anZhu.FamilyName);
                // outline 200 x 400 around the insert point (0, 6000)
                Assert.Contains(Box(100, 200) + "solid true|param EXTRUSION_START_PARAM = 0|param EXTRUSION_END_PARAM = 2500|", Rfa("AnZhu_" + i++ + ".rfa"));
            }
        }

        [Fact]
        public void VectorIdWithoutTemplate_Logged_LaterFamiliesStillBuilt()
        {
            // KL4 (10201, built from Girder_10101.rft) comes after KL3, whose 10112 has no template
            BuildFamilies(TestModel.BuildSample("INSERT INTO component (id, comtype, floorid, comname, vectorparm) VALUES (20, 101, 1, 'KL4', "
                + "CAST(replace(replace('parmname|parmvalue;B|200;H|400', '|', char(9)), ';', char(10)) AS BLOB));"
                + "INSERT INTO comparmsset_comid VALUES (20, 0, 'VectorId', '10201', '');"), 101);
            // The missing template is the first entry logged.
            Assert.Equal("eErr_ImportFamily 系统族缺少:10112", Log()[0]);
            // Every log entry names 10112, so no other family failed.
            Assert.All(Log(), s => Assert.Contains("10112", s));
            // KL4's family is written even though it comes after the failed KL3.
            Assert.EndsWith("|familytype KL4_200*400|param B = 200|param H = 400", Rfa("Liang_10201.rfa"));
        }
    }
}
