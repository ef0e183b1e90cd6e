/*
 * Contract for an image loader that raises events on download start and completion.
 */
using System;

using Android.Graphics.Drawables;

namespace AndroidRSC.Helpers
{
    public interface IImageProvider
    {
        event Action<Drawable> ImageDownloaded;

        event Action DownloadStarted;

        void StartRequest();

        void StopRequest();
    }
}
