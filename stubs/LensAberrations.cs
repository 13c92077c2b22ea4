// Stand-in for the cinematic image effect LensAberrations: a component that holds the vignette's
// settings. Nothing is drawn; the host shows the intensity in its status line.
namespace UnityStandardAssets.CinematicEffects
{
    public class LensAberrations : UnityEngine.MonoBehaviour
    {
        public VignetteSettings vignette = new VignetteSettings();

        public class VignetteSettings
        {
            public float intensity;
        }
    }
}
