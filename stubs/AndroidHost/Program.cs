// The device stand-in's start: the app starts as on an Android phone and its screen is printed; then each line of
// standard input is a tap, pick, tab, back, accept or cancel, and the screen is printed after it.
var device = AndroidHost.Device.Start();
Console.Write(device.Screen());
for (string? line; (line = Console.ReadLine()) != null;)
{
    if (line.Trim().Length == 0)
    {
        continue;
    }
    Console.WriteLine($"> {line}");
    try
    {
        device.Run(line);
    }
    catch (ArgumentException e)
    {
        Console.WriteLine($"error: {e.Message}");
    }
    Console.Write(device.Screen());
}
