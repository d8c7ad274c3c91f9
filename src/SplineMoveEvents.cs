/*
 * Turns a character's waypoint calls into static events: each public method raises its event only
 * when something subscribes, so a call with no listeners does nothing. LevelFailed first stores
 * this character's levelFailedReason and the failed flag in SessionManager, so handlers can
 * already read them. FreeModeEnemyEscaped destroys the character's object after its handlers have
 * run.
 */
using UnityEngine;

/// <summary>
/// The events that a walking character's waypoints call, one public method for each.
/// </summary>
public class SplineMoveEvents : MonoBehaviour {

    public delegate void SplineEvent();
    public delegate void PhoneCall(MonoBehaviour obj);
    public static event SplineEvent OnLevelFailed;
    public static event SplineEvent OnCriminalsEscaped;
    public static event SplineEvent OnBlast;
    public static event SplineEvent OnFreeModeEnemyEscaped;
    public static event PhoneCall OnPhoneCall;

    [Tooltip("The fail dialogue's text when this character reaches its fail waypoint.")]
    public string levelFailedReason;

    public void LevelFailed() {
        SessionManager.gameOverReason = levelFailedReason;
        SessionManager.isLevelFailed = true;
        if (OnLevelFailed != null) {
            OnLevelFailed();
        }
    }

    public void CriminalsEscaped() {
        if (OnCriminalsEscaped != null) {
            OnCriminalsEscaped();
        }
    }

    public void Blast() {
        if (OnBlast != null) {
            OnBlast();
        }
    }

    public void FreeModeEnemyEscaped() {
        if (OnFreeModeEnemyEscaped != null) {
            OnFreeModeEnemyEscaped();
        }
        Destroy(gameObject);
    }
}
