/*
 * Defines the shared enums and the one delegate used across the program for tag import, units of
 * measure, variable grids, template orientation, tag types and interface tasks.
 */
namespace WelraRel
{
public enum UpdateTypeEnum
{
    Reresh,
    Add,
    Delete,
    Modify,
    None,

};

public enum ValueSourceEnum
{
    TagValue,
    TagAverageValue,
    OverrideTagValue,
    OverrideTagAverageValue,
    OverrideValue,
    OverrideValueString,
    LastGoodValue,
    NotAvailable

};

/// <summary>
/// Values start at 1, so default(UtilityTypeEnum) is 0 and matches no named member.
/// </summary>
public enum UtilityTypeEnum
{
    Steam = 1 ,  Water = 2,  CoolantPropylene =3, Unknown=9999
};

public enum UOMPurposeEnum
{
    Tag, APlusVar , HYSYSSMVar, HYSYSEOVar, Var, UOMCOnversion, AOL, titlePage

}

/// <summary>
/// Built-in physical type (unit row) IDs; 44 is the untyped, dimensionless type
/// (AOLConstants.UNITROW_DIMENSIONLESS) that also holds variable structures.
/// </summary>
public enum UnitsPhysicalTypeIDEnum { APlusVariablesStructure = 44 }

/// <summary>
/// Built-in units (unit column) IDs; 554 is the unitless '*' (AOLConstants.UNITCOL_UNITLESS).
/// </summary>
public enum UnitTypeIDEnum { dimensionless = 554 }

/// <summary>
/// Values run 1 to 9 with no zero member, so an unassigned field reads as 0 and names no simulator.
/// </summary>
public enum VariableTypeEnum{ AspenPlusSM = 1,    AspenPlusEO =2, ACM = 3, HYSYSSM = 4 ,AU=5, AMR=6, EDR=7, AspenDynamics=8, HYSYSEO=9 }


public enum VariableGridNameEnum
{
    adgModelVariables = 1,
    adgGeneralVariables = 2,
    adgBackUpVariables = 3,
    adgBoundsVariables = 4 ,
    adgOptInputsVariables = 5,
    adgOptOutputsVariables = 6,
    adgTargetImpleVarbles = 7,
    adgDMCSpecVariables = 8 ,
}


public enum VarTreeImageDEnum
{
    Open,
    Leaf,
    Closed,
    Mapped

};

public enum TemplateTypeEnum { TagAsRow, TimeAsRow }
public delegate void TagOnPopupListSelectedDelegate(string sTagname);
public enum UOMSystemTypeEnum
{
    AspenPlus, HYSYS
}
public enum UOMConvDirectionEnum { TagToVariable, VariableToTag }
/// <summary>
/// Each bit equals 2^(n-1) for the TagTypeConst value n with the same suffix, e.g. Bit_GBLFORMULA =
/// 4 pairs with GBLFORMULA = 3. Being powers of two, the bits can be OR-ed together.
/// </summary>
public enum TagTypeBit
{
    Bit_GBLDCS = 1,
    Bit_GBLMANUAL = 2,
    Bit_GBLFORMULA = 4,
    Bit_LOCAL = 8,
    Bit_GBLAVERAGE = 16,
    Bit_GBLSSD = 32,
    Bit_SIGNAL = 64

}

/// <summary>
/// UNDEF = 0 has no matching bit in TagTypeBit.
/// </summary>
public enum TagTypeConst
{
    UNDEF = 0,
    GBLDCS = 1,
    GBLMANUAL = 2,
    GBLFORMULA = 3,
    LOCAL = 4,
    GBLAVERAGE = 5,
    GBLSSD = 6,
    SIGNAL = 7

    
};
        
#region Interface Related
/// <summary>
/// Numbered 1 to 10 with no zero member.
/// </summary>
public enum TaskIDEnum
{
    TAID_DCSREADIGNORE = 1,
    TAID_VALUEDATATYPE = 2,
    TAID_CIMIODEVICE = 3,
    TAID_CIMIOFORMAT = 4,
    TAID_CIMIOSOURCE = 5,
    TAID_CIMIOUNIT = 6,
    TAID_TAGNAME = 7,
    TAID_CHARVAL = 8,
    TAID_VALQUAL = 9,
    TAID_VALUE = 10,
};
#endregion
}
