using UnityEngine;

namespace AppodealAds.Unity.Common
{
    //Android 6.0+ features
    public interface IPermissionGrantedListener
    {
        /// <summary>
        /// Grant or decline write storage permission
        /// </summary>
        /// <param name="result">1 -- Permission granted, 0 -- Permission denied</param>
        void writeExternalStorageResponse(int result);

        /// <summary>
        /// Grant or decline access coarse location permission
        /// </summary>
        /// <param name="result">1 -- Permission granted, 0 -- Permission denied</param>
        void accessCoarseLocationResponse(int result);
    }
}
