/*
 * Records the display resolution in Awake, then switches to full screen at that resolution once
 * the window width matches it. The flag is cleared when full screen ends, and Escape in full
 * screen drops to a 1280×720 window.
 */
using UnityEngine;

public class FullScreenMgr : SingletonMono<FullScreenMgr>
{
    private int screenWidth;
    private int screenHeight;
    private bool isFullScreen;

    private void Awake()
    {
        screenWidth = Screen.currentResolution.width;
        screenHeight = Screen.currentResolution.height;
    }

    private void Update()
    {
        if (!isFullScreen && Screen.width.Equals(screenWidth))
        {
            isFullScreen = true;
            Screen.SetResolution(screenWidth, screenHeight, true);
        }
        else if (isFullScreen && !Screen.fullScreen)
        {
            // Clearing the flag lets the width check switch back to full screen if the window
            // again reaches the display width.
            isFullScreen = false;
        }

        if (Input.GetKey(KeyCode.Escape)&&Screen.fullScreen)
        {
            Screen.SetResolution(1280, 720, false);
            Screen.fullScreen = false;
        }
    }
}
