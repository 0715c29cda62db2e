-- 工艺卡片的PLM数据库表(SQLite): CardConfig.xml中的类表与关系表, 零件, 工艺路线, BOM展开结果
-- The PLM tables of the process card (SQLite): the class and link tables of CardConfig.xml, the parts,
-- the planned routes and the BOM expansion result. Dates are TEXT, booleans BOOLEAN.

-- 对象类表 / object tables (OBJ_ID and CLASS_ID are given by the object layer)
CREATE TABLE T_Part (OBJ_ID INTEGER PRIMARY KEY, CLASS_ID INTEGER, IdentityNo TEXT, name TEXT, Weight DOUBLE);
CREATE TABLE T_Process (OBJ_ID INTEGER PRIMARY KEY, CLASS_ID INTEGER, SourceID INTEGER, ObjState INTEGER, nVer INTEGER,
  EditUser TEXT, ProcessGUID TEXT, REGU TEXT, TypeName TEXT, ReguType TEXT, Name TEXT, lastmodifier TEXT, lastmodifydate TEXT,
  Code TEXT, Material TEXT, BatchQty INTEGER, Designer TEXT);
CREATE TABLE T_Oper (OBJ_ID INTEGER PRIMARY KEY, CLASS_ID INTEGER, SourceID INTEGER, ObjState INTEGER, nVer INTEGER,
  lastmodifier TEXT, lastmodifydate TEXT,
  OperNo TEXT, Name TEXT, Content TEXT, Workshop TEXT, UnitTime DOUBLE, IsKey BOOLEAN, PrepTime DOUBLE, TotalTime DOUBLE, BatchTime DOUBLE);
CREATE TABLE T_Equip (OBJ_ID INTEGER PRIMARY KEY, CLASS_ID INTEGER, SourceID INTEGER, ObjState INTEGER, nVer INTEGER,
  lastmodifier TEXT, lastmodifydate TEXT, EquipName TEXT, EquipCode TEXT);
CREATE TABLE T_Step (OBJ_ID INTEGER PRIMARY KEY, CLASS_ID INTEGER, SourceID INTEGER, ObjState INTEGER, nVer INTEGER,
  lastmodifier TEXT, lastmodifydate TEXT, StepNo TEXT, StepContent TEXT, CutLength DOUBLE, Feed DOUBLE, MachineTime DOUBLE);
CREATE TABLE T_Tool (OBJ_ID INTEGER PRIMARY KEY, CLASS_ID INTEGER, SourceID INTEGER, ObjState INTEGER, nVer INTEGER,
  lastmodifier TEXT, lastmodifydate TEXT, ToolName TEXT, ToolCode TEXT);
CREATE TABLE T_AssemblyBody (OBJ_ID INTEGER PRIMARY KEY, CLASS_ID INTEGER, SourceID INTEGER, ObjState INTEGER, nVer INTEGER,
  lastmodifier TEXT, lastmodifydate TEXT, BodyName TEXT, Quantity INTEGER, PartName TEXT, PartCode TEXT);
CREATE TABLE T_PlanRoute (OBJ_ID INTEGER PRIMARY KEY, CLASS_ID INTEGER);
CREATE TABLE T_PlanRouteNode (OBJ_ID INTEGER PRIMARY KEY, CLASS_ID INTEGER, NodeName TEXT, OrderNo INTEGER);

-- 关系表 / link tables (roleA_id: parent, roleB_id: child)
CREATE TABLE T_PartProcess (OBJ_ID INTEGER PRIMARY KEY, roleA_id INTEGER, ROLEA_CLASS_ID INTEGER, roleB_id INTEGER, ROLEB_CLASS_ID INTEGER,
  OrderNo INTEGER, OrderNoL INTEGER, IsWork INTEGER, IsAvai INTEGER);
CREATE TABLE T_ProcessOper (OBJ_ID INTEGER PRIMARY KEY, roleA_id INTEGER, ROLEA_CLASS_ID INTEGER, roleB_id INTEGER, ROLEB_CLASS_ID INTEGER,
  OrderNo INTEGER, OrderNoL INTEGER);
CREATE TABLE T_OperEquip (OBJ_ID INTEGER PRIMARY KEY, roleA_id INTEGER, ROLEA_CLASS_ID INTEGER, roleB_id INTEGER, ROLEB_CLASS_ID INTEGER,
  OrderNo INTEGER, OrderNoL INTEGER);
CREATE TABLE T_OperStep (OBJ_ID INTEGER PRIMARY KEY, roleA_id INTEGER, ROLEA_CLASS_ID INTEGER, roleB_id INTEGER, ROLEB_CLASS_ID INTEGER,
  OrderNo INTEGER, OrderNoL INTEGER);
