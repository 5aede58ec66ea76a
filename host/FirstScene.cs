using UnityEngine;

namespace SpeedRunning.Host
{
    /// <summary>Builds the game's first scene as the Unity scene would hold it; the tests build it through here too.</summary>
    public static class FirstScene
    {
        public static void Build()
        {
            var camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            EngineLoop.Place(camera);
        }
    }
}
