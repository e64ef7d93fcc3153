/*
 * Callback delegate types for social SDK results. Each one receives a ResponseState and a
 * PlatformType and ends its payload with a Hashtable for errors. User info, credentials and share
 * info arrive as Hashtables, and friends arrive as an ArrayList.
 */
using System.Collections;

namespace cn.sharesdk.unity3d
{
    public delegate void GetUserInfoResultEvent (ResponseState state, PlatformType type,
                                                       Hashtable                         userInfo,
                                                       Hashtable error);

    public delegate void AuthResultEvent (ResponseState state, PlatformType type, Hashtable error);

    /// <summary>
    /// Friends come as a non-generic ArrayList, unlike the Hashtable payloads of the other
    /// delegates.
    /// </summary>
    public delegate void GetFriendsResultEvent (ResponseState state, PlatformType type, ArrayList users,
                                                      Hashtable error);

    public delegate void GetCredentialResultEvent (ResponseState state, PlatformType type,
                                                         Hashtable credential,
                                                         Hashtable error);

    /// <summary>
    /// This is the only delegate here with an extra bool end parameter after the error Hashtable.
    /// </summary>
    public delegate void ShareResultEvent (ResponseState state, PlatformType type,
                                                 Hashtable shareInfo,
                                                 Hashtable error, bool end);
}
