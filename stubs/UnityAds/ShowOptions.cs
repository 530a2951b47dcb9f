// Stand-in for Unity Ads' ShowOptions (UnityEngine.Advertisements): carries the result callback.
using System;

namespace UnityEngine.Advertisements
{
    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }
}
