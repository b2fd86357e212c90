/*
 * On start, loads the scene Kra asynchronously and logs once loading completes.
 */
using UnityEngine;
using System.Collections;
public class loadscript : MonoBehaviour
{

    IEnumerator Start()
    {
        AsyncOperation async = Application.LoadLevelAsync("Kra");
        yield return async;
        Debug.Log("Complite");
        Debug.Log(async);
    }

}
