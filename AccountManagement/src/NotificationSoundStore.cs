namespace AccountManagement
{
    /// <summary>
    /// The sound file the push server names in a notification, by the user's sound index. The app
    /// ships no sound files of its own, so only the phone's default sound is listed.
    /// </summary>
    public static class NotificationSoundStore
    {
        private static readonly string[] SoundFiles = { "default" };

        public static string GetSoundFile(int index)
        {
            return index >= 0 && index < SoundFiles.Length ? SoundFiles[index] : SoundFiles[0];
        }
    }
}
