/*
 * Keeps this object alive across scene loads, then loads the scene named "1".
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Entrance : MonoBehaviour {

    void Start () {
        DontDestroyOnLoad(transform.gameObject);
        SceneManager.LoadScene("1");
    }
}
