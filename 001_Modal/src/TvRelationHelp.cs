/*
 * Handles the help dialog's close and run buttons. isExec lets only the first tap act, and both
 * buttons pass status 10 to a MenuController when one is found before closing every window. The
 * run button also calls the controller's close-and-next handler.
 */
using UnityEngine;

public class TvRelationHelp : DialogBase
{
    private bool isExec;
    
    private MenuController menuController;

    protected override void Start()
    {
        // menuController stays null when no MenuController object exists, and both buttons then
        // only close the windows.
        if( GameObject.Find("MenuController") != null)
        {
            Debug.Log("MenuController");
            menuController = GameObject.Find("MenuController").GetComponent< MenuController >();
        }
    }

    /// <summary>
    /// 閉じる
    /// </summary>
    public void OnClickClose()
    {
        if( isExec )
        {
            return;
        }
        // Set before any work and never cleared, so later taps on either button return at once.
        isExec = true;

        if( menuController != null)
        {
            menuController.SetDialogStatus(10);
        }
        
        CloseAllWindow();
    }
        
    /// <summary>
    /// 設定する
    /// </summary>
    public void OnClickRun()
    {
        if( isExec )
        {
            return;
        }
        isExec = true;

        if( menuController != null)
        {
            Debug.Log("MenuController");

            menuController.SetDialogStatus(10);
            // Reached only when a MenuController was found.
            menuController.OnClickTvRlationDialogCloseAndNext();
        }

        CloseAllWindow();
    }
}
