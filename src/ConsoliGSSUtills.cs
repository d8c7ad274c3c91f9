/*
 * Writes the message to Unity's console through Debug.Log.
 */
using UnityEngine;

public static class ConsoliGSSUtills {

    public static void logScreen(string str) {
        Debug.Log(str);
    }
}
