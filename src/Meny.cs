/*
 * Menu component; its only behaviour is quitting the application from Exit.
 */
using UnityEngine;

public class Meny : MonoBehaviour {
       
    public string st;
    void Start () {
        

    }
   
    public void Exit()
    {
        Application.Quit();
    }
}
