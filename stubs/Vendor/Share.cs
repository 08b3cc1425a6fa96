// Stand-in for the Plugin.Share library: the share sheet prints what it is given and reports it shared.
using System;
using System.Threading.Tasks;
using Plugin.Share.Abstractions;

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
            Console.WriteLine($"[share] {options?.ChooserTitle}: {message.Title}\n{message.Text}");
            return Task.FromResult(true);
        }
    }
}
