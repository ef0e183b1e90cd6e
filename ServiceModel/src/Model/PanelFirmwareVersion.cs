namespace ServiceModel.Model
{
    /// <summary>
    /// Three version bytes as the panel reports them: major, minor, revision.
    /// </summary>
    public class PanelFirmwareVersion
    {
        public PanelFirmwareVersion(byte[] versionBytes)
        {
            Major = versionBytes[0];
            Minor = versionBytes[1];
            Revision = versionBytes[2];
        }

        public int Major { get; private set; }
        public int Minor { get; private set; }
        public int Revision { get; private set; }

        public override string ToString()
        {
            return string.Format("{0}.{1:00}.{2:00}", Major, Minor, Revision);
        }
    }
}
