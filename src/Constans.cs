using UnityEngine;

/// <summary>
/// Separate constants class. Its CHAR_NO is a different field from MyConstants.CHAR_NO, which is
/// what SelectionScreen writes.
/// </summary>
public class Constans
{
    public static int CHAR_NO = 1; // Doctor selected for gameplay

    /// <summary>
    /// Defaults to 1 at every launch, because it is a static field and is not persisted.
    /// </summary>
    public static int GP_NO = 1; // Games unlocked

    // Check if Game unlocked after Rewarded is completed fully
    public static readonly string GP_02_UNLOCK = "gp_02_unlock";
    public static readonly string GP_03_UNLOCK = "gp_03_unlock";
    public static readonly string GP_04_UNLOCK = "gp_04_unlock";
    public static readonly string GP_05_UNLOCK = "gp_05_unlock";

    // Check if Character unlocked after Rewarded is completed fully
    public static readonly string CHAR_02_UNLOCK = "char_02_unlock";
    public static readonly string CHAR_03_UNLOCK = "char_03_unlock";
    public static readonly string CHAR_04_UNLOCK = "char_04_unlock";
    public static readonly string CHAR_05_UNLOCK = "char_05_unlock";
}
