/// <summary>
/// Base of every saved profile.
/// </summary>
[System.Serializable]
public class UserProfile
{
}
