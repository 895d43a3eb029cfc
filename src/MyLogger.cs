/// <summary>
/// A single static text shared by all scenes.
/// </summary>
public class MyLogger
{
    public static string log;
}
