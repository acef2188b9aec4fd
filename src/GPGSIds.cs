/// <summary>
/// Holds achievement identifier strings as compile-time constants, so callers name each achievement
/// by a field instead of repeating the literal. Because the fields are const, C# copies their
/// values into calling code when that code is compiled, so a changed value reaches other assemblies
/// only after they are rebuilt.
/// </summary>
public static class GPGSIds
{
    public const string achievement_6 = "ACHIEVEMENT_ID_06";
    public const string achievement_7 = "ACHIEVEMENT_ID_07";
    public const string achievement_8 = "ACHIEVEMENT_ID_08";
    public const string achievement_9 = "ACHIEVEMENT_ID_09";
    public const string achievement_10 = "ACHIEVEMENT_ID_10";
    public const string achievement_11 = "ACHIEVEMENT_ID_11";
    public const string achievement_12 = "ACHIEVEMENT_ID_12";
    public const string achievement_13 = "ACHIEVEMENT_ID_13";
    public const string achievement_14 = "ACHIEVEMENT_ID_14";
    public const string achievement_15 = "ACHIEVEMENT_ID_15";
    public const string achievement_16 = "ACHIEVEMENT_ID_16";
    public const string achievement_17 = "ACHIEVEMENT_ID_17";
    public const string achievement_18 = "ACHIEVEMENT_ID_18";
    public const string achievement_19 = "ACHIEVEMENT_ID_19";
    public const string achievement_20 = "ACHIEVEMENT_ID_20";
    public const string achievement_21 = "ACHIEVEMENT_ID_21";
    public const string achievement_22 = "ACHIEVEMENT_ID_22";
    public const string achievement_23 = "ACHIEVEMENT_ID_23";
    public const string achievement_24 = "ACHIEVEMENT_ID_24";
    public const string achievement_25 = "ACHIEVEMENT_ID_25";
    public const string achievement_26 = "ACHIEVEMENT_ID_26";
    public const string achievement_27 = "ACHIEVEMENT_ID_27";
    public const string achievement_28 = "ACHIEVEMENT_ID_28";
    public const string achievement_29 = "ACHIEVEMENT_ID_29";
    /// <summary>
    /// The field without a numeric suffix is the one mapped to identifier 01.
    /// </summary>
    public const string achievement = "ACHIEVEMENT_ID_01";
    public const string achievement_30 = "ACHIEVEMENT_ID_30";
    /// <summary>
    /// Suffixes 2 to 5 are declared after 30; declaration order has no effect on any value.
    /// </summary>
    public const string achievement_2 = "ACHIEVEMENT_ID_02";
    public const string achievement_3 = "ACHIEVEMENT_ID_03";
    public const string achievement_4 = "ACHIEVEMENT_ID_04";
    public const string achievement_5 = "ACHIEVEMENT_ID_05";

}
