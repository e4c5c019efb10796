// Stand-in for Unity's vectors and Random: only the members the game's scripts call.
namespace UnityEngine {
    public struct Vector2 {
        public float x;
        public float y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }

        public static float Distance(Vector2 a, Vector2 b) {
            return (float)System.Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        }

        public static implicit operator Vector2(Vector3 v) {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Vector3 {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b) {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d) {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 Scale(Vector3 a, Vector3 b) {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        /// <summary>Moves current toward target by at most maxDistanceDelta, never past it.</summary>
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
            var offset = target - current;
            var distance = (float)System.Math.Sqrt(offset.x * offset.x + offset.y * offset.y + offset.z * offset.z);
            return distance <= maxDistanceDelta ? target : current + offset * (maxDistanceDelta / distance);
        }
    }

    public struct Bounds {
        public Vector3 size;
    }

    public static class Random {
        private static System.Random generator = new System.Random();

        /// <summary>
        /// Seeds System.Random, so a seed gives a different series of numbers than the same seed
        /// gives in Unity, though the same series on every run here.
        /// </summary>
        public static void InitState(int seed) {
            generator = new System.Random(seed);
        }

        /// <summary>The max is excluded.</summary>
        public static int Range(int min, int max) {
            return generator.Next(min, max);
        }
    }
}
