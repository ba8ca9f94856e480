/*
 * Every child Button, inactive ones included, is wired to one handler that dispatches on the
 * button's GameObject name. "X" and "XX" each play a different AudioManage clip index and then
 * destroy the whole panel. Show fills the panel's text and image.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMPanel : MonoBehaviour
{
    public Text STRText;

    public Image SpriteImage;

    // Start is called before the first frame update
    void Start()
    {
        Button[] btn = GetComponentsInChildren<Button>(true);
        foreach (Button Btn in btn)
        {
            // Each iteration's Btn is its own variable, so each listener passes its own button.
            Btn.onClick.AddListener(() => { OnBtnClicks(Btn); });
        }
    }

    private void OnBtnClicks(Button btn)
    {
        switch (btn.name)
        {
            case "X":
                AudioManage.Instance.Play(1, 0f);
                Destroy(gameObject);
                break;
            case "XX":
                AudioManage.Instance.Play(0, 0f);
                Destroy(gameObject);
                break;
        }
    }


    public void Show(Sprite sprite, string str)
    {
        STRText.text = str;
        SpriteImage.sprite = sprite;
        // Resizes the Image to the sprite's pixel size, so each sprite sets its own layout size.
        SpriteImage.SetNativeSize();
    }
}
