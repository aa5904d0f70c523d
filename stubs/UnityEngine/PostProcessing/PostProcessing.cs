// Stand-in for Unity's post-processing stack (v1): a camera's profile whose effects can be switched on and off.
using System;

namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }

    public class PostProcessingProfile : ScriptableObject
    {
        public AntialiasingModel antialiasing = new AntialiasingModel();
        public BloomModel bloom = new BloomModel();
        public AmbientOcclusionModel ambientOcclusion = new AmbientOcclusionModel();
    }

    [Serializable]
    public abstract class PostProcessingModel
    {
        public bool enabled;
    }

    [Serializable] public class AntialiasingModel : PostProcessingModel { }
    [Serializable] public class BloomModel : PostProcessingModel { }
    [Serializable] public class AmbientOcclusionModel : PostProcessingModel { }
}
