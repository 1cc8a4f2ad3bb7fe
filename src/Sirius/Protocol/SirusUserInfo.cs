namespace Sirius.Protocol
{
    /// <summary>
    /// Root of the user state the server pushes in reply field 2; TSirius.ModifyObject sets its
    /// members by name.
    /// </summary>
    public class SirusUserInfo
    {
    }
}
