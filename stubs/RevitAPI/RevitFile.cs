// Stand-in for the Revit API: reads and writes the one plain-text format of every Revit file here (.rvt .rfa .rte .rft).
//
// FORMAT. UTF-8 text, one statement per line: a keyword, a space, then the rest of the line. Blank lines and lines
// starting with '#' are skipped; leading spaces only help the eye. Names run to the end of the line and may hold spaces.
//
//   revit project | revit family        first line: the document's kind
//   units mm                            (second line) display length unit: mm, cm, m or ft. Every length and coordinate in the file
//                                       is in this unit (the shipped template: mm); angles are in degrees
//   category <BuiltInCategory>          family file: the family's category, e.g. OST_StructuralColumns
//   familyparam <name> <type|instance> <kind>
//                                       a family parameter (in a family file, or inside a Family element of a project);
//                                       kind: length, angle, number, integer, text or id
//   familytype <name>                   family file: a family type; the `param` lines after it are its values.
//                                       The first family type is the current one when the file is opened
//   element <Class> <id>                an element of class Autodesk.Revit.DB.<Class> with its integer id; the lines after
//                                       it, up to the next `element` or `familytype`, describe it:
//     name <text>                       its name
//     type|family|level|host|view|sketchplane <id>
//                                       links to other elements: its type (Wall->WallType, Floor->FloorType,
//                                       Grid->GridType, FamilyInstance->FamilySymbol, ViewPlan->ViewFamilyType),
//                                       a FamilySymbol's Family, the level, the host (door in a wall, opening in a floor)
//     point|bubble|free|origin|arrowstart|arrowend <x> <y> <z>
//                                       points (file unit): an instance's location point, a ReferencePlane's bubble
//                                       and free ends, a SketchPlane's origin, a Floor's slope arrow
//     normal|cut|xdir|ydir <x> <y> <z>  directions (no unit): plane normal, a ReferencePlane's cut vector, an
//                                       instance's turned X / Y axes
//     curve line <x1 y1 z1> <x2 y2 z2>  a line from start to end
//     curve arc <start xyz> <end xyz> <xyz of a point on the arc>
//     loop                              starts a new curve loop. Wall/Grid/Floor/beam: the loop(s) are their curves;
//                                       Extrusion: profile loops; Sweep: the first loop is the path, the others the profile
//     layer <function> <width>          a WallType/FloorType compound layer, in order (function: MaterialFunctionAssignment
//                                       name such as Structure, Finish1, Substrate)
//     param <name> = <value>            a parameter value: a built-in parameter by its BuiltInParameter name
//                                       (e.g. DATUM_ELEVATION_PARAM) or a family parameter by its name; an id is written
//                                       as the element id (-1 for none). Values of unknown parameters are read as numbers
//                                       when they parse, else as text
//     <word> <text>                     any other keyword is kept as a plain word: viewfamily (FloorPlan, Elevation, ...),
//                                       structural (Beam, Column, NonStructural), label (a Dimension's family parameter),
//                                       solid (true/false), refs (referenced elements: <id> or <id>:<face index>,
//                                       faces numbered as the element's Solid lists them), alignment, mirrored, slope
//
// A family's name is its file name without extension (as in Revit). A family document without family types gets one
// type with an empty name (written `familytype` alone); such a type loads as a FamilySymbol named after the family.
// Ids of a document opened from a file are kept; new elements take the next free id.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Autodesk.Revit.DB
{
    internal static class RevitFile
    {
        internal static readonly string[] PointKeys = { "point", "bubble", "free", "origin", "arrowstart", "arrowend" };
        private static readonly string[] LinkKeys = { "type", "family", "level", "host", "view", "sketchplane" };

        /// <summary>The code's backslash paths, as this system writes them.</summary>
        internal static string LocalPath(string sPath)
        {
            return Path.DirectorySeparatorChar == '/' ? sPath.Replace('\\', '/') : sPath;
        }

        internal static Document Read(Autodesk.Revit.ApplicationServices.Application app, string sPath)
        {
            Document doc = null;
            Element current = null;
            FamilyType currentType = null;
            // 参数值最后解析：那时才知道每个参数的种类
            List<Tuple<object, string, string>> pendingParams = new List<Tuple<object, string, string>>();
            int iLine = 0;
            foreach (string sRaw in File.ReadAllLines(sPath, Encoding.UTF8))
            {
                iLine++;
                string sLine = sRaw.Trim();
                if (sLine.Length == 0 || sLine.StartsWith("#"))
                    continue;
                int iSpace = sLine.IndexOf(' ');
                string sKey = iSpace < 0 ? sLine : sLine.Substring(0, iSpace);
                string sRest = iSpace < 0 ? "" : sLine.Substring(iSpace + 1).Trim();
                try
                {
                    if (doc == null)
                    {
                        if (sKey != "revit" || (sRest != "project" && sRest != "family"))
                            throw new InvalidDataException("the first line must be `revit project` or `revit family`");
                        doc = new Document(app, sRest == "family");
                        continue;
                    }
                    switch (sKey)
                    {
                        case "units":
                            doc.SetUnits(sRest);
                            break;
                        case "category":
                            if (current != null) current.m_Words["category"] = sRest;
                            else doc.m_sCategory = sRest;
                            break;
                        case "familyparam":
                            ReadFamilyParam(doc, current, sRest);
                            break;
                        case "familytype":
                            currentType = new FamilyType(sRest);
                            doc.m_FamilyManager.m_Types.Add(currentType);
                            current = null;
                            break;
                        case "element":
                            current = NewElement(sRest);
                            doc.AddLoaded(current);
                            currentType = null;
                            break;
                        case "param":
                            int iEq = sRest.IndexOf('=');
                            if (iEq < 0 || (current == null && currentType == null))
                                throw new InvalidDataException("expected `param <name> = <value>` inside an element or family type");
                            pendingParams.Add(Tuple.Create(current ?? (object)currentType, sRest.Substring(0, iEq).Trim(), sRest.Substring(iEq + 1).Trim()));
                            break;
                        default:
                            if (current == null)
                                throw new InvalidDataException("`" + sKey + "` outside an element");
                            ReadElementLine(doc, current, sKey, sRest);
                            break;
                    }
                }
                catch (Exception ex) when (ex is FormatException || ex is InvalidDataException || ex is IndexOutOfRangeException || ex is KeyNotFoundException)
                {
                    throw new InvalidDataException(string.Format("{0}, line {1}: {2}", sPath, iLine, ex.Message), ex);
                }
            }
            if (doc == null)
                throw new InvalidDataException(sPath + ": empty file");
            foreach (Tuple<object, string, string> param in pendingParams)
                ReadParam(doc, param.Item1, param.Item2, param.Item3);
            if (doc.m_bFamily)
            {
                FamilyManager manager = doc.m_FamilyManager;
                if (manager.m_Types.Count == 0)
                    manager.m_Types.Add(new FamilyType(""));
                foreach (FamilyType type in manager.m_Types)
                {
                    foreach (FamilyParameter fp in manager.m_Params)
                    {
                        if (type.Value(fp.m_sName) == null)
                            type.m_Values.Add(fp.NewValue());
                    }
                }
                manager.m_Current = manager.m_Types[0];
            }
            return doc;
        }

        private static Element NewElement(string sRest)
        {
            string[] parts = sRest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            Type type = parts.Length == 2 ? typeof(Element).Assembly.GetType("Autodesk.Revit.DB." + parts[0]) : null;
            if (type == null || !typeof(Element).IsAssignableFrom(type))
                throw new InvalidDataException("expected `element <Class> <id>` with a known element class");
            Element element = (Element)Activator.CreateInstance(type, true);
            element.m_Id = new ElementId(int.Parse(parts[1], CultureInfo.InvariantCulture));
            return element;
        }

        /// <summary>`familyparam <name> <type|instance> <kind>`; the name may hold spaces.</summary>
        private static void ReadFamilyParam(Document doc, Element current, string sRest)
        {
            string[] parts = sRest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            ParamKind eKind;
            if (parts.Length < 3 || (parts[parts.Length - 2] != "type" && parts[parts.Length - 2] != "instance")
                || !Enum.TryParse(parts[parts.Length - 1], true, out eKind))
                throw new InvalidDataException("expected `familyparam <name> <type|instance> <length|angle|number|integer|text|id>`");
            string sName = string.Join(" ", parts.Take(parts.Length - 2));
            FamilyParameter param = new FamilyParameter(sName, eKind, parts[parts.Length - 2] == "instance");
            if (current is Family)
                ((Family)current).m_FamilyParams.Add(param);
            else if (current == null && doc.m_bFamily)
                doc.m_FamilyManager.m_Params.Add(param);
            else
                throw new InvalidDataException("`familyparam` belongs in a family file or a Family element");
        }

        private static void ReadElementLine(Document doc, Element current, string sKey, string sRest)
        {
            if (sKey == "name")
                current.m_sName = sRest;
            else if (LinkKeys.Contains(sKey))
                current.m_Links[sKey] = new ElementId(int.Parse(sRest, CultureInfo.InvariantCulture));
            else if (sKey == "loop")
                current.m_Loops.Add(new List<Curve>());
            else if (sKey == "curve")
            {
                if (current.m_Loops.Count == 0)
                    current.m_Loops.Add(new List<Curve>());
                current.m_Loops[current.m_Loops.Count - 1].Add(ReadCurve(doc, sRest));
            }
            else if (sKey == "layer")
            {
                string[] parts = sRest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                HostObjAttributes hostType = current as HostObjAttributes;
                if (hostType == null || parts.Length != 2)
                    throw new InvalidDataException("expected `layer <function> <width>` in a WallType or FloorType");
                hostType.m_Layers.Add(new CompoundStructureLayer(Number(parts[1]) / doc.m_dUnitsPerFoot,
                    (MaterialFunctionAssignment)Enum.Parse(typeof(MaterialFunctionAssignment), parts[0])));
            }
            else if (PointKeys.Contains(sKey))
                current.m_Points[sKey] = ReadXYZ(sRest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries), 0, doc.m_dUnitsPerFoot);
            else if (Element.DirectionKeys.Contains(sKey))
                current.m_Points[sKey] = ReadXYZ(sRest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries), 0, 1);
            else
                current.m_Words[sKey] = sRest;
        }

        private static Curve ReadCurve(Document doc, string sRest)
        {
            string[] parts = sRest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts[0] == "line" && parts.Length == 7)
                return new Line(ReadXYZ(parts, 1, doc.m_dUnitsPerFoot), ReadXYZ(parts, 4, doc.m_dUnitsPerFoot));
            if (parts[0] == "arc" && parts.Length == 10)
                return Arc.Create(ReadXYZ(parts, 1, doc.m_dUnitsPerFoot), ReadXYZ(parts, 4, doc.m_dUnitsPerFoot), ReadXYZ(parts, 7, doc.m_dUnitsPerFoot));
            throw new InvalidDataException("expected `curve line <x y z> <x y z>` or `curve arc <start> <end> <point on arc>`");
        }

        private static XYZ ReadXYZ(string[] parts, int iFirst, double dUnitsPerFoot)
        {
            if (parts.Length < iFirst + 3)
                throw new InvalidDataException("expected three numbers");
            return new XYZ(Number(parts[iFirst]), Number(parts[iFirst + 1]), Number(parts[iFirst + 2])) / dUnitsPerFoot;
        }

        private static double Number(string sText)
        {
            return double.Parse(sText, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>A value for an element or family type. Its kind: built-in table, else the family's declaration,
        /// else a number when it parses, else text.</summary>
        private static void ReadParam(Document doc, object owner, string sName, string sText)
        {
            FamilyType type = owner as FamilyType;
            Element element = owner as Element;
            Parameter param = type != null ? type.Value(sName) : element.LookupParameter(sName);
            if (param == null)
            {
                if (element != null && Enum.IsDefined(typeof(BuiltInParameter), sName))
                    param = element.AddParam((BuiltInParameter)Enum.Parse(typeof(BuiltInParameter), sName));
                else
                {
                    FamilyParameter declared = FindDeclared(doc, element, sName);
                    double dValue;
                    ParamKind eKind = declared != null ? declared.m_eKind
                        : double.TryParse(sText, NumberStyles.Float, CultureInfo.InvariantCulture, out dValue) ? ParamKind.Number : ParamKind.Text;
                    param = new Parameter(sName, BuiltInParameter.INVALID, eKind);
                    if (type != null)
                        type.m_Values.Add(param);
                    else
                    {
                        param.m_Owner = element;
                        element.m_Params.Add(param);
                    }
                }
            }
            if (!param.FromText(sText, doc.m_dUnitsPerFoot))
                throw new InvalidDataException(string.Format("{0}: bad value \"{1}\" for parameter {2}", doc.m_sPathName, sText, sName));
        }

        private static FamilyParameter FindDeclared(Document doc, Element element, string sName)
        {
            if (element == null)
                return doc.m_FamilyManager.get_Parameter(sName);
            Family family = element as Family ?? (element is FamilySymbol ? ((FamilySymbol)element).Family : null);
            if (family == null && element is FamilyInstance && ((FamilyInstance)element).Symbol != null)
                family = ((FamilyInstance)element).Symbol.Family;
            return family == null ? null : family.m_FamilyParams.Find(p => p.m_sName == sName);
        }

        internal static void Write(Document doc, string sPath)
        {
            double dUnit = doc.m_dUnitsPerFoot;
            StringBuilder sb = new StringBuilder();
            sb.Append("revit ").AppendLine(doc.m_bFamily ? "family" : "project");
            sb.Append("units ").AppendLine(doc.m_sUnitName);
            if (doc.m_bFamily)
            {
                if (doc.m_sCategory.Length > 0)
                    sb.Append("category ").AppendLine(doc.m_sCategory);
                WriteFamilyParams(sb, doc.m_FamilyManager.m_Params, "");
                foreach (FamilyType type in doc.m_FamilyManager.m_Types)
                {
                    sb.AppendLine(("familytype " + type.Name).TrimEnd());
                    foreach (Parameter value in type.m_Values)
                        sb.Append("  param ").Append(value.m_sName).Append(" = ").AppendLine(value.ToText(dUnit));
                }
            }
            foreach (Element element in doc.m_Elements.OrderBy(e => e.m_Id.IntegerValue))
            {
                sb.Append("element ").Append(element.GetType().Name).Append(' ').AppendLine(element.m_Id.ToString());
                if (element.m_sName.Length > 0)
                    sb.Append("  name ").AppendLine(element.m_sName);
                foreach (KeyValuePair<string, ElementId> link in element.m_Links)
                    sb.Append("  ").Append(link.Key).Append(' ').AppendLine(link.Value.ToString());
                foreach (KeyValuePair<string, XYZ> point in element.m_Points)
                    sb.Append("  ").Append(point.Key).Append(' ').AppendLine(Text(point.Value, Element.DirectionKeys.Contains(point.Key) ? 1 : dUnit));
                foreach (List<Curve> loop in element.m_Loops)
                {
                    sb.AppendLine("  loop");
                    foreach (Curve curve in loop)
                        sb.Append("    curve ").AppendLine(Text(curve, dUnit));
                }
                if (element is HostObjAttributes)
                {
                    foreach (CompoundStructureLayer layer in ((HostObjAttributes)element).m_Layers)
                        sb.Append("  layer ").Append(layer.Function).Append(' ').AppendLine(Parameter.Num(layer.Width * dUnit));
                }
                if (element is Family)
                    WriteFamilyParams(sb, ((Family)element).m_FamilyParams, "  ");
                foreach (KeyValuePair<string, string> word in element.m_Words)
                    sb.Append("  ").Append(word.Key).Append(' ').AppendLine(word.Value);
                foreach (Parameter param in element.m_Params)
                    sb.Append("  param ").Append(param.m_sName).Append(" = ").AppendLine(param.ToText(dUnit));
            }
            File.WriteAllText(sPath, sb.ToString(), new UTF8Encoding(false));
        }

        private static void WriteFamilyParams(StringBuilder sb, List<FamilyParameter> familyParams, string sIndent)
        {
            foreach (FamilyParameter param in familyParams)
                sb.Append(sIndent).Append("familyparam ").Append(param.m_sName).Append(param.IsInstance ? " instance " : " type ")
                    .AppendLine(param.m_eKind.ToString().ToLowerInvariant());
        }

        private static string Text(XYZ pt, double dUnit)
        {
            return Parameter.Num(pt.X * dUnit) + " " + Parameter.Num(pt.Y * dUnit) + " " + Parameter.Num(pt.Z * dUnit);
        }

        private static string Text(Curve curve, double dUnit)
        {
            string sEnds = Text(curve.GetEndPoint(0), dUnit) + "  " + Text(curve.GetEndPoint(1), dUnit);
            Arc arc = curve as Arc;
            return arc == null ? "line " + sEnds : "arc " + sEnds + "  " + Text(arc.PointAt(arc.Length / arc.Radius / 2), dUnit);
        }
    }
}
