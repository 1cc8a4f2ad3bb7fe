// Stand-ins for the game's Android Java plug-ins that the engine's AndroidJavaClass reaches by full name:
// com.lorberen.platform.platHelper (sign-in and billing SDK) and com.lorberen.utils.Utility (asset check).
// Answers reach the game as a device SDK's would, through UnitySendMessage to the "MainManager" object.
using System;
using System.IO;
using UnityEngine;

namespace com.lorberen.platform
{
    public static class platHelper
    {
        const string Receiver = "MainManager";
        static string session = "";

        public static void InitSDK() { session = ""; }

        // The session is this machine's user name; the game passes it on verbatim as "platid".
        public static void Login(bool force)
        {
            session = Environment.UserName;
            EngineHost.UnitySendMessage(Receiver, "OnLoginFinish", session);
        }

        public static void Logout()
        {
            session = "";
            EngineHost.UnitySendMessage(Receiver, "OnLogoutFinish", "");
        }

        public static string GetSessionId() { return session; }

        public static void SetExtraInfo(int id, string val) { Debug.Log("platHelper.SetExtraInfo " + id + " " + val); }

        public static void EnterUserCenter() { Debug.Log("platHelper.EnterUserCenter: no user centre on this machine"); }

        public static bool GetDebugMode() { return false; }

        // No payment can be made on this machine: every order is answered unpaid, with a note the game shows.
        public static void Buy(string orderId, float amount)
        {
            EngineHost.UnitySendMessage(Receiver, "OnPayFailed", "Payment failed");
        }

        public static void QuitGame() { Application.Quit(); }
    }
}

namespace com.lorberen.utils
{
    public static class Utility
    {
        public static bool existsAsset(string name) { return File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", name)); }
    }
}
