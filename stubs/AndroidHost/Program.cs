// Stand-in for the phone's screen and touch: one command a line on standard input, what the screen shows on standard output.
using System;
using AndroidHost;

using var phone = new Phone();
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    try
    {
        Console.Write(phone.Execute(line));
    }
    catch (Exception ex)
    {
        Console.WriteLine("error: " + ex.Message);
    }
}
