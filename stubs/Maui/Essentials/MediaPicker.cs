// Stand-in for .NET MAUI Essentials: Microsoft.Maui.Media.MediaPicker. Taking or picking a photo asks the
// screen (a "photo" UserRequest); the answer is an image file's path, or "cancel".
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;

namespace Microsoft.Maui.Media
{
    public class MediaPickerOptions
    {
        public string Title { get; set; }
    }

    public interface IMediaPicker
    {
        bool IsCaptureSupported { get; }
        Task<FileResult> PickPhotoAsync(MediaPickerOptions options = null);
        Task<FileResult> CapturePhotoAsync(MediaPickerOptions options = null);
    }

    public static class MediaPicker
    {
        sealed class Impl : IMediaPicker
        {
            public bool IsCaptureSupported => true;

            public Task<FileResult> PickPhotoAsync(MediaPickerOptions options = null) => Ask(options?.Title ?? "Pick photo");
            public Task<FileResult> CapturePhotoAsync(MediaPickerOptions options = null) => Ask(options?.Title ?? "Take photo");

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
