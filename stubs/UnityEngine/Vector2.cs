// Stand-in for the Unity engine's Vector2 (UnityEngine): a 2D vector (texture offsets and scales here); not Unity's code.
namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Vector2, this stub has no == or != operators and no magnitude or normalized.
    /// </summary>
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero
        {
            get
            {
                return new Vector2(0f, 0f);
            }
        }

        public static Vector2 one
        {
            get
            {
                return new Vector2(1f, 1f);
            }
        }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x + b.x, a.y + b.y);
        }

        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x - b.x, a.y - b.y);
        }

        public static Vector2 operator *(Vector2 a, float d)
        {
            return new Vector2(a.x * d, a.y * d);
        }

        public static Vector2 operator /(Vector2 a, float d)
        {
            return new Vector2(a.x / d, a.y / d);
        }

        public override bool Equals(object other)
        {
            return other is Vector2 && ((Vector2)other).x.Equals(x) && ((Vector2)other).y.Equals(y);
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 2);
        }
    }
}
