/*
 * Each test runs against state shared through the CBIMDataInterface.Instance() singleton, so it
 * loads a model before it queries. Load opens a sample built by TestModel, optionally changed by
 * SQL, and reads only the component types it is given. Com and Parm then find a component by name
 * across every loaded type and read its parameter values as text. The last two tests work without
 * a model: they round-trip vector graphic text and save rows through CSQLDataSet and
 * CBimConnectOpr.
 */
using System.IO;
using System.Linq;
using Xunit;
using FenleVio.Data;
using FenleVio.VectorGraphic;

namespace FenleVio.Tests
{
    // 读取所选构件类型的构件参数和矢量图
    public class ComponentDataTests
    {
        /// <summary>Opens the model and reads the chosen types as the import does.</summary>
        internal static void Load(string sPath, params int[] comTypeArr)
        {
            // The model must be open before InitAllComponentInfo reads from it; the Assert stops
            // the test at once if that read fails.
            TestModel.Open(sPath);
            Assert.True(CBIMDataInterface.Instance().InitAllComponentInfo(comTypeArr.ToList()));
        }

        internal static CBimComponentInfo Com(string sComName)
        {
            // Single throws when no component, or more than one, has the name across all loaded
            // types, so each name used here must be unique in the loaded sample.
            return CBIMDataInterface.Instance().ComTypeInfoArr.SelectMany(t => t.ComponentInfoArr).Single(c => c.ComName == sComName);
        }

        static string Parm(string sComName, string sParmName)
        {
            // sValue is filled through the ref argument; the return value of GetParmValue is
            // ignored, so the asserts check only the text that comes back.
            string sValue = null;
            Com(sComName).GetParmValue(sParmName, ref sValue);
            return sValue;
        }

        [Fact]
        public void BaseParm_OverriddenPerComponent_NotByEmpty()
        {
            // The SQL changes the sample before it is opened, and only types 301 and 304 are read.
            Load(TestModel.BuildSample("UPDATE comparmsset_base SET parmvalue = 'x' WHERE parmname = '备注';"), 301, 304);
            Assert.Equal("200", Parm("Q1", "墙厚"));   // override 'Empty'
            Assert.Equal("240", Parm("Q2", "墙厚"));
            Assert.Equal("", Parm("Q1", "备注"));      // parmtype 2 is not read
        }

        [Fact]
        public void PackedParms_Decoded_AndVectorIdsWithExtraB()
        {
            // One component per vector id: i = 0 gives id 20, name 'X20' and VectorId '10611'.
            // Each gets comtype 101 and a packed vectorparm blob: '|' becomes a tab and ';' a
            // newline, giving a header row and then B 300 and H 700.
            string[] vectorIdArr = { "10611", "10511", "11201" };
            string sSql = "";
            for (int i = 0; i < vectorIdArr.Length; i++)
            {
                sSql += string.Format("INSERT INTO component (id, comtype, floorid, comname, vectorparm) VALUES ({0}, 101, 1, 'X{0}', "
                    + "CAST(replace(replace('parmname|parmvalue;B|300;H|700', '|', char(9)), ';', char(10)) AS BLOB));"
                    + "INSERT INTO comparmsset_comid (comid, subcomtype, parmname, parmvalue, invalidmsg) VALUES ({0}, 0, 'VectorId', '{1}', '');",
                    20 + i, vectorIdArr[i]);
            }
            Load(TestModel.BuildSample(sSql), 101);
            // KL1, already in the sample, is checked alongside the new rows.
            Assert.Equal(new[] { "10101", "250", "500" }, new[] { Parm("KL1", "VectorId"), Parm("KL1", "B"), Parm("KL1", "H") });
            for (int i = 0; i < vectorIdArr.Length; i++)
            {
                // For all three vector ids, B reads "200" rather than the packed 300, while H
                // keeps the packed 700.
                Assert.Equal(new[] { "200", "700" }, new[] { Parm("X" + (20 + i), "B"), Parm("X" + (20 + i), "H") });
            }
        }

