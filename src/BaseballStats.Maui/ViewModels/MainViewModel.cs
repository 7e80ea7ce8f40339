
/*
 * Adds no members to BaseViewModel, so only Title and IsBusy are available to bind.
 */
using System.Runtime.CompilerServices;

using Microsoft.Maui.Devices;

namespace BaseballStats.Maui.ViewModels
{
    public class MainViewModel : BaseViewModel
    {
        public MainViewModel()
        {
        }
    }
}
