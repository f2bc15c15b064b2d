// Stand-in for the post-processing stack's UnityEngine.PostProcessing.GraphicsUtils (engine stub; not its makers' code).
namespace UnityEngine.PostProcessing
{
    public static class GraphicsUtils
    {
        // Destroys at once (materials and other assets have no frame to wait for).
        public static void Destroy(Object obj)
        {
            if (obj != null) Object.DestroyImmediate(obj);
        }
    }
}
