/*
 * Quits the application, first disposing the default Firebase app when the monetization Firebase
 * wrapper reports it initialized.
 */
using MonetizationTools;
using UnityEngine;

public class ExitGameButton : MonoBehaviour
{
    public void ExitGame()
    {
        if (MonetizationTools.Firebase.Instance.firebaseInitialized)
        {
            Firebase.FirebaseApp.DefaultInstance.Dispose();
        }

        Application.Quit();
    }

}
