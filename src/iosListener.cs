/*
 * Keeps a single instance alive across scene loads, destroys any later copy, and passes messages
 * sent to the kept instance on to gameLogic for three seconds of display.
 */
using UnityEngine;

public class iosListener : MonoBehaviour {

    static iosListener listener = null;

    void Awake()
    {
        if (listener == null || isMain())
        {
            listener = this;
            DontDestroyOnLoad(listener.gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    bool isMain()
    {
        if (listener.Equals(this))
        {
            return true;
        }
        return false;
    }

    void showMessage(string message)
    {
        if (!isMain())
        {
            return ;
        }
        gameLogic.getLogic().triggerMessage(message, 3.0f);
    }
}
