/*
 * Runs the end-of-race window flow through WindowManager. Start opens the competition summary, or
 * the quest summary when a next quest is active, and otherwise the main window. OnWindowDestroy,
 * subscribed to the manager, picks the next window whenever one closes. Closing a summary or a
 * next-event window returns to main. Closing main checks the next GameSceneArgs and opens the next
 * competition or quest window, or loads GameScene directly. OnDestroy destroys the object that
 * holds EndGameArgs.currentArgs.
 */
using UnityEngine;

public class EndGameMain : MonoBehaviour {
    /// <summary>
    /// Window ids set in the inspector and matched against Window.id in OnWindowDestroy.
    /// </summary>
    public int wndMain = 0;
    public int wndComp = 1;
    public int wndQuest = 2;
    public int wndNextComp = 3;
    public int wndNextQuest = 4;

    private WindowManager wndMan;

    void Start() {
        // A time scale of 1 makes Time.time advance normally for the time-driven animations on
        // these screens.
        Time.timeScale = 1.0f;
        wndMan = gameObject.GetComponent<WindowManager>();
        // Subscribed before the first SwitchWindow so every later window close is handled.
        wndMan.onWindowDestroy += OnWindowDestroy;

        if (EndGameArgs.currentArgs.type == EndGameArgs.Type.Competition) {
            wndMan.SwitchWindow(wndComp);
        }
        else if (EndGameArgs.currentArgs.type == EndGameArgs.Type.Quest && EndGameArgs.currentArgs.nextActive) {
            wndMan.SwitchWindow(wndQuest);
        }
        else {
            wndMan.SwitchWindow(wndMain);
        }
    }

    void OnWindowDestroy(Window wnd) {
        if (wnd.id == wndComp || wnd.id == wndQuest) {
            wndMan.SwitchWindow(wndMain);
        }
        else if (wnd.id == wndMain) {
            var args = GameSceneArgs.Instance.GetNext();
            if (args != null) {
                // Competition and Story open a next-event window first, and any other mode loads
                // the race scene at once.
                switch (args.RaceMode) {
                    case GameSceneArgs.RaceModes.Competition:
                        wndMan.SwitchWindow(wndNextComp);
                        break;
                    case GameSceneArgs.RaceModes.Story:
                        wndMan.SwitchWindow(wndNextQuest);
                        break;
                    default:
                        LoadingController.LoadLevel("GameScene", false);
                        break;
                }
            }
            else {
                // With no next args, no window is opened after main closes.
                Debug.LogWarning("No GameSceneArgs for the next window");
            }
        }
        else if (wnd.id == wndNextComp || wnd.id == wndNextQuest) {
            wndMan.SwitchWindow(wndMain);
        }
    }

    void OnDestroy() {
        if (EndGameArgs.currentArgs != null) {
            Object.Destroy(EndGameArgs.currentArgs.gameObject);
        }
    }
}
