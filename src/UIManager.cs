using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Panel stack on the "Canvas" object; the top panel is the one shown in front.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager Instance;
    public Canvas canvas;
    public Transform CanvasTransform;
    Stack<UIBase> panels = new Stack<UIBase>();

    void Awake()
    {
        Instance = this;
        canvas = GetComponent<Canvas>();
        CanvasTransform = transform;
    }

    /// <summary>
    /// Instantiates the panel prefab under the canvas, pauses the old top and enters the new one.
    /// </summary>
    public void PushPanel(string path)
    {
        UIBase top = TryGetTopUIBase();
        if (top != null)
        {
            top.OnPause();
        }
        GameObject panel = Instantiate(Resources.Load<GameObject>(path), CanvasTransform);
        UIBase ui = panel.GetComponent<UIBase>();
        panels.Push(ui);
        ui.OnEnter();
    }

    /// <summary>
    /// Exits the top panel (destroyed when isOn, else only hidden) and resumes the next one.
    /// </summary>
    public void PopPanel(bool isOn)
    {
        if (panels.Count == 0)
        {
            return;
        }
        UIBase top = panels.Pop();
        top.OnExit();
        if (isOn)
        {
            Destroy(top.gameObject);
        }
        else
        {
            top.gameObject.SetActive(false);
        }
        UIBase next = TryGetTopUIBase();
        if (next != null)
        {
            next.OnResume();
        }
    }

    public UIBase TryGetTopUIBase()
    {
        return panels.Count > 0 ? panels.Peek() : null;
    }
}
