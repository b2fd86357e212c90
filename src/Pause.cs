/*
 * A pause menu: P toggles a flag, and Update applies it every frame by showing the UI and freezing
 * time, or hiding the UI and restoring time. Resume clears the flag. Restart and Main load scenes
 * 1 and 0, but only while paused.
 */
using UnityEngine;

public class Pause : MonoBehaviour {
    public GameObject UIPause;
	private bool paused;
	void Start () {
        UIPause.SetActive(false);
	}
	

	void Update () {
        // Update still runs when timeScale is 0, so P can also unpause.
        if (Input.GetKeyDown(KeyCode.P))
            paused = !paused;
        if(paused){
            UIPause.SetActive(true);
            Time.timeScale = 0f;
        }
        if (!paused)
        {
            UIPause.SetActive(false);
            Time.timeScale = 1f;
        }

	}


    public void Resume()
    {
        // The change takes effect on the next Update, which hides the UI and restores time.
        paused=false;
    }
    public void Restart()
    {
        // Button presses while not paused are ignored.
        if (paused)
        {
            Application.LoadLevel(1);
        }
    }
    public void Main()
    {
        if (paused)
        {
            Application.LoadLevel(0);
        }

    }
    public void Exit()
    {
        Application.Quit();
    }
}
