/*
 * Pause and resume buttons. A click while unpaused pauses at once by setting the time scale to
 * zero and showing the pause menu. A click while paused starts a three-step countdown on a label,
 * and Update unpauses when it reaches zero. Real time drives the countdown because the scaled
 * clock is stopped.
 */
using UnityEngine;

public class Pause : MonoBehaviour
{
    private Transform pauseMenu;
    private CameraS camScript;
    private UILabel countdown;
    private bool off;
    private float startTime;
    private float duration = 3.0f;
    private int currNum = 3;

    void Start()
    {
        camScript = Camera.mainCamera.GetComponent<CameraS>();
        pauseMenu = transform.parent.FindChild("MenuPause");
        // Falls back to the parent itself when it has no MenuPause child.
        if (!pauseMenu) pauseMenu = transform.parent;

        // Only the resume button gets the countdown label; on other buttons countdown stays null.
        if (name == "ButtonResume")
        {
            countdown = transform.parent.FindChild("Countdown").GetComponent<UILabel>();
            countdown.text = string.Empty;
        }
    }

    void Update()
    {
        // Steps fire after 1, 2 and 3 s: with duration 3, currNum 3 needs more than (4-3)*1 = 1 s,
        // and currNum 2 needs more than 2 s.
        if (off && Time.realtimeSinceStartup - startTime > (4 - currNum) * duration/3.0f)
        {
            currNum--;
            if (currNum == 0) SwitchPause(false);
            countdown.text = currNum.ToString() + "...";
            // The next pause counts down from 3 again.
            if (currNum == 0) { off = false; currNum = 3; }
        }
    }

    void OnClick()
    {
        if (!off)
        {
            if (!Settings.pause) SwitchPause(true);
            else
            {
                off = true;
                startTime = Time.realtimeSinceStartup;
                countdown.text = currNum.ToString() + "...";
            }
        }
    }

    void SwitchPause(bool on)
    {
        Settings.pause = on;
        Time.timeScale = (on ? 0 : 1);
        pauseMenu.gameObject.SetActive(on);
        camScript.SwitchShaderManager();
    }
}
