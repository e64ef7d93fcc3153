// Stands in for the AppsFlyer attribution plugin: the game only tells it the user id; there is no tracking service here, so nothing is sent.
public class AppsFlyer
{
    public static void setCustomerUserID(string id)
    {
    }
}
