/*
 * Keeps a Music-tagged object across scene loads, and destroys this one when another Music-tagged
 * object exists.
 */
using UnityEngine;

public class DonNotDestroyOnLoad : MonoBehaviour
{

void Awake()
    {
        GameObject[] objs = GameObject.FindGameObjectsWithTag("Music");
        Debug.Log("@@ load múic" + objs);
        if(objs.Length > 1) {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(this.gameObject);
    }

}
