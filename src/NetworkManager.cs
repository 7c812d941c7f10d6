using UnityEngine;

namespace Zensator.DreamTower
{
    // The learning platform's server can't be had here: the session stays in memory, and no
    // network call is made.
    public static class NetworkManager
    {
        public static int grade;
        public static int stageNum;
        public static int level;
        public static bool isLogin;
        public static bool isGuestLogin;

        // Opens a guest session; guests' clears and records are not reported.
        public static void Login()
        {
            isLogin = true;
            isGuestLogin = true;
            Debug.Log("[Network] guest login");
        }

        public static void QuitGame(bool quit)
        {
            isLogin = false;
            isGuestLogin = false;
            Debug.Log("[Network] session closed");
        }

        public static void StageClear(int grade, int stageNum, int level)
        {
            Debug.Log($"[Network] stage clear: grade {grade}, stage {stageNum}, level {level}");
        }
    }
}
