// Plain stand-in for the post-processing stack (UnityEngine.Rendering.PostProcessing): a weight holder; nothing is graded.
namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessVolume : MonoBehaviour
    {
        public float weight;
    }
}
