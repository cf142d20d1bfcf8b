// Stand-in for .NET MAUI Essentials: Microsoft.Maui.Media.MediaPicker. Taking or picking a photo asks the
// screen (a "photo" UserRequest); the answer is an image file's path, or "cancel".
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;

namespace Microsoft.Maui.Media
{
    public interface IMediaPicker
    {
        bool IsCaptureSupported { get; }
        Task<FileResult> PickPhotoAsync();
        Task<FileResult> CapturePhotoAsync();
    }

    public static class MediaPicker
    {
        sealed class Impl : IMediaPicker
        {
            public bool IsCaptureSupported => true;

            public Task<FileResult> PickPhotoAsync() => Ask("Pick photo");
            public Task<FileResult> CapturePhotoAsync() => Ask("Take photo");

            static async Task<FileResult> Ask(string title)
            {
                var answer = await UserRequest.Ask(new UserRequest
                {
                    Kind = "photo",
                    Title = title,
                    Message = "answer with an image file path or cancel",
                });
                if (string.IsNullOrWhiteSpace(answer) || answer.Trim().Equals("cancel", StringComparison.OrdinalIgnoreCase))
                    return null;
                return new FileResult(Path.GetFullPath(answer.Trim().Trim('"')));
            }
        }

        public static IMediaPicker Default { get; } = new Impl();
    }
}
