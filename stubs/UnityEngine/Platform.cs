// Stand-in of the Unity engine (UnityEngine) for building and running the game on .NET: screen, device and the
// Android bridge. AndroidJavaClass(name) calls the public static methods of the .NET class with that full name
// in any loaded assembly (the plug-in stand-ins); with no such class, calls do nothing and give default values.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    // A 720x1280 portrait phone.
    public static class Screen
    {
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public static class SystemInfo
    {
        // Stable for this machine and user.
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] h = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(h).ToLowerInvariant();
            }
        }
    }

    public class AndroidJavaClass
    {
        readonly Type type;

        public AndroidJavaClass(string className)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                if ((type = a.GetType(className)) != null) return;
            // The plug-ins' assembly may not be loaded yet: look in what the loaded ones reference.
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                foreach (AssemblyName n in a.GetReferencedAssemblies())
                    try { if ((type = Assembly.Load(n).GetType(className)) != null) return; }
                    catch (System.IO.IOException) { }
        }

        public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args); }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            object r = Invoke(methodName, args);
            return r == null ? default(T) : (T)r;
        }

        object Invoke(string methodName, object[] args)
        {
            if (type == null) return null;
            try
            {
                return type.InvokeMember(methodName, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Static, null, null, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
