// Stand-in for the Unity engine (UnityEngine.SceneManagement, UnityEngine.SocialPlatforms): scene
// loading through builders the host registers (Engine.RegisterScene) and the social-platform user
// interfaces. Plain replacement that lets the game's scripts run without Unity; it renders nothing.

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // During a frame: at the end of the frame; between frames: at once. See Engine.cs.
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.LoadScene(sceneBuildIndex);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    // A plain user profile (the game imports this namespace).
    public class UserProfile : IUserProfile
    {
        public string userName { get; set; }
    }
}
