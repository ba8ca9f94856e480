/*
 * Holds Resources-relative paths for prefabs loaded with Resources.Load: three folder prefixes for
 * UI, model and effect prefabs, plus full paths to individual UI panels. The folder prefixes end
 * in a slash so a prefab name can be appended directly, as the store does when it returns to a
 * panel named at run time.
 */
using UnityEngine;

public class UIPath : MonoBehaviour
{
    //面板寻址
    public const string UI_Pach = "Prefab/UI/";
    public const string Model_Pach = "Prefab/Model/";
    public const string Effect_Pach = "Prefab/Effect/";
    public const string UI_MoneyPanel = "Prefab/UI/UI_MoneyPanel";
    public const string UI_Home = "Prefab/UI/UI_Home";
    public const string UI_CarPort = "Prefab/UI/UI_CarPort";
    public const string UI_Leve = "Prefab/UI/UI_Leve";
    public const string UI_Gameing = "Prefab/UI/UI_GameIng";
    public const string UI_TaskBar = "Prefab/UI/UI_Taskbar";
    public const string UI_GameOver = "Prefab/UI/UI_SettleAccounts";
    public const string UI_Sign = "Prefab/UI/UI_Sign";
    public const string UI_Store = "Prefab/UI/UI_Store";
    public const string UI_Hand = "Prefab/UI/UI_Hand";
    public const string UI_PlayText = "Prefab/UI/UI_PlayText";
}
