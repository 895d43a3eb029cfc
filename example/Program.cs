// Reads commands from standard input, one a line, and prints what each shows.
public static class Program
{
    public static void Main()
    {
        var host = new Host();
        string line;
        while (!host.Quit && (line = System.Console.ReadLine()) != null)
        {
            string output = host.Run(line);
            if (output.Length > 0) System.Console.WriteLine(output);
        }
    }
}
