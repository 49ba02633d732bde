/*
 * Backs a quit dialog: it shows or hides itself, quits the application, or asks the
 * GameStateManager to switch to the main menu.
 */
using UnityEngine;

public class QuitConfirmation : MonoBehaviour
{
    public void EnableMenu()
    {
        gameObject.SetActive(true);
    }

    public void DisableMenu()
    {
        gameObject.SetActive(false);
    }

    public void QuitHit()
    {
        // Application.Quit has no effect in the Editor, so the log line and hiding the menu are
        // what show up there.
        Application.Quit();
        Debug.Log("Quit Application Called");
        DisableMenu();
    }

    public void MainMenuConfirm()
    {
        GameObject.FindGameObjectWithTag("GameStateManager").GetComponent<GameStateManager>().SetState(GameStateManager.GameState.mainMenu);
    }
}
