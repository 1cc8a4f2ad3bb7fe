/// <summary>
/// Activity group of an activity mission key (key / 100): 2 login days, 7 monthly sign-in.
/// </summary>
public enum ActivityType
{
    ContinueLogin = 2,
    LoginMonth = 7,
}
