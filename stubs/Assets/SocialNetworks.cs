// Stand-in for the share plug-in's SocialNetworks (outside code): the share is printed.
public static class SocialNetworks
{
    public static void ShareURL(string title, string url)
    {
        System.Console.WriteLine("Share " + title + " " + url);
    }
}