        [Fact]
        public void UnchosenTypeSkipped_UnknownTypeGetsNoEntities()
        {
            Load(TestModel.BuildSample("INSERT INTO component (id, comtype, floorid, comname) VALUES (20, 999, 1, 'U1');"
                + "INSERT INTO sim_floor_1 (comid, objid, handle) VALUES (20, 1, '1F1');"), 999, 201);
            // The types are passed as 999, 201, but the sequence assert expects them in the order
            // 201, 999.
            Assert.Equal(new[] { 201, 999 }, CBIMDataInterface.Instance().ComTypeInfoArr.Select(t => t.ComType));
            Assert.Null(CBIMDataInterface.Instance().GetBimComType(101));
            // U1 has a sim_floor_1 row but still gets no entities under type 999, while KZ1 of
            // type 201 gets one.
            Assert.Empty(Com("U1").BimEntityArr);
            Assert.Single(Com("KZ1").BimEntityArr);
        }

        [Fact]
        public void StoredVectorGraphic_ReadBackWithComponentParms()
        {
            Load(TestModel.BuildSample(), 201);
            CPMVectorEntityInfo entityInfo = CBIMDataInterface.Instance().GetBimComType(201).ComponentInfoArr
                .Single(c => c.ComName == "KZ2").GetEntityInfo();
            // Length and width come back as the text "600" and "400".
            Assert.Equal(new[] { "600", "400" }, new[] { entityInfo.VectorLength, entityInfo.VectorWidth });
            var face = Assert.IsType<CPMVectorEntityInfo_JM>(Assert.Single(entityInfo.VectorDrawInfo));
            Assert.Equal(4, face.BianArr.Count);
            var edge = Assert.IsType<CPMVectorEntityInfo_Line>(face.BianArr[1]);
            // Coordinates stay as unevaluated expressions: the second edge runs from (400/2,
            // -600/2, 0) to (400/2, 600/2, 0).
            Assert.Equal("400/2,-600/2,0;400/2,600/2,0", string.Join(",", edge.PtStart.PtX, edge.PtStart.PtY, edge.PtStart.PtZ)
                + ";" + string.Join(",", edge.PtEnd.PtX, edge.PtEnd.PtY, edge.PtEnd.PtZ));
        }

        [Fact]
        public void VectorGraphic_WrittenTextReadsBack_EmptyHeaderRejected()
        {
            // A rib, a cylinder and a face with a circle and a culvert edge, given without the ';' that
            // the writer puts after each point; what is written must read back the same.
            string sTable = "<Data TableName='table'><DataInstance>"
                + "<table rowid=\"1\" buff=\"primary\"><id>1</id><hzxx>CFT</hzxx><qdm>0,0,0;B,0,0;0,H,0</qdm><gd>L</gd><tgx>1</tgx></table>"
                + "<table rowid=\"2\" buff=\"primary\"><id>2</id><hzxx>YZ</hzxx><qdm>0,0,0;0,0,L;R</qdm><gd>L</gd><tgx>2</tgx></table>"
                + "<table rowid=\"3\" buff=\"primary\"><id>3</id><hzxx>JM</hzxx><qdm>CLRCLE|0,0,0;0,0,1;R&amp;XHN|0,0,0,0.5;B,0,0,0</qdm>"
                + "<gd>0</gd><tgx>1</tgx></table></DataInstance></Data>";
            var entityInfo = new CPMVectorEntityInfo();
            Assert.True(entityInfo.ReadFromDataSet("L;B;H;0;0;A1$" + sTable));
            string sWritten = "", sWrittenAgain = "";
            Assert.True(entityInfo.WriteToDataSet(ref sWritten));
            var readBack = new CPMVectorEntityInfo();
            Assert.True(readBack.ReadFromDataSet(sWritten));
            Assert.True(readBack.WriteToDataSet(ref sWrittenAgain));
            // The first and second writes are compared, not the input, because the writer adds a
            // ';' after each point that the input lacks.
            Assert.Equal(sWritten, sWrittenAgain);
            Assert.Collection(readBack.VectorDrawInfo, f => Assert.IsType<CPMVectorEntityInfo_CFT>(f),
                f => Assert.IsType<CPMVectorEntityInfo_YZ>(f), f => Assert.IsType<CPMVectorEntityInfo_JM>(f));
            var face = (CPMVectorEntityInfo_JM)readBack.VectorDrawInfo[2];
            Assert.Equal("R", Assert.IsType<CPMVectorEntityInfo_Clrcle>(face.BianArr[0]).Radio);
            // The fourth numbers on the XHN points, 0.5 and 0, become BianBugleArr.
            Assert.Equal(new[] { 0.5, 0 }, Assert.IsType<CPMVectorEntityInfo_XHNBian>(face.BianArr[1]).BianBugleArr);

            // The same table with nothing before the '$' must fail to read.
            Assert.False(new CPMVectorEntityInfo().ReadFromDataSet("$" + sTable));
        }

