using SysUtilsProxy = MageMeSys.UtilsProxy;

/// <summary>
/// The store's in-app review.
/// </summary>
public static class ReviewRequestProxy {
    /// <summary>
    /// The in-app review needs Android 5.0 (API 21) or later and is not offered on a TV.
    /// </summary>
    public static bool CanRequestReview() {
        return !SysUtilsProxy.isTV && SysUtilsProxy.apiLevel >= 21;
    }
}
