namespace Telriria.Models
{
    /// <summary>
    /// The animation of a multi-country screen, named by its type: the loading screen loops, the
    /// language-set screen plays once.
    /// </summary>
    public class MC_AnimationType : AnimatorDescriptor
    {
        public MC_AnimationType(string baseImageName, double duration, AnimationTypes type) : base(baseImageName, duration, (int)type)
        {
        }
    }
}
