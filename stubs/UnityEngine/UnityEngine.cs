// Stand-in for Unity (engine, UI, Tilemaps, TextMeshPro), not Unity's code: only what src/Scripts and the example call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeFieldAttribute : Attribute
    {
    }

    public class MonoBehaviour
    {
        public GameObject gameObject { get; internal set; }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class GameObject
    {
        readonly List<MonoBehaviour> components = new();

        public bool activeSelf { get; private set; } = true;

        /// <summary>
        /// Only OnEnable is called here. Unity calls Awake before OnEnable, and this stub never
        /// calls Awake.
        /// </summary>
        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (activeSelf) Call(component, "OnEnable");
            return component;
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            activeSelf = value;
            foreach (MonoBehaviour component in components) Call(component, value ? "OnEnable" : "OnDisable");
        }

        public void SendMessage(string methodName)
        {
            if (!activeSelf) return;
            // A component without the method is skipped silently here, while Unity's SendMessage
            // logs an error when no receiver exists.
            foreach (MonoBehaviour component in components) Call(component, methodName);
        }

        static void Call(MonoBehaviour component, string methodName)
        {
            component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
        }
    }

    public enum LogType
    {
        Error,
        Log
    }

    public static class Application
    {
        public static Action<string, string, LogType> logMessageReceived;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Application.logMessageReceived?.Invoke(message.ToString(), Environment.StackTrace, LogType.Log);
        }

        public static void LogError(object message)
        {
            Application.logMessageReceived?.Invoke(message.ToString(), Environment.StackTrace, LogType.Error);
        }
    }

    public static class Random
    {
        public static int Range(int minInclusive, int maxExclusive)
        {
            return System.Random.Shared.Next(minInclusive, maxExclusive);
        }
    }

    public static class Mathf
    {
        public static int RoundToInt(float f)
        {
            return (int)MathF.Round(f);
        }

        public static int FloorToInt(float f)
        {
            return (int)MathF.Floor(f);
        }

        public static float PerlinNoise(float x, float y)
        {
            int x0 = FloorToInt(x), y0 = FloorToInt(y);
            float dx = x - x0, dy = y - y0;
            float u = dx * dx * (3 - 2 * dx), v = dy * dy * (3 - 2 * dy);
            float bottom = Gradient(x0, y0, dx, dy) * (1 - u) + Gradient(x0 + 1, y0, dx - 1, dy) * u;
            float top = Gradient(x0, y0 + 1, dx, dy - 1) * (1 - u) + Gradient(x0 + 1, y0 + 1, dx - 1, dy - 1) * u;
            return (bottom * (1 - v) + top * v + 1) / 2;
        }

        static float Gradient(int cellX, int cellY, float dx, float dy)
        {
            uint hash = unchecked((uint)cellX * 0x9E3779B1u ^ (uint)cellY * 0x85EBCA77u);
            hash = unchecked((hash ^ (hash >> 15)) * 0x2C1B3C6Du);
            float angle = (hash >> 24) * (2 * MathF.PI / 256);
            return MathF.Cos(angle) * dx + MathF.Sin(angle) * dy;
        }
    }

    public record struct Vector2Int(int x, int y);

    public record struct Vector3Int(int x, int y, int z);

    public record struct Vector3(float x, float y, float z);

    public enum KeyCode
    {
        Mouse0,
        Mouse1
    }

    public static class Input
    {
        static KeyCode[] held = { }, pressed = { };

        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            // Pressed keys change only on SetHeldKeys, so GetKeyDown stays true for every Update
            // until the next call. In Unity it is true for one frame only.
            return pressed.Contains(key);
        }

        public static void SetHeldKeys(params KeyCode[] keys)
        {
            pressed = keys.Except(held).ToArray();
            held = keys;
        }
    }

    public class Camera : MonoBehaviour
    {
        public Vector3 position;
        public float orthographicSize;
        public int pixelWidth, pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            float unitsPerPixel = 2 * orthographicSize / pixelHeight;
            return new Vector3(position.x + (screen.x - pixelWidth / 2f) * unitsPerPixel,
                position.y + (screen.y - pixelHeight / 2f) * unitsPerPixel, position.z + screen.z);
        }
    }
}

namespace UnityEngine.Tilemaps
{
    public class Tile
    {
    }

    public class Tilemap : MonoBehaviour
    {
        readonly Dictionary<Vector3Int, Tile> tiles = new();

        public void SetTile(Vector3Int position, Tile tile)
        {
            tiles[position] = tile;
        }

        public Tile GetTile(Vector3Int position)
        {
            return tiles.GetValueOrDefault(position);
        }

        public void ClearAllTiles()
        {
            tiles.Clear();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.MonoBehaviour
    {
        public string text;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
    }
}
