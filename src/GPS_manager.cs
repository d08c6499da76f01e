/*
 * Activates Google Play Games, authenticates the local user once on Start, and remembers whether
 * that succeeded. Every report and UI method returns without action until the success flag is set.
 * Report results are ignored, and the session signs out when this object is disabled.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GPS_manager : Singleton<GPS_manager> {

    #region --ID ACHIVES

    public const string LB_SCORE_EASY_LEVEL = "LEADERBOARD_ID_SCORE_EASY_LEVEL";
    public string ACH_CATH_5_ROLL = "ACHIEVEMENT_ID_CATH_5_ROLL";
    public string ACH_CATH_5_BAD_ROLL = "ACHIEVEMENT_ID_CATH_5_BAD_ROLL";
    public string ACH_FIRST_TOKEN_AN_EASY_LEVEL = "ACHIEVEMENT_ID_FIRST_TOKEN_EASY_LEVEL";
    public string ACH_SECOND_TOKEN_AN_EASY_LEVEL = "ACHIEVEMENT_ID_SECOND_TOKEN_EASY_LEVEL";
    public string ACH_THIRD_TOKEN_AN_EASY_LEVEL = "ACHIEVEMENT_ID_THIRD_TOKEN_EASY_LEVEL";

    private bool m_is_success_authenticate = false;

    #endregion


    void Start () {
        GooglePlayGames.PlayGamesPlatform.Activate ();
        Social.localUser.Authenticate ((bool success) => {
            // This class never retries, so a failed sign-in leaves every method inert for this
            // session.
            m_is_success_authenticate = success;
        });
        
    }

        private void OnDisable()
    {
        PlayGamesPlatform.Instance.SignOut();
    }

    public bool IsSuccessAuthenticate
    {
        get
        {
            return m_is_success_authenticate;
        }

        
    }

    public void getTheAchiv(string id) {
        if (!IsSuccessAuthenticate) {
            return;
        }
        // A progress value of 100 marks the achievement as fully unlocked.
        Social.ReportProgress (id , 100, (bool success) => {});
    }

    public void SetScore(int score, string id) {
        if (!IsSuccessAuthenticate) {
            return;
        }
        Social.ReportScore (score, id, (bool success) => {});
    }

    public void ShowAchievement () {
        if (!IsSuccessAuthenticate) {
            return;
        }
        Social.ShowAchievementsUI ();
    }

    public void ShowLeaderboard () {
        if (!IsSuccessAuthenticate) {
            return;
        }
        Social.ShowLeaderboardUI ();    
    }
}
