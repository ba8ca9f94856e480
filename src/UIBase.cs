using UnityEngine;

/// <summary>
/// Base of every panel that UIManager pushes and pops.
/// </summary>
public class UIBase : MonoBehaviour
{
    //进入
    public virtual void OnEnter() { }
    //被覆盖
    public virtual void OnPause() { }
    //恢复到栈顶
    public virtual void OnResume() { }
    //退出
    public virtual void OnExit() { }
}
