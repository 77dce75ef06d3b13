// Stand-in for the Revit API: parameters, built-in parameter names, the family manager and display units.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Autodesk.Revit.DB
{
    /// <summary>Built-in parameters the stand-in gives its elements (which element kinds: see ParamKinds).</summary>
    public enum BuiltInParameter
    {
        INVALID = -1,
        DATUM_ELEVATION_PARAM,
        GRID_BUBBLE_END_1,
        GRID_BUBBLE_END_2,
        DATUM_BUBBLE_LOCATION_IN_ELEV,
        WALL_BASE_OFFSET,
        WALL_USER_HEIGHT_PARAM,
        FLOOR_PARAM_OFFSET_AVERAGE,
        FLOOR_BASE_LEVEL_PARAM,
        FLOOR_BASE_OFFSET_PARAM,
        INSTANCE_REFERENCE_LEVEL_PARAM,
        STRUCTURAL_BEAM_END0_ELEVATION,
        STRUCTURAL_BEAM_END1_ELEVATION,
        COMPONENT_ROOM_ROTATION_PARAM,
        FAMILY_BASE_LEVEL_PARAM,
        FAMILY_BASE_LEVEL_OFFSET_PARAM,
        FAMILY_TOP_LEVEL_PARAM,
        FAMILY_TOP_LEVEL_OFFSET_PARAM,
        INSTANCE_SILL_HEIGHT_PARAM,
        EXTRUSION_START_PARAM,
        EXTRUSION_END_PARAM,
    }

    public enum BuiltInParameterGroup { INVALID = -1, PG_CONSTRAINTS, PG_GEOMETRY, PG_MATERIALS, PG_DATA, PG_IDENTITY_DATA }

    public enum ParameterType { Invalid, Text, Integer, Number, Length, Angle, YesNo }

    public enum StorageType { None, Integer, Double, String, ElementId }

    /// <summary>How a value is stored and written: length (feet inside, display unit in files), angle (radians
    /// inside, degrees in files), number, integer, text, id.</summary>
    internal enum ParamKind { Length, Angle, Number, Integer, Text, Id }

    internal static class ParamKinds
    {
        /// <summary>Kind of each built-in parameter. Elements carrying them: Level DATUM_ELEVATION_PARAM; GridType
        /// GRID_BUBBLE_END_1/2, DATUM_BUBBLE_LOCATION_IN_ELEV; Wall WALL_BASE_OFFSET, WALL_USER_HEIGHT_PARAM; Floor
        /// FLOOR_*; beam instances INSTANCE_REFERENCE_LEVEL_PARAM, STRUCTURAL_BEAM_END0/1_ELEVATION,
        /// COMPONENT_ROOM_ROTATION_PARAM; column instances FAMILY_BASE/TOP_LEVEL(_OFFSET)_PARAM; hosted instances
        /// INSTANCE_SILL_HEIGHT_PARAM; Extrusion EXTRUSION_START/END_PARAM.</summary>
        private static readonly Dictionary<BuiltInParameter, ParamKind> s_Kinds = new Dictionary<BuiltInParameter, ParamKind>
        {
            { BuiltInParameter.DATUM_ELEVATION_PARAM, ParamKind.Length },
            { BuiltInParameter.GRID_BUBBLE_END_1, ParamKind.Integer },
            { BuiltInParameter.GRID_BUBBLE_END_2, ParamKind.Integer },
            { BuiltInParameter.DATUM_BUBBLE_LOCATION_IN_ELEV, ParamKind.Integer },
            { BuiltInParameter.WALL_BASE_OFFSET, ParamKind.Length },
            { BuiltInParameter.WALL_USER_HEIGHT_PARAM, ParamKind.Length },
            { BuiltInParameter.FLOOR_PARAM_OFFSET_AVERAGE, ParamKind.Length },
            { BuiltInParameter.FLOOR_BASE_LEVEL_PARAM, ParamKind.Id },
            { BuiltInParameter.FLOOR_BASE_OFFSET_PARAM, ParamKind.Length },
            { BuiltInParameter.INSTANCE_REFERENCE_LEVEL_PARAM, ParamKind.Id },
            { BuiltInParameter.STRUCTURAL_BEAM_END0_ELEVATION, ParamKind.Length },
            { BuiltInParameter.STRUCTURAL_BEAM_END1_ELEVATION, ParamKind.Length },
            { BuiltInParameter.COMPONENT_ROOM_ROTATION_PARAM, ParamKind.Integer },
            { BuiltInParameter.FAMILY_BASE_LEVEL_PARAM, ParamKind.Id },
            { BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM, ParamKind.Length },
            { BuiltInParameter.FAMILY_TOP_LEVEL_PARAM, ParamKind.Id },
            { BuiltInParameter.FAMILY_TOP_LEVEL_OFFSET_PARAM, ParamKind.Length },
            { BuiltInParameter.INSTANCE_SILL_HEIGHT_PARAM, ParamKind.Length },
            { BuiltInParameter.EXTRUSION_START_PARAM, ParamKind.Length },
            { BuiltInParameter.EXTRUSION_END_PARAM, ParamKind.Length },
        };

        internal static ParamKind Of(BuiltInParameter eParam) { return s_Kinds[eParam]; }

        internal static ParamKind Of(ParameterType eType)
        {
            switch (eType)
            {
                case ParameterType.Length: return ParamKind.Length;
                case ParameterType.Angle: return ParamKind.Angle;
                case ParameterType.Number: return ParamKind.Number;
                case ParameterType.Integer:
                case ParameterType.YesNo: return ParamKind.Integer;
                default: return ParamKind.Text;
            }
        }
    }

    public class Parameter
    {
        internal readonly string m_sName;
        internal readonly BuiltInParameter m_eBuiltIn;
        internal readonly ParamKind m_eKind;
        internal Element m_Owner;
        internal double m_dValue;
        internal int m_iValue;
        internal string m_sValue = "";

        internal Parameter(string sName, BuiltInParameter eBuiltIn, ParamKind eKind)
        {
            m_sName = sName; m_eBuiltIn = eBuiltIn; m_eKind = eKind;
            if (eKind == ParamKind.Id) m_iValue = -1;
        }

        internal Parameter(BuiltInParameter eBuiltIn) : this(eBuiltIn.ToString(), eBuiltIn, ParamKinds.Of(eBuiltIn)) { }

        internal Parameter Clone(Element owner)
        {
            Parameter p = (Parameter)MemberwiseClone();
            p.m_Owner = owner;
            return p;
        }

        /// <summary>
        /// Always false in this stub, whatever the parameter or its owner, unlike Revit, where
        /// read-only and computed parameters report true here.
        /// </summary>
        public bool IsReadOnly { get { return false; } }

        public StorageType StorageType
        {
            get
            {
                switch (m_eKind)
                {
                    case ParamKind.Integer: return StorageType.Integer;
                    case ParamKind.Text: return StorageType.String;
                    case ParamKind.Id: return StorageType.ElementId;
                    default: return StorageType.Double;
                }
            }
        }

        private void CheckModifiable()
        {
            if (m_Owner != null && m_Owner.m_Document != null)
                m_Owner.m_Document.CheckModifiable();
        }

        /// <summary>Like Revit, a value of the wrong storage type is refused (false) and nothing changes.</summary>
        public bool Set(double value)
        {
            if (StorageType != StorageType.Double) return false;
            CheckModifiable();
            m_dValue = value;
            return true;
        }

        public bool Set(int value)
        {
            if (m_eKind != ParamKind.Integer) return false;
            CheckModifiable();
            m_iValue = value;
            return true;
        }

        public bool Set(ElementId value)
        {
            if (m_eKind != ParamKind.Id) return false;
            CheckModifiable();
            m_iValue = value.IntegerValue;
            return true;
        }

        public bool Set(string value)
        {
            if (m_eKind != ParamKind.Text) return false;
            CheckModifiable();
            m_sValue = value;
            return true;
        }

        /// <summary>Text as the user types it: a length in the document's display unit, an angle in degrees.</summary>
        public bool SetValueString(string valueString)
        {
            // Parsing below accepts only a plain invariant-culture number (any text for text
            // parameters), with lengths read in the document's display unit and angles in degrees;
            // Revit also parses values typed with unit marks, such as feet and inch signs.
            if (m_eKind == ParamKind.Id) return false;
            CheckModifiable();
            return FromText(valueString, m_Owner.m_Document.m_dUnitsPerFoot);
        }

        public double AsDouble() { return m_dValue; }
        public int AsInteger() { return m_iValue; }
        public ElementId AsElementId() { return new ElementId(m_iValue); }
        public string AsString() { return m_sValue; }
        /// <summary>
        /// Gives a bare number with no unit symbol, in the owner document's display unit (one unit
        /// per foot when there is no owner or document); Revit formats the value with its unit
        /// symbol according to the document's format options.
        /// </summary>
        public string AsValueString() { return ToText(m_Owner != null && m_Owner.m_Document != null ? m_Owner.m_Document.m_dUnitsPerFoot : 1); }

        /// <summary>The value as written in the plain file (lengths in the given unit per foot).</summary>
        internal string ToText(double dUnitsPerFoot)
        {
            switch (m_eKind)
            {
                case ParamKind.Length: return Num(m_dValue * dUnitsPerFoot);
                case ParamKind.Angle: return Num(m_dValue * 180 / Math.PI);
                case ParamKind.Number: return Num(m_dValue);
                case ParamKind.Text: return m_sValue;
                default: return m_iValue.ToString(CultureInfo.InvariantCulture);
            }
        }

        internal bool FromText(string sText, double dUnitsPerFoot)
        {
            sText = sText.Trim();
            if (m_eKind == ParamKind.Text)
            {
                m_sValue = sText;
                return true;
            }
            double dValue;
            if (!double.TryParse(sText, NumberStyles.Float, CultureInfo.InvariantCulture, out dValue))
                return false;
            switch (m_eKind)
            {
                case ParamKind.Length: m_dValue = dValue / dUnitsPerFoot; break;
                case ParamKind.Angle: m_dValue = dValue * Math.PI / 180; break;
                case ParamKind.Number: m_dValue = dValue; break;
                default: m_iValue = (int)Math.Round(dValue); break;
            }
            return true;
        }

        internal static string Num(double dValue)
        {
            double dRound = Math.Round(dValue, 6);
            return (dRound == 0 ? 0 : dRound).ToString("0.######", CultureInfo.InvariantCulture);
        }
    }

    public class FamilyParameter
    {
        internal readonly string m_sName;
        internal readonly ParamKind m_eKind;
        private readonly bool m_bInstance;

        internal FamilyParameter(string sName, ParamKind eKind, bool bInstance) { m_sName = sName; m_eKind = eKind; m_bInstance = bInstance; }

        public bool IsInstance { get { return m_bInstance; } }
        public StorageType StorageType { get { return new Parameter(m_sName, BuiltInParameter.INVALID, m_eKind).StorageType; } }

        internal Parameter NewValue() { return new Parameter(m_sName, BuiltInParameter.INVALID, m_eKind); }
    }

    public class FamilyType
    {
        private readonly string m_sName;
        internal readonly List<Parameter> m_Values = new List<Parameter>();

        internal FamilyType(string sName) { m_sName = sName; }

        public string Name { get { return m_sName; } }

        internal Parameter Value(string sName)
        {
            return m_Values.Find(p => p.m_sName == sName);
        }
    }

    public class FamilyTypeSet : IEnumerable
    {
        private readonly List<FamilyType> m_Types;
        internal FamilyTypeSet(List<FamilyType> types) { m_Types = new List<FamilyType>(types); }
        public int Size { get { return m_Types.Count; } }
        public bool IsEmpty { get { return m_Types.Count == 0; } }
        public IEnumerator GetEnumerator() { return m_Types.GetEnumerator(); }
    }

    /// <summary>Family parameters and family types of a family document; values are set on the current type.</summary>
    public class FamilyManager
    {
        private readonly Document m_Doc;
        internal readonly List<FamilyParameter> m_Params = new List<FamilyParameter>();
        internal readonly List<FamilyType> m_Types = new List<FamilyType>();
        internal FamilyType m_Current;

        internal FamilyManager(Document doc) { m_Doc = doc; }

        public FamilyTypeSet Types { get { return new FamilyTypeSet(m_Types); } }
        public FamilyType CurrentType { get { return m_Current; } }

        public FamilyParameter get_Parameter(string name)
        {
            return m_Params.Find(p => p.m_sName == name);
        }

        /// <summary>新类型复制当前类型的参数值，并成为当前类型</summary>
        public FamilyType NewType(string typeName)
        {
            m_Doc.CheckModifiable();
            if (m_Types.Exists(t => t.Name == typeName))
                throw new ArgumentException("The type name \"" + typeName + "\" is already in use.");
            FamilyType newType = new FamilyType(typeName);
            foreach (FamilyParameter param in m_Params)
            {
                Parameter value = m_Current == null ? null : m_Current.Value(param.m_sName);
                newType.m_Values.Add(value == null ? param.NewValue() : value.Clone(null));
            }
            m_Types.Add(newType);
            m_Current = newType;
            return newType;
        }

        public FamilyParameter AddParameter(string parameterName, BuiltInParameterGroup parameterGroup, ParameterType parameterType, bool isInstance)
        {
            m_Doc.CheckModifiable();
            if (get_Parameter(parameterName) != null)
                throw new ArgumentException("The parameter name \"" + parameterName + "\" is already in use.");
            FamilyParameter param = new FamilyParameter(parameterName, ParamKinds.Of(parameterType), isInstance);
            m_Params.Add(param);
            foreach (FamilyType type in m_Types)
                type.m_Values.Add(param.NewValue());
            return param;
        }

        public void Set(FamilyParameter familyParameter, double value)
        {
            m_Doc.CheckModifiable();
            if (m_Current == null)
                throw new InvalidOperationException("There is no current type.");
            if (familyParameter.StorageType != StorageType.Double)
                throw new ArgumentException("The storage type of the parameter is not double.");
            m_Current.Value(familyParameter.m_sName).m_dValue = value;
        }
    }

    public enum UnitType { UT_Length = 0 }

    public enum DisplayUnitType
    {
        DUT_METERS = 0, DUT_CENTIMETERS = 1, DUT_MILLIMETERS = 2, DUT_DECIMAL_FEET = 3, DUT_FEET_FRACTIONAL_INCHES = 4,
        DUT_FRACTIONAL_INCHES = 5, DUT_DECIMAL_INCHES = 6, DUT_METERS_CENTIMETERS = 9,
    }

    public class Units
    {
        private readonly DisplayUnitType m_eLength;
        internal Units(DisplayUnitType eLength) { m_eLength = eLength; }
        /// <summary>
        /// The unit type argument is ignored and the length options are returned for any value,
        /// unlike Revit, which returns the format options of the unit type asked for.
        /// </summary>
        public FormatOptions GetFormatOptions(UnitType unitType) { return new FormatOptions(m_eLength); }
    }

    public class FormatOptions
    {
        private readonly DisplayUnitType m_eUnits;
        internal FormatOptions(DisplayUnitType eUnits) { m_eUnits = eUnits; }
        public DisplayUnitType DisplayUnits { get { return m_eUnits; } }
    }
}
