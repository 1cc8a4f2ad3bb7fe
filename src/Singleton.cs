/*
 * Lazily creates one instance of T through reflection, calling its parameterless constructor even
 * if that constructor is not public. Destroy disposes the instance and clears it.
 */
using System.Reflection;

public static class Singleton<T> where T : class, System.IDisposable
{
    private static T _instance;
    private static bool _inCreate = false;

    public static T Get()
    {
        if (false == Valid() && false == _inCreate)
        {
            Create();
        }
        return _instance;
    }

    public static void Create()
    {
        if (false == Valid())
        {
            // While the constructor runs, _inCreate makes Get return null instead of creating a
            // second instance if the constructor calls back into Get.
            _inCreate = true;
            var type = typeof(T);
            var flag = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public;
            _instance = (T)type.GetConstructor(flag, null, new System.Type[]{}, new ParameterModifier[]{}).Invoke(null);
            _inCreate = false;
        }
    }

    public static void Destroy()
    {
        if (Valid())
        {
            (_instance as System.IDisposable).Dispose();
            _instance = null;
        }
    }

    public static bool Valid()
    {
        return null != _instance;
    }
}