        [Fact]
        public void SQLDataSet_SavesBlobsOnce_FailsUnconnected_ReloadReplacesRows()
        {
            var dataSet = new CSQLDataSet { TableName = "t" };
            dataSet.AddField("id", CPMDataSet_CellBase.FieldType.eNum);
            dataSet.AddField("buf", CPMDataSet_CellBase.FieldType.eBuf);
            dataSet.SetFieldPK(0);
            int iRow = dataSet.InsertRow(0);
            dataSet.SetAsInteger("id", iRow, 7);
            dataSet.SetAsBlob("buf", iRow, new byte[] { 1, 0, 2 }, 3);
            dataSet.SetConnectOpr(new CBimConnectOpr());   // never connected: nothing can be written
            // With no open database, DoUpdataSql fails and the row keeps its new flag.
            Assert.False(dataSet.DoUpdataSql());
            Assert.True(dataSet.GetRowNew(iRow));

            var connectOpr = new CBimConnectOpr();
            Assert.True(connectOpr.ConnectDb(false, Path.Combine(TestModel.NewFolder(), "t.pbim")));
            Assert.True(connectOpr.DoCreateSQLTable(dataSet));
            dataSet.SetConnectOpr(connectOpr);
            Assert.True(dataSet.DoUpdataSql());
            // Once a save succeeds, the row is no longer new, so the next DoUpdataSql must update
            // it rather than insert it again.
            Assert.False(dataSet.GetRowNew(iRow));
            dataSet.SetAsBlob("buf", iRow, new byte[] { 3 }, 1);
            Assert.True(dataSet.DoUpdataSql());            // an update, not the saved row inserted again
            CSQLTableCtrl sqlTableCtrl = null;
            Assert.True(connectOpr.GetSQLTableCtrl("select buf from t where id=@id", ref sqlTableCtrl));
            // @id in the SQL is bound by the name "id". UpdateRecord runs the query before
            // TableNextRow moves to the first result row.
            sqlTableCtrl.BindAsInterger("id", 7);
            sqlTableCtrl.UpdateRecord();
            Assert.True(sqlTableCtrl.TableNextRow());
            byte[] buf = null;
            long lBufSize = 0;
            Assert.True(sqlTableCtrl.GetAsBlob("buf", ref buf, ref lBufSize));
            Assert.Equal(new byte[] { 3 }, buf);
            // The reader is disposed before the database is closed.
            sqlTableCtrl.Dispose();
            connectOpr.CloseDb();

            var table = new CProject_VectorBuildInfoTable();
            table.InitFieldStr();
            string sXml = "<Data><DataInstance><table><id>1</id><hzxx>JM</hzxx></table></DataInstance></Data>";
            Assert.True(table.LoadDataSetXMLBuf(sXml, true));
            // The second load, with false, still leaves one row: reloading the same XML replaces
            // the rows rather than adding to them.
            Assert.True(table.LoadDataSetXMLBuf(sXml, false));
            Assert.Equal(1, table.GetRowCount());
        }
    }
}
