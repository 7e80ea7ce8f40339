using AndroidHost;
using BaseballStats.Maui.Models;
using BaseballStats.Maui.ViewModels;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace BaseballStats.Tests;

// Starts the app on the device stand-in, keeping what the device prints (links opened, toasts, ads). The position
// lives in a static view model, so it is put back to the one the app starts with.
static class TestDevice
{
    public static (Device Device, StringWriter Output) Start()
    {
        var output = new StringWriter();
        // Console output is global, which is why parallel test runs are turned off above.
        Console.SetOut(output);
        var device = Device.Start();
        var position = BaseballViewModel.Instance;
        // Only the position is reset. Tests that change the era, ads or upgrade state put them
        // back themselves.
        position.Inning = new Inning();
        position.Outs = 0;
        position.ScoreDiff = new ScoreDiff();
        position.RunnersViewModel.First = position.RunnersViewModel.Second = position.RunnersViewModel.Third = false;
        device.Screen();
        return (device, output);
    }
}
