using System;

namespace ServiceModel.Model
{
    /// <summary>
    /// A protocol version (major.minor.build), ordered by major, then minor, then build.
    /// </summary>
    public class IxdalinVersion : IComparable<IxdalinVersion>
    {
        public IxdalinVersion(int major, int minor, int build)
        {
            Major = major;
            Minor = minor;
            Build = build;
        }

        public int Major { get; private set; }
        public int Minor { get; private set; }
        public int Build { get; private set; }

        public int CompareTo(IxdalinVersion other)
        {
            if (other == null) return 1;
            if (Major != other.Major) return Major.CompareTo(other.Major);
            if (Minor != other.Minor) return Minor.CompareTo(other.Minor);
            return Build.CompareTo(other.Build);
        }

        public static bool operator >=(IxdalinVersion left, IxdalinVersion right)
        {
            return left == null ? right == null : left.CompareTo(right) >= 0;
        }

        public static bool operator <=(IxdalinVersion left, IxdalinVersion right)
        {
            return left == null || left.CompareTo(right) <= 0;
        }

        public override string ToString()
        {
            return string.Format("{0}.{1}.{2}", Major, Minor, Build);
        }
    }
}
