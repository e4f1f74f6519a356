/// <summary>
/// Event arguments of a post to a social network (SocialNetworkController).
/// </summary>
public class SocialNetworkingPostEventArgs : System.EventArgs
{
}
