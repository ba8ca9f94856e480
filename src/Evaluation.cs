/*
 * Shows a panel under the scene's Canvas when ASCSDKInterface's rate flag is set, and handles that
 * panel's buttons.
 */
using UnityEngine;

public class Evaluation : MonoBehaviour
{
    public static void ShowEvaluation()
    {
        
        if (ASCSDKInterface.Instance.GetRateFlag())
        {
            // Needs a scene object named "Canvas" and an "EvaluationPanel" prefab under Resources.
            GameObject go = Instantiate(Resources.Load<GameObject>("EvaluationPanel"), GameObject.Find("Canvas").transform);
            // The last sibling draws above the other Canvas children.
            go.transform.SetAsLastSibling();
        }
    }


    public void X()
    {
        // This only hides the panel and leaves it in the scene.
        this.gameObject.SetActive(false);
    }

    public void Zan()
    {
        ASCSDKInterface.Instance.Evaluation();
    }
}
