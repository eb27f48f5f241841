/*
 * Loads the scene named by sceneName when its click handler is invoked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace LorraNex
{
    public class LoadScene : MonoBehaviour
    {
        public string sceneName;
        public void LoadSceneOnCLick()
        {
            Application.LoadLevel(sceneName);
        }
    }
}
