namespace AccountManagement.Enumeratioins
{
    /// <summary>
    /// The service that delivers pushes to the phone; Id is the byte sent to the panel, Name the
    /// value sent to the push server.
    /// </summary>
    public class PushNotificationRegistrar
    {
        public static readonly PushNotificationRegistrar Google = new PushNotificationRegistrar(2, "Google");

        private PushNotificationRegistrar(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public int Id { get; }
        public string Name { get; }

        public override bool Equals(object obj)
        {
            return obj is PushNotificationRegistrar other && other.Id == Id && other.Name == Name;
        }

        public override int GetHashCode()
        {
            return Id;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
