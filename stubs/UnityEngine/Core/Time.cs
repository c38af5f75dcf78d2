/*
 * Engine stand-in: the frame clock and the screen. The stand-in's frame loop advances the clock by
 * a fixed frame time, so time, deltaTime and frameCount are the same on every run; the screen size
 * is set by the host.
 */
namespace UnityEngine
{
    public class Time
    {
        public static float deltaTime { get; internal set; }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float time { get; internal set; }

        public static int frameCount { get; internal set; }

        public static float smoothDeltaTime
        {
            get { return deltaTime; }
        }
    }

    public class Screen
    {
        public static int width { get; internal set; } = 1080;

        public static int height { get; internal set; } = 1920;
    }
}
