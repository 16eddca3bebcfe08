#if (UNITY_ANDROID || (UNITY_IPHONE && !NO_GPGS) || (UNITY_WP8 && !NO_GPGS))

using System;
using Com.Google.Android.Gms.Common.Api;
using Com.Google.Android.Gms.Games.Stats;


#pragma warning disable 642

namespace GooglePlayGames
{

    internal delegate void ReportProgress(string id, double progress,
        Action<bool> callback);
}
#endif
