/*
 * Declares the completion callback type and gives each kind of request, such as retweet, follow or
 * a list change, an explicit number.
 */
namespace ZendeZa
{
    public delegate void CompleateEventDelegate(CompleateEventArgs e);

    public enum RequestType
    {
        Retweet = 0,
        Favorite = 1,
        UnFavorite = 2,
        Delete = 3,
        Follow = 4,
        UnFollow = 5,
        Block = 6,
        SpamReport = 7,
        ListMemberAdd = 8,
        ListMemberRemove = 9,
        ListAdd = 10,
        ListDelete = 11,
        GetStatus = 12,
    }
}
