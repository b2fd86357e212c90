/*
 * Hides the assigned dialog UI object when the scene starts.
 */
using UnityEngine;

public class Dialogs : MonoBehaviour
{
    [SerializeField] private GameObject UIDialog;

    void Start()
    {
        UIDialog.SetActive(false);
    }

    void Update()
    {

    }
}
