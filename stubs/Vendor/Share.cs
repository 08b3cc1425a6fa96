// Stand-in for the Plugin.Share library: the share sheet prints what it is given and reports it shared,
// unless the next queued answer of the platform stand-in is "Cancel" (the user closes the sheet).
using System;
using System.Threading.Tasks;
using Plugin.Share.Abstractions;
using Xamarin.Forms.Platform.Android;

namespace Plugin.Share.Abstractions
{
    public class ShareMessage
    {
        public string Title { get; set; }
        public string Text { get; set; }
    }

    public class ShareOptions
    {
        public string ChooserTitle { get; set; }
    }
}

namespace Plugin.Share
{
    public class CrossShare
    {
        public static CrossShare Current { get; } = new CrossShare();

        public Task<bool> Share(ShareMessage message, ShareOptions options = null)
        {
            HeadlessPlatform.Print($"[share] {options?.ChooserTitle}: {message.Title}\n{message.Text}");
            var cancelled = HeadlessPlatform.Answers.TryPeek(out var answer) && answer == "Cancel" && HeadlessPlatform.Answers.TryDequeue(out _);
            return Task.FromResult(!cancelled);
        }
    }
}
