// Stand-in for the Facebook share service. There is no sign-in here: a share prints the link it
// was asked to share and calls back with a cancelled result.
using System;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result);

    public interface IShareResult
    {
        bool Cancelled { get; }
    }

    public static class FB
    {
        private class ShareResult : IShareResult
        {
            public bool Cancelled => true;
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            Console.WriteLine("ShareLink " + contentURL);
            callback?.Invoke(new ShareResult());
        }
    }
}
