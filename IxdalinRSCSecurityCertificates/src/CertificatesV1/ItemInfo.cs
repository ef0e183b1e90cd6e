namespace Ixdalin.RSC.CertificatesV1
{
    /// <summary>
    /// A numbered panel item and its name as a V1 certificate carries it.
    /// </summary>
    public class AreaInfo
    {
        public int Number { get; set; }
        public string Text { get; set; }
    }

    public class DoorInfo
    {
        public int Number { get; set; }
        public string Text { get; set; }
    }

    public class OutputInfo
    {
        public int Number { get; set; }
        public string Text { get; set; }
    }

    /// <summary>
    /// A point also names the area it belongs to.
    /// </summary>
    public class PointInfo
    {
        public int AreaNumber { get; set; }
        public int Number { get; set; }
        public string Text { get; set; }
    }

    /// <summary>
    /// A panel user the certificate may log in as.
    /// </summary>
    public class UserInfo
    {
        public int UserIndex { get; set; }
        public string UserName { get; set; }
    }
}
