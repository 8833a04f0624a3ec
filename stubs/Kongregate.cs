// Plain stand-in for the web portal's sign-in: the signed-in user's name, "Guest" until someone
// signs in.
public class Kongregate
{
    public static string username = "Guest";
}