CREATE TABLE T_StepTool (OBJ_ID INTEGER PRIMARY KEY, roleA_id INTEGER, ROLEA_CLASS_ID INTEGER, roleB_id INTEGER, ROLEB_CLASS_ID INTEGER,
  OrderNo INTEGER, OrderNoL INTEGER);
CREATE TABLE T_ProcessAssemblyBody (OBJ_ID INTEGER PRIMARY KEY, roleA_id INTEGER, ROLEA_CLASS_ID INTEGER, roleB_id INTEGER, ROLEB_CLASS_ID INTEGER,
  OrderNo INTEGER, OrderNoL INTEGER);
CREATE TABLE T_PlanRouteNodeOper (OBJ_ID INTEGER PRIMARY KEY, roleA_id INTEGER, ROLEA_CLASS_ID INTEGER, roleB_id INTEGER, ROLEB_CLASS_ID INTEGER,
  nVer INTEGER);
CREATE TABLE T_PartRoute (OBJ_ID INTEGER PRIMARY KEY, roleA_id INTEGER, ROLEA_CLASS_ID INTEGER, roleB_id INTEGER, ROLEB_CLASS_ID INTEGER,
  CURRENT_REVISION INTEGER, IsAvai INTEGER);
CREATE TABLE T_RouteRouteNode (OBJ_ID INTEGER PRIMARY KEY, roleA_id INTEGER, ROLEA_CLASS_ID INTEGER, roleB_id INTEGER, ROLEB_CLASS_ID INTEGER);
CREATE TABLE T_ProductClassHierarchy (OBJ_ID INTEGER PRIMARY KEY, roleA_id INTEGER, roleB_id INTEGER);
CREATE TABLE T_PrdClassPrdBase (OBJ_ID INTEGER PRIMARY KEY, roleA_id INTEGER, roleB_id INTEGER);
CREATE TABLE T_ProductPartLink (OBJ_ID INTEGER PRIMARY KEY, roleA_id INTEGER, roleB_id INTEGER, ROLEB_CLASS_ID INTEGER,
  AssemblyQuantity DOUBLE, reference BOOLEAN);
CREATE TABLE T_PartPartLink (OBJ_ID INTEGER PRIMARY KEY, roleA_id INTEGER, roleB_id INTEGER, ROLEB_CLASS_ID INTEGER,
  AssemblyQuantity DOUBLE, reference BOOLEAN, SerialNO TEXT);

-- BOM展开结果(按报表ID) / the BOM expansion result, by report id
CREATE TABLE TPPMTempData (ClassID INTEGER, ObjID INTEGER, ParentObjID INTEGER, Qnty DOUBLE, AssQnty DOUBLE, TotalQnty DOUBLE,
  HeapQnty DOUBLE, ParentQnty DOUBLE, Weight DOUBLE, Borrow INTEGER, Layer INTEGER, ChildCount INTEGER, ParentName TEXT,
  ParentCode TEXT, AssSerialNO TEXT, AssPath TEXT, JianHao TEXT, AssemblyType INTEGER, BomID INTEGER, RptID TEXT);

-- PLM类模型(对象层的注册表): 类所在的表, 角色对所在的关系表, 对象与关系的ID序列
-- The PLM class model (the object layer's registry): the table of each class, the link table of each
-- role pair, and the one id sequence of objects and links (ids up to 1000 are left to data loaded by hand).
CREATE TABLE CxClass (CLASS_ID INTEGER PRIMARY KEY, ClassName TEXT, TabName TEXT);
CREATE TABLE CxLink (RoleA TEXT, RoleB TEXT, TabName TEXT);
CREATE TABLE CxSequence (NextID INTEGER);
INSERT INTO CxClass VALUES (1, 'Part', 'T_Part'), (2, 'Process', 'T_Process'), (3, 'Operation', 'T_Oper'),
  (4, 'Equipment', 'T_Equip'), (5, 'Step', 'T_Step'), (6, 'Tool', 'T_Tool'), (7, 'AssemblyBody', 'T_AssemblyBody'),
  (8, 'PlanRoute', 'T_PlanRoute'), (9, 'PlanRouteNode', 'T_PlanRouteNode');
INSERT INTO CxLink VALUES ('PartToProcess', 'ProcessToPart', 'T_PartProcess'), ('ProcessToOper', 'OperToProcess', 'T_ProcessOper'),
  ('OperToEquip', 'EquipToOper', 'T_OperEquip'), ('OperToStep', 'StepToOper', 'T_OperStep'), ('StepToTool', 'ToolToStep', 'T_StepTool'),
  ('ProcessToAssemblyBody', 'AssemblyBodyToProcess', 'T_ProcessAssemblyBody'),
  ('PlanRouteNodeToOper', 'OperToPlanRouteNode', 'T_PlanRouteNodeOper');
INSERT INTO CxSequence VALUES (1000);
