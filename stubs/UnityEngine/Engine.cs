// Stand-in for UnityEngine, which can't run here: the engine's static services that the game's
// scripts call, written from their callers.
using System;
using System.IO;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public static class Mathf
    {
        public static int RoundToInt(float f)
        {
            return (int)Math.Round(f);
        }
    }

    public static class Random
    {
        static System.Random rolls = new System.Random();

        public static void InitState(int seed)
        {
            rolls = new System.Random(seed);
        }

        // max is excluded; min when max <= min
        public static int Range(int min, int max)
        {
            return max <= min ? min : rolls.Next(min, max);
        }
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    public static class Input
    {
        // the key that the host holds down for the current frame
        public static KeyCode keyDown = KeyCode.None;

        public static bool GetKeyDown(KeyCode key)
        {
            return key == keyDown;
        }
    }

    public static class Application
    {
        // read by the host, which ends its loop; the process goes on
        public static bool quitRequested;
        static string dataPath;

        public static void Quit()
        {
            quitRequested = true;
        }

        public static string persistentDataPath
        {
            get
            {
                string path = dataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
                Directory.CreateDirectory(path);
                return path;
            }
            set { dataPath = value; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class WaitForSeconds
    {
        public WaitForSeconds(float seconds)
        {
        }
    }
}
