-- 模型文件(*.pbim, SQLite)的表结构: only the tables and columns the add-in reads.
-- Lengths, elevations and coordinates are millimetres.

-- 楼层: lcmc 楼层名称 ("3", "2~5", "2/3"), ldmbg 楼地面标高, cs 层数, cg 层高 (read as text),
-- showid 显示顺序
CREATE TABLE floor (id INTEGER, lcmc TEXT, ldmbg REAL, cs INTEGER, cg TEXT, showid INTEGER);

-- 构件: vectorparm 打包参数 (the stand-in decoder's text: "parmname<TAB>parmvalue" header line,
-- then one "name<TAB>value" line per parameter), stored as a BLOB
CREATE TABLE component (id INTEGER, comtype INTEGER, floorid INTEGER, comname TEXT, vectorparm BLOB);

-- 构件基础参数: comtype -1 applies to every component type; only rows of parmtype 1 are read
CREATE TABLE comparmsset_base (comtype INTEGER, subcomtype INTEGER, parmname TEXT, parmvalue TEXT, invalidmsg TEXT, parmtype INTEGER);

-- 单个构件的参数覆盖: matched on parmname and subcomtype; "Empty" or "" keeps the base value
CREATE TABLE comparmsset_comid (comid INTEGER, subcomtype INTEGER, parmname TEXT, parmvalue TEXT, invalidmsg TEXT);

-- 矢量图: vectorindex is the component's VectorId parameter; vectorinfo holds the text that
-- CPMVectorEntityInfo.ReadFromDataSet parses, stored as a BLOB
CREATE TABLE vectorgraph (id INTEGER, vectorindex INTEGER, vectorinfo BLOB);

-- per-floor tables
-- Their names carry the floor id N (floor.id), so a model file creates them for each floor that
-- has components or the grid (example/sample.sql does so for floors 1 and 2):
--   CREATE TABLE sim_floor_N (comid INTEGER, objid INTEGER, handle TEXT);
--     构件的图元: component.id -> object id on this floor and its CAD handle
--   CREATE TABLE sim_floor_parm_map_N (id INTEGER PRIMARY KEY, objid INTEGER, key INTEGER, valueid INTEGER);
--     详细参数: key is a BimDetailParm key; repeated (objid, key) rows form an array in id order
--   CREATE TABLE sim_floor_int_N (id INTEGER PRIMARY KEY, value INTEGER);    -- keys 1-10000 and 60001-: int, reference (objid)
--   CREATE TABLE sim_floor_double_N (id INTEGER PRIMARY KEY, value REAL);    -- keys 10001-20000
--   CREATE TABLE sim_floor_xyz_N (id INTEGER PRIMARY KEY, x REAL, y REAL, z REAL);  -- keys 20001-30000
--   CREATE TABLE sim_floor_string_N (id INTEGER PRIMARY KEY, value TEXT);    -- keys 40001-60000: string, CAD handle
--     value tables: id = valueid of the parm map row
